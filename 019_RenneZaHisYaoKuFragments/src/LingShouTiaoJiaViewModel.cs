using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YaoKu.Common;
using RenneZa.His.YaoKu.Constant;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    ///     零售调价界面绑定视图模型
    /// </summary>
    public class LingShouTiaoJiaViewModel : ListViewModel<object>
    {
        /// <summary>
        ///     库存编码
        /// </summary>
        public string HospitalCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     药房请求参数
        /// </summary>
        public string YaoPinRequestParams
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     字典列信息
        /// </summary>
        public IDictionary<string, IDictionary<object, object>> KVColumns
        {
            get { return (IDictionary<string, IDictionary<object, object>>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     药品名称选中处理
        /// </summary>
        public ExpandoObject DrugName
        {
            set
            {
                // Write-only: clearing the drug picker sends null, which is ignored so the line
                // keeps its drug.
                if (value == null) return;
                // The chosen drug always goes into the last selected line. With no line selected,
                // nothing is filled and the user is asked to add a line first.
                var item = SelectedItemLast as ExpandoObject;
                if (item != null)
                    FillModelWithDrug(item, value);
                else
                {
                    Message = "请添加条目";
                    MessageLevel = IconType.Warning;
                }
            }
        }

        /// <summary>
        ///     领受日期
        /// </summary>
        public DateTime CreateDate
        {
            // Shows today until a date has been set.
            get { return GetDateTime(DateTime.Today); }
            set { SetDateTime(value); }
        }

        /// <summary>
        ///     领受方式
        /// </summary>
        public int WayIndex
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     领受方式值
        /// </summary>
        [Validate]
        public string WayValue
        {
            get { return GetString(); }
            set
            {
                SetString(value);
                // Required only when HospitalCode is set. With HospitalCode null, any value,
                // including null, passes.
                Validate(() => { return HospitalCode == null || value != null; }, "领受方式", "WayValue");
            }
        }

        /// <summary>
        ///     发放药房索引
        /// </summary>
        public int PlaceIndex
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     发放药房值
        /// </summary>
        [Validate]
        public string PlaceValue
        {
            get { return GetString(); }
            set
            {
                SetString(value);
                // Same rule as WayValue: required only once HospitalCode is set.
                Validate(() => { return HospitalCode == null || value != null; }, "发放药房", "PlaceValue");
                // Rebuilt on every set from the global His hospital code, not from this model's
                // HospitalCode. For example, code "H1" and place "P2" give
                // "H1;toLocationId=P2;prescriptionType=1". A null place leaves toLocationId empty.
                YaoPinRequestParams = His.Common.His.his.HospitalCode + ";toLocationId=" + value + ";prescriptionType=1";
            }
        }

        /// <summary>
        ///     备注
        /// </summary>
        public string Remark
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     生产/经营企业
        /// </summary>
        public string ManufacturerId
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     生产/经营企业名称
        /// </summary>
        public string ManufacturerName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     显示方式
        /// </summary>
        public ViewMode Mode
        {
            // Stored as int and cast back, so an unset value reads as the enum's zero member.
            get { return (ViewMode) GetInt(); }
            set { SetValue((int) value); }
        }

        /// <summary>
        ///     单据编号
        /// </summary>
        public string DocumentNumber
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     操作人ID
        /// </summary>
        public string Author
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     操作人姓名
        /// </summary>
        public string AuthorName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     金额统计
        /// </summary>
        public decimal TotalDifference
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     数量统计
        /// </summary>
        public decimal TotalNumber
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     发药地点集合
        /// </summary>
        public Dictionary<object, object> Places
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     发药方式集合
        /// </summary>
        public Dictionary<object, object> Waies
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     药品单位
        /// </summary>
        public Dictionary<object, object> Units
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     药品剂型
        /// </summary>
        public Dictionary<object, object> Dosages
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     药品用药方式
        /// </summary>
        public Dictionary<object, object> MaterialModes
        {
            get { return (Dictionary<object, object>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     领药结束日期
        /// </summary>
        public DateTime DateEnd
        {
            // Always today, so dates after today are out of range.
            get { return DateTime.Today; }
        }

        /// <summary>
        ///     是否启用加号
        /// </summary>
        public bool IsEnableAdd
        {
            get { return GetBool(true); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     是否可修改发药地点
        /// </summary>
        public bool IsEnablePlace
        {
            get { return GetBool(true); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     是否可编辑
        /// </summary>
        public bool IsEditable
        {
            get { return GetBool(true); }
            set { SetValue(value); }
        }

        public bool IsEnableDate
        {
            // Date entry starts disabled, unlike the other switches, which default to enabled.
            get { return GetBool(false); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     保存按钮命令
        /// </summary>
        public ICommand CommandSave
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     提交按钮命令
        /// </summary>
        public ICommand CommandSubmit
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     审核按钮
        /// </summary>
        public ICommand CommandAudit
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     返回按钮命令
        /// </summary>
        public ICommand CommandBack
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     导出按钮
        /// </summary>
        public ICommand CommandExcel
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     打印按钮
        /// </summary>
        public ICommand CommandPrint
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     统计按钮
        /// </summary>
        public ICommand CommandStatistics
        {
            get { return (ICommand) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        ///     校验
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // Runs the base property validation first. The result reflects those errors as well as
            // the line errors added below.
            base.Validate();
            var list = new List<string>();
            // A null or empty Items list yields the single "药品明细不能为空！" error instead of per-line
            // checks.
            if (Items?.Count > 0)
            {
                IDictionary<long, string> LANG = new Dictionary<long, string>();
                for (int index = 0, len = Items.Count; index < len; index++)
                {
                    dynamic item = Items[index];
                    IDictionary<string, object> dict = item;
                    // Lines are keyed by resourceId. The first line with a given id is recorded,
                    // and each later line with the same id is reported against it, e.g.
                    // "条目3与条目1[name(id)]重复！". The dictionary is keyed by long, so resourceId must
                    // convert to long at run time.
                    if (dict.ContainsKey("resourceId") && LANG.ContainsKey(item.resourceId))
                        list.Add("条目" + (index + 1) + "与" + LANG[item.resourceId] + "重复！");
                    else if (dict.ContainsKey("resourceId"))
                        LANG.Add(item.resourceId, "条目" + (index + 1) + "[" + item.name + "(" + item.resourceId + ")]");

                    if (!dict.ContainsKey("name") || string.IsNullOrEmpty(item.name))
                        list.Add("条目" + (index + 1) + "请选择药品！");

                    // Only a missing or negative takeNumberActu is reported here. decimal.Parse
                    // throws if the value is null or not numeric text. The "unchanged" check runs
                    // only when the amount passed, and it compares text, so 5 and "5.00" count as
                    // changed.
                    if (!dict.ContainsKey("takeNumberActu") || decimal.Parse(item.takeNumberActu + "") < 0)
                        list.Add("条目" + (index + 1) + "实领数量应大于0！");
                    else if (dict.ContainsKey("takeNumber") && string.Equals(item.takeNumberActu + "", item.takeNumber + ""))
                        list.Add("条目" + (index + 1) + "实领数量未修改！");

                    // A null batchCode is skipped by the null-conditional. A code of exactly 50
                    // characters passes; 51 is reported.
                    if (dict.ContainsKey("batchCode") && item.batchCode?.Length > 50)
                        list.Add("条目" + (index + 1) + "批次号长度应该小于50！");
                }
            }
            else
                list.Add("药品明细不能为空！");

            // All line errors are published under the "LingShouTiaoJiaFragment" key in one call,
            // replacing that key's messages with this run's list.
            SetError("LingShouTiaoJiaFragment", list.ToArray());
            return !HasErrors;
        }

        private void FillModelWithDrug(dynamic item, dynamic value)
        {
            Commons.FillDynamicModel(item, value);
            // Runs after the common fill so the line's price is the purchase price, whatever the
            // common fill set. Material pricing then runs on that price.
            item.price = item.purchasePrice;
            HisUtils.onMaterialPrice(item.material, item);
            // Focus moves only after all fields are filled.
            FocusUtil.MoveFocusToNext();
        }
    }
}
