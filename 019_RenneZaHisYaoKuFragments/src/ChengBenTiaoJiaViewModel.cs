/*
 * A view model for a drug cost-price adjustment document, holding the document header fields,
 * lookup dictionaries, bindable commands and a list of dynamic drug rows in Items. When a drug is
 * picked through DrugName, its fields are copied into the last selected row and focus moves on to
 * the next input. Setting PlaceValue rebuilds YaoPinRequestParams from the global hospital code.
 * Validate runs the base rules first, then checks every row for duplicates, pricing mode, a
 * changed positive amount and remark length, and reports all row errors together under the "SCH"
 * key.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.YaoKu.Common;
using RenneZa.His.YaoKu.Constant;

namespace RenneZa.His.YaoKu.Fragments
{
    public class ChengBenTiaoJiaViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Commands are plain settable properties stored through the base class's
        /// GetValue/SetValue, so they stay null until something assigns them.
        /// </summary>
        public ICommand CommandSave { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandSubmit { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandAudit { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandBack { get { return (ICommand)GetValue(); } set { SetValue(value); } }

        public ICommand CommandExcel { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandPrint { get { return (ICommand)GetValue(); } set { SetValue(value); } }
        public ICommand CommandStatistics { get { return (ICommand)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 药品名称
        /// </summary>
        public ExpandoObject DrugName
        {
            set
            {
                // A null selection is ignored, so clearing the drug picker leaves the current row
                // unchanged.
                if (value == null)
                    return;
                // Only ExpandoObject rows can take drug data; any other row type shows a warning
                // and is not modified.
                if (SelectedItemLast is ExpandoObject model)
                {
                    FillModelWithDrug(model, value);
                }
                else
                {
                    Message = "数据格式不正确！";
                    MessageLevel = IconType.Warning;
                }
            }
        }
        /// <summary>
        /// 制单日期
        /// </summary>
        public DateTime CreateDate { get { return GetDateTime(DateTime.Today); } set { SetDateTime(value); } }
        /// <summary>
        /// 用药途径(药品给药方式)
        /// </summary>
        public int WayIndex { get { return GetInt(); } set { SetValue(value); } }
        /// <summary>
        /// 用药途径(药品给药方式)
        /// </summary>
        [Validate]
        public string WayValue
        {
            get
            {
                return GetString();
            }
            set
            {
                SetString(value);
                Validate(() =>
                {
                    // The rule fails only when HospitalCode is set and the value is null. An empty
                    // string still passes, because only null is checked.
                    return HospitalCode == null || value != null;
                });
            }
        }
        /// <summary>
        /// 用药场所
        /// </summary>
        public int PlaceIndex { get { return GetInt(); } set { SetValue(value); } }
        /// <summary>
        /// 用药场所
        /// </summary>
        [Validate]
        public string PlaceValue
        {
            get
            {
                return GetString();
            }
            set
            {
                SetString(value);
                Validate(() =>
                {
                    return HospitalCode == null || value != null;
                });

                // This reads the global hospital code, not this instance's HospitalCode property.
                // For example, hospital "H1" and value "W2" give "H1_WARDCODE=W2?", and a null
                // value gives "H1_WARDCODE=?".
                YaoPinRequestParams = $"{RenneZa.His.Common.His.his.HospitalCode}_WARDCODE={value}?";
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 厂家
        /// </summary>
        public string ManufacturerId { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 厂家
        /// </summary>
        public string ManufacturerName { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 视图模式(添加/审核/查看)
        /// </summary>
        public ViewMode Mode { get { return (ViewMode)GetInt(); } set { SetValue((int)value); } }
        /// <summary>
        /// 单据号
        /// </summary>
        public string DocumentNumber { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 制单人
        /// </summary>
        public string Author { get { return GetString(); } set { SetValue(value); } }
        /// <summary>
        /// 制单人
        /// </summary>
        public string AuthorName { get { return GetString(); } set { SetValue(value); } }

        public decimal TotalDifference { get { return GetDecimal(); } set { SetValue(value); } }
        public decimal TotalNumber { get { return GetDecimal(); } set { SetValue(value); } }

        public string HospitalCode { get { return GetString(); } set { SetValue(value); } }

        public string YaoPinRequestParams { get { return GetString(); } set { SetValue(value); } }

        public IDictionary<string, IDictionary<object, object>> KVColumns { get { return (IDictionary<string, IDictionary<object, object>>)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 用药场所
        /// </summary>
        public Dictionary<object, object> Places { get { return (Dictionary<object, object>)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 用药途径
        /// </summary>
        public Dictionary<object, object> Waies { get { return (Dictionary<object, object>)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 药品单位
        /// </summary>
        public Dictionary<object, object> Units { get { return (Dictionary<object, object>)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 单次计量
        /// </summary>
        public Dictionary<object, object> Dosages { get { return (Dictionary<object, object>)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 材料方式
        /// </summary>
        public Dictionary<object, object> MaterialModes { get { return (Dictionary<object, object>)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// Computed on every read, so it follows the current date rather than a stored value.
        /// </summary>
        public DateTime DateEnd => DateTime.Today;

        /// <summary>
        /// Passing true to GetBool makes these three flags default to enabled until they are set.
        /// </summary>
        public bool IsEnableAdd { get { return GetBool(true); } set { SetValue(value); } }
        public bool IsEnablePlace { get { return GetBool(true); } set { SetValue(value); } }
        public bool IsEditable { get { return GetBool(true); } set { SetValue(value); } }
        public bool IsEnableDate { get { return GetBool(); } set { SetValue(value); } }

        /**
		 * @重写父类的验证规则
		 * @return bool
		 */
        public override bool Validate()
        {
            // The base rules run first, and their errors remain in HasErrors, so the result
            // returned below covers both the base rules and the row checks.
            base.Validate();

            List<string> errors = new List<string>();
            // A null or empty Items list produces the single "select at least one drug" error.
            if (Items?.Count > 0)
            {
                // 药品重复检查
                IDictionary<long, string> codeIndex = new Dictionary<long, string>();
                // codeIndex maps each drug code to a label for its first row. If rows 1 and 3
                // share a code, row 3 reports a duplicate that quotes row 1's label, which
                // includes its pricing mode and code.
                for (int index = 0, length = Items.Count; index < length; index++)
                {
                    dynamic control = Items[index];
                    IDictionary<string, object> fields = control;
                    if (fields.ContainsKey("DRUG_CODE") && fields["DRUG_CODE"] != null)
                    {
                        if (codeIndex.ContainsKey(control.DRUG_CODE))
                            errors.Add("药品" + (index + 1) + "与第" + codeIndex[control.DRUG_CODE] + "个药品重复！");
                        else codeIndex.Add(control.DRUG_CODE, "药品" + (index + 1) + "（" + (fields.ContainsKey("PRICE_PERCENTAGE") ? fields["PRICE_PERCENTAGE"] : null) + "，" + control.DRUG_CODE + "）");
                    }

                    // A missing PRICE_PERCENTAGE key and a blank value are both treated as no
                    // pricing mode chosen.
                    if (!fields.ContainsKey("PRICE_PERCENTAGE") || string.IsNullOrWhiteSpace(control.PRICE_PERCENTAGE))
                        errors.Add("药品" + (index + 1) + "请选择成本定价方式！");
                    decimal PRICE_EXCHANGE = 0M;
                    // The amount must parse as a decimal greater than 0, so a missing key, "abc"
                    // or "0" all fail. Otherwise it is compared as text with PRICE_CONSTITUTING,
                    // so "12.5" and "12.50" count as changed.
                    if (!fields.ContainsKey("PRICE_EXCHANGE") || !(decimal.TryParse(control.PRICE_EXCHANGE + "", out PRICE_EXCHANGE) && PRICE_EXCHANGE > 0))
                        errors.Add("药品" + (index + 1) + "请填写成本定价金额！");
                    else if (fields.ContainsKey("PRICE_CONSTITUTING") && string.Equals(control.PRICE_EXCHANGE + "", control.PRICE_CONSTITUTING + ""))
                        errors.Add("药品" + (index + 1) + "成本定价金额未调整！");

                    // 备注长度
                    if (fields.ContainsKey("REMARK") && control.REMARK?.Length > 50)
                        errors.Add("药品" + (index + 1) + "备注不能超过50个字符！");
                }
            }
            else errors.Add("至少选择一种药品！");
            // All row errors are set in one call under "SCH", and an empty array is passed when no
            // row fails.
            SetError("SCH", errors.ToArray());

            return !HasErrors;
        }

        private void FillModelWithDrug(dynamic item, dynamic value)
        {
            // The drug's fields are copied onto the row first, because the lines below read NAME
            // and SPCE_NAME from the filled row.
            Commons.FillDynamicModel(item, value);
            // 防止名称重名
            item.DRUG_NAME = item.NAME;
            // 包装规格
            HisUtils.SetValue(item.SPCE_NAME, item);

            // Focus moves only after the row is filled, so entry continues in the next field with
            // the drug data already in place.
            FocusUtil.MoveFocusToNext(null, null);
        }
    }
}
