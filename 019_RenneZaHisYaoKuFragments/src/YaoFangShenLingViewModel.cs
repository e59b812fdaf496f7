/*
 * Backs a drug request form whose header fields, dropdown sources and commands are all stored by
 * key through the base list view model's GetX and SetValue helpers, while the grid rows are
 * dynamic ExpandoObject items. Picking a drug through the write-only DrugName property fills the
 * last selected row, scales its prices when the row is in the drug's package unit, and builds that
 * row's unit choices from Units. Changing the outgoing place or the manufacturer rebuilds
 * YaoPinRequestParams, and the two place fields check each other only while HospitalCode is set.
 * Validate walks every row for duplicate drugs, missing drugs, bad amounts and stock overruns, and
 * reports them together under formError.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Constant;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YaoKu.Common;
using RenneZa.His.YaoKu.Constant;

namespace RenneZa.His.YaoKu.Fragments
{
    public class YaoFangShenLingViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {

        /// <summary>
        /// 允许存在空供应商
        /// </summary>
        public bool IsAllowEmptyGys { get; internal set; }

        #region 上部

        /// <summary>
        /// 药品参照
        /// </summary>
        public ExpandoObject DrugName
        {
            // Write-only: the view pushes the chosen drug here and nothing reads it back. A null
            // choice is ignored, so clearing the picker leaves the current row unchanged.
            set
            {
                if (value == null)
                {
                    return;
                }

                // The target is the last selected row; if there is none, or it is not an
                // ExpandoObject, an error message is shown instead of filling anything.
                var item = SelectedItemLast as ExpandoObject;
                if (item != null)
                {
                    //填充药品数据
                    FillModelWithDrug(item, value);
                }
                else
                {
                    Message = "请先添加条目！";
                    MessageLevel = IconType.Error;
                }
            }
        }
        /// <summary>
        /// 制单日期
        /// </summary>
        public DateTime CreateDate
        {
            // Falls back to today's date when nothing has been stored under createDate yet.
            get { return GetDateTime(DateTime.Today, "createDate"); }
            set { SetDateTime(value, "createDate"); }
        }

        #endregion 上部

        #region 下部

        /// <summary>
        /// 操作类型索引
        /// </summary>
        public int InPlaceIndex
        {
            get { return GetInt("inPlaceIndex"); }
            set { SetValue(value, "inPlaceIndex"); }
        }

        /// <summary>
        /// 操作类型信息
        /// </summary>
		[Validate]
        public string InPlaceValue
        {
            get { return GetString("inPlaceValue"); }
            set
            {
                SetString(value, "inPlaceValue");
                // Each rule returns null to pass or a message to fail. Both rules pass whenever
                // HospitalCode is null, so they only take effect once a hospital is known.
                Validate(new Func<string>[]
                {
                    () =>
                    {
                        if (HospitalCode == null || !string.IsNullOrWhiteSpace(value))
                        {
                            return null;
                        }
                        return "请选择操作类型信息";
                    },
                    () =>
                    {
                        // Fails only when both place values are non-null and equal, for example
                        // when the same value is chosen for both.
                        if (HospitalCode == null || !Equals(value, OutPlaceValue) || value == null)
                        {
                            return null;
                        }
                        return "操作类型与操作对象不能相同";
                    }
                }, "inPlaceValue");
            }
        }

        /// <summary>
        /// 操作对象索引
        /// </summary>
        public int OutPlaceIndex
        {
            get { return GetInt("outPlaceIndex"); }
            set { SetValue(value, "outPlaceIndex"); }
        }

        /// <summary>
        /// 操作对象信息
        /// </summary>
		[Validate]
        public string OutPlaceValue
        {
            get { return GetString("outPlaceValue"); }
            set
            {
                SetString(value, "outPlaceValue");
                // Mirrors the InPlaceValue rules with the roles swapped; the equality rule reads
                // InPlaceValue as it is currently stored.
                Validate(new Func<string>[]
                {
                    () =>
                    {
                        if (HospitalCode == null || !string.IsNullOrWhiteSpace(value))
                        {
                            return null;
                        }
                        return "请选择操作对象信息";
                    },
                    () =>
                    {
                        if (HospitalCode == null || !Equals(value, InPlaceValue) || value == null)
                        {
                            return null;
                        }
                        return "操作类型与操作对象不能相同";
                    }
                }, "outPlaceValue");
                // Rebuilds the drug query string on every change: ManufacturerId first, then the
                // outgoing place value under the inPlaceValue key. A null ManufacturerId
                // contributes nothing before the ampersand.
                YaoPinRequestParams = ManufacturerId + "&inPlaceValue="+value;
            }
        }

        /// <summary>
        /// 委托科室索引
        /// </summary>
        public int BranchIndex
        {
            get { return GetInt("branchIndex"); }
            set { SetValue(value, "branchIndex"); }
        }

        /// <summary>
        /// 委托科室
        /// </summary>
        public string BranchValue
        {
            get { return GetString("branchValue"); }
            set { SetString(value, "branchValue"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            // Never returns null: a missing remark reads as an empty string.
            get { return GetString("remark") ?? ""; }
            set { SetValue(value, "remark"); }
        }

        /// <summary>
        /// 供应商ID
        /// </summary>
        public string ManufacturerId
        {
            get { return GetString("manufacturerId"); }
            set
            {
                SetValue(value, "manufacturerId");
                // Assigning the property to itself re-runs its setter, so the place validation
                // repeats and YaoPinRequestParams picks up the new manufacturer.
                OutPlaceValue = OutPlaceValue;
            }
        }

        /// <summary>
        /// 供应商
        /// </summary>
        public string ManufacturerName
        {
            get { return GetString("manufacturerName"); }
            set { SetValue(value, "manufacturerName"); }
        }

        #endregion 下部

        #region 其他

        /// <summary>
        /// 视图模式
        /// </summary>
        public ViewMode Mode
        {
            // Stored as an int and read with a default of 0; the cast accepts any stored number,
            // even one that matches no ViewMode member.
            get { return (ViewMode)GetInt(0, "viewMode"); }
            set { SetValue((int)value, "viewMode"); }
        }

        /// <summary>
        /// 单据号
        /// </summary>
        public string DocumentNumber
        {
            get { return GetString("documentNumber"); }
            set { SetValue(value, "documentNumber"); }
        }

        /// <summary>
        /// 制单人
        /// </summary>
        public string Author
        {
            get { return (string)GetValue("author"); }
            set { SetValue(value, "author"); }
        }

        /// <summary>
        /// 制单人名称
        /// </summary>
        public string AuthorName
        {
            get { return GetString("authorName"); }
            set { SetValue(value, "authorName"); }
        }

        /// <summary>
        /// 总零售价
        /// </summary>
        public decimal TotalRetail
        {
            get { return GetDecimal("totalRetail"); }
            set { SetValue(value, "totalRetail"); }
        }

        /// <summary>
        /// 总成本价
        /// </summary>
        public decimal TotalCost
        {
            get { return GetDecimal("totalCost"); }
            set { SetValue(value, "totalCost"); }
        }

        /// <summary>
        /// 医疗机构ID
        /// </summary>
        public string HospitalCode
        {
            get { return GetString("hospitalCode"); }
            set { SetValue(value, "hospitalCode"); }
        }

        /// <summary>
        /// 药品请求参数
        /// </summary>
        public string YaoPinRequestParams
        {
            get { return GetString("yaoPinRequestParams"); }
            set { SetValue(value, "yaoPinRequestParams"); }
        }

        /// <summary>
        /// 接受糅合的键值对
        /// </summary>
        public IDictionary<string, IDictionary<object, object>> KVColumns
        {
            get
            {
                // The stored object is cast, not converted, so anything stored under kvColumns
                // must already be this dictionary type.
                return (IDictionary<string, IDictionary<object, object>>)GetValue("kvColumns");
            }

            set
            {
                SetValue(value, "kvColumns");
            }
        }

        /// <summary>
        /// 药品申请时间id（院内）
        /// </summary>
        public string YaoPinServiceId
        {
            get { return GetString("yaoPinServiceId"); }
            set { SetValue(value, "yaoPinServiceId"); }
        }

        #region 接受对应数据源

        /// <summary>
        /// 库存地
        /// </summary>
        public Dictionary<object, object> AllPlaces
        {
            get
            {
                // The data-source dictionaries below are likewise cast directly from stored
                // values, so a value of another type under the key throws on read.
                return (Dictionary<object, object>)GetValue("allPlaces");
            }

            set
            {
                SetValue(value, "allPlaces");
            }
        }

        /// <summary>
        /// 库存地-入库
        /// </summary>
        public Dictionary<object, object> InPlaces
        {
            get
            {
                return (Dictionary<object, object>)GetValue("inPlaces");
            }

            set
            {
                SetValue(value, "inPlaces");
            }
        }

        /// <summary>
        /// 库存地-出库
        /// </summary>
        public Dictionary<object, object> OutPlaces
        {
            get
            {
                return (Dictionary<object, object>)GetValue("outPlaces");
            }

            set
            {
                SetValue(value, "outPlaces");
            }
        }

        /// <summary>
        /// 分院区列表
        /// </summary>
        public Dictionary<object, object> Branches
        {
            get
            {
                return (Dictionary<object, object>)GetValue("branches");
            }

            set
            {
                SetValue(value, "branches");
            }
        }

        /// <summary>
        /// 药品单位列表
        /// </summary>
        public Dictionary<object, object> Units
        {
            get
            {
                // FillModelWithDrug filters these entries by comparing each key with a drug's
                // drugUnitId and minUnitId through string.Equals.
                return (Dictionary<object, object>)GetValue("units");
            }

            set
            {
                SetValue(value, "units");
            }
        }

        /// <summary>
        /// 药品剂量列表
        /// </summary>
        public Dictionary<object, object> Dosages
        {
            get
            {
                return (Dictionary<object, object>)GetValue("dosages");
            }

            set
            {
                SetValue(value, "dosages");
            }
        }

        /// <summary>
        /// 药品类型（物资类型）
        /// </summary>
        public Dictionary<object, object> MaterialModes
        {
            get
            {
                return (Dictionary<object, object>)GetValue("materialModes");
            }

            set
            {
                SetValue(value, "materialModes");
            }
        }

        /// <summary>
        /// 存在分院区
        /// </summary>
        public bool HasSubHospital
        {
            get { return GetBool("hasSubHospital"); }
            set { SetValue(value, "hasSubHospital"); }
        }

        /// <summary>
        /// 可编辑操作去向
        /// </summary>
        public bool IsEnableOutPlace
        {
            // Defaults to true when no value has been stored.
            get { return GetBool(true, "isEnableOutPlace"); }
            set { SetValue(value, "isEnableOutPlace"); }
        }

        /// <summary>
        /// 可编辑
        /// </summary>
        public bool IsEditable
        {
            // Defaults to true when no value has been stored.
            get { return GetBool(true, "isEditable"); }
            set { SetValue(value, "isEditable"); }
        }

        /// <summary>
        /// 可编辑处方日期
        /// </summary>
        public bool IsEnableDate
        {
            get { return GetBool("isEnableDate"); }
            set { SetValue(value, "isEnableDate"); }
        }

        #endregion 接受对应数据源

        #region 命令定义

        /// <summary>
        /// 保存
        /// </summary>
        public ICommand CommandSave
        {
            get { return (ICommand)GetValue("commandSave"); }
            set { SetValue(value, "commandSave"); }
        }

        /// <summary>
        /// 提交
        /// </summary>
        public ICommand CommandSubmit
        {
            get { return (ICommand)GetValue("commandSubmit"); }
            set { SetValue(value, "commandSubmit"); }
        }

        /// <summary>
        /// 审核
        /// </summary>
        public ICommand CommandAudit
        {
            get { return (ICommand)GetValue("commandAudit"); }
            set { SetValue(value, "commandAudit"); }
        }

        /// <summary>
        /// 返回
        /// </summary>
        public ICommand CommandBack
        {
            get { return (ICommand)GetValue("commandBack"); }
            set { SetValue(value, "commandBack"); }
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        public ICommand CommandExcel
        {
            get { return (ICommand)GetValue("commandExcel"); }
            set { SetValue(value, "commandExcel"); }
        }

        /// <summary>
        /// 打印
        /// </summary>
        public ICommand CommandPrint
        {
            get { return (ICommand)GetValue("commandPrint"); }
            set { SetValue(value, "commandPrint"); }
        }

        /// <summary>
        /// 数据统计
        /// </summary>
        public ICommand CommandStatistics
        {
            get { return (ICommand)GetValue("commandStatistics"); }
            set { SetValue(value, "commandStatistics"); }
        }

        /// <summary>
        /// 单位切换时
        /// </summary>
        public ICommand CommandUnitChanged
        {
            get { return (ICommand)GetValue("commandUnitChanged"); }
            set { SetValue(value, "commandUnitChanged"); }
        }

        #endregion 命令定义

        #endregion 其他

        #region 方法

        /// <summary>
        /// 校验数据
        /// </summary>
        public override bool Validate()
        {
            // The base result is discarded; only HasErrors, checked after formError is set,
            // decides the return value.
            base.Validate();
            var errors = new List<string>();
            // A null or an empty Items list both take the else branch and produce a single
            // add-at-least-one-row error.
            if (Items?.Count > 0)
            {
                // Maps each drugId seen so far to a label naming its first row, drug name and id,
                // which is quoted in later duplicate messages; drugId values are used as long keys
                // here.
                IDictionary<long, string> batchNo = new Dictionary<long, string>();
                for (int i = 0; i < Items.Count; i++)
                {
                    // Rows are ExpandoObjects, so each row is read dynamically and also as a
                    // dictionary, which lets the code test whether a field exists before it
                    // touches it.
                    dynamic item = Items[i];
                    var fields = (IDictionary<string, object>)item;

                    #region 检测重复药品
                    // Duplicates are keyed by drugId and always point back to the first row that
                    // used it. This check runs before the missing-drug check, and rows without a
                    // drugId field are skipped here.
                    if (fields.ContainsKey("drugId") && batchNo.ContainsKey(item.drugId))
                    {
                        errors.Add("第" + (i + 1) + "行药品与" + batchNo[item.drugId] + "重复");
                    }
                    else if (fields.ContainsKey("drugId"))
                    {
                        batchNo.Add(item.drugId, "第" + (i + 1) + "行" + item.drugName + "(" + item.drugId + ")");
                    }
                    #endregion

                    #region 检测药品必填
                    // A row already reported as a duplicate is still checked here, so one row can
                    // collect several messages.
                    if (!fields.ContainsKey("drugName") || string.IsNullOrEmpty(item.drugName))
                    {
                        errors.Add("第" + (i + 1) + "行数据缺少药品");
                    }
                    #endregion

                    #region 检测数量
                    long amount;
                    // The amount is turned into text and parsed as a whole number, so 3 or "3"
                    // passes, while 0, -1, 2.5 or an empty value fails.
                    if (!fields.ContainsKey("amount") || !(long.TryParse(item.amount + "", out amount) && amount > 0))
                    {
                        errors.Add("第" + (i + 1) + "行数量为零或没有");
                        // Skipping the rest of the row keeps the stock check from parsing an
                        // amount that has already failed.
                        continue;
                    }
                    #endregion

                    #region 检测库存
                    // Only rows whose unit is the drug's package unit are checked. The amount is
                    // scaled by packCount before it is compared with stock: amount 2, packCount 10
                    // and stock 15 give 20 > 15, which is an error. Rows in another unit skip this
                    // check. Here packCount and stock must parse as whole numbers.
                    if (fields.ContainsKey("unitId") && fields.ContainsKey("drugUnitId") && string.Equals(item.drugUnitId, item.unitId)
                        && long.Parse(item.amount + "") * long.Parse(item.packCount + "") > long.Parse(item.stock + ""))
                    {
                        errors.Add("第" + (i + 1) + "行数量超出库存");
                    }
                    #endregion
                }
            }
            else
            {
                errors.Add("请最少添加一行数据");
            }
            // All row messages are reported together under a single key rather than attached to
            // individual rows.
            SetError("formError", errors.ToArray());
            return !HasErrors;
        }
        #endregion

        #region 复制药品信息
        /// <summary>
        /// 把药品基本信息赋给表格，包装单位时按包装数量换算价格
        /// </summary>
        /// <param name="item"></param>
        /// <param name="value"></param>
        private void FillModelWithDrug(dynamic item, dynamic value)
        {
            // Copies the picked drug's fields onto the row through Commons.FillDynamicModel before
            // any adjustment is made.
            Commons.FillDynamicModel(item, value);
            // When the row's unit matches the drug's package unit, both prices are multiplied by
            // packCount: packCount 10 and manufacturerCost 1.25 give 12.50.
            if (string.Equals(item.unitId, value.drugUnitId))
            {
                item.manufacturerCost = int.Parse(value.packCount + "") * decimal.Parse(value.manufacturerCost + "");
                item.manufacturerRetail = int.Parse(value.packCount + "") * decimal.Parse(value.manufacturerRetail + "");
                // The products are then replaced with two-decimal strings, so 12.5 becomes "12.50"
                // and these fields hold text from this point on.
                item.manufacturerCost = string.Format("{0:0.00}", item.manufacturerCost);
                item.manufacturerRetail = string.Format("{0:0.00}", item.manufacturerRetail);
            }
            item.isUnitEditable = false;
            // Keeps only the Units entries for the drug's package unit and minimum unit, then
            // swaps key and value, so the row's dictionary maps each Units value to its unit id.
            var units = Units.Where(p => string.Equals(p.Key, item.drugUnitId) || string.Equals(p.Key, item.minUnitId))
                .ToDictionary(k => k.Value, v => v.Key);
            item.units = units;
            // The row's unit is set from the drug only after the price step, so the price
            // comparison above used whatever unitId the row held before this line.
            item.unitId = value.unitId;
            // Picks the entry whose id matches the new unitId; with no match the result is the
            // default pair, with a null key and a null value.
            item.unit = units.FirstOrDefault(u => string.Equals(u.Value, item.unitId));
            // The unit can be switched only when both units survived the filter; isPackUnit
            // additionally requires the row to be on the drug's package unit.
            item.isUnitEditable = units.Count > 1;
            item.isPackUnit = units.Count > 1 && string.Equals(item.unitId, value.drugUnitId);
            // Applies drug-type-specific settings to the row, then moves keyboard focus on so data
            // entry can continue.
            HisUtils.ApplyDrugType(item.drugType, item);
            FocusUtil.MoveFocusToNext();
        }
        #endregion
    }
}
