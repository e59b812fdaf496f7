/*
 * Backs a drug stock-out document screen: header fields (way, place, department, manufacturer),
 * lookup lists, enable flags and commands bound by a view, with the detail rows held as dynamic
 * objects in the inherited Items list. Setting the way, place or manufacturer rebuilds the drug
 * query string and re-runs field validation. Assigning DrugName copies a looked-up drug into the
 * last selected row through FillModelWithDrug. Validate checks every row for duplicates, names,
 * counts and stock, then records the results as errors.
 */
using System;
using RenneZa.Common.Util;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Model;
using RenneZa.His.YaoKu.Common;
using RenneZa.His.YaoKu.Constant;
using System.Windows.Input;
using RenneZa.His.Common;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 药品出库单视图模型
    /// </summary>
    public class YaoPinChuKuViewModel : ListViewModel<object>
    {
        #region 属性

        /// <summary>
        /// 是否允许无供应商
        /// </summary>
        public bool IsAllowEmptyGys { get; internal set; }

        /// <summary>
        /// Upper bound for IsEnableWay: the IsEnablePlace setter enables the way selector only when
        /// both this field and the new value are true.
        /// </summary>
        internal bool IsWayEnable;

        #endregion

        #region 命令

        /// <summary>
        /// 保存命令
        /// </summary>
        public ICommand CommandSave
        {
            // Each command is read back with a cast to ICommand, so a value stored here must
            // implement ICommand or the getter throws.
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 提交命令
        /// </summary>
        public ICommand CommandSubmit
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 审核命令
        /// </summary>
        public ICommand CommandAudit
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 返回菜单
        /// </summary>
        public ICommand CommandBack
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CommandCancel
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 导出到Excel
        /// </summary>
        public ICommand CommandExcel
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 打印命令
        /// </summary>
        public ICommand CommandPrint
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 统计命令
        /// </summary>
        public ICommand CommandStatistics
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 单位改变命令
        /// </summary>
        public ICommand CommandUnitChanged
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        #endregion

        #region 数据属性

        /// <summary>
        /// 视图模式
        /// </summary>
        public ViewMode Mode
        {
            // Stored as an int and cast back to ViewMode, with 0 as the fallback when nothing has
            // been set.
            get { return (ViewMode)GetInt(0); }
            set { SetValue((int)value); }
        }

        /// <summary>
        /// 单据号码
        /// </summary>
        public string DocumentNumber
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 操作员ID
        /// </summary>
        public string Author
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string AuthorName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 总出库金额
        /// </summary>
        public decimal TotalRetail
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 总成本金额
        /// </summary>
        public decimal TotalCost
        {
            get { return GetDecimal(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 列的键值对照
        /// </summary>
        public System.Collections.Generic.IDictionary<string, System.Collections.Generic.IDictionary<object, object>> KVColumns
        {
            get { return (System.Collections.Generic.IDictionary<string, System.Collections.Generic.IDictionary<object, object>>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 药品查询参数
        /// </summary>
        public string YaoPinRequestParams
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 通用名
        /// </summary>
        public ExpandoObject DrugName
        {
            // Write-only: the setter is a trigger that fills a row, not a stored value. A null
            // assignment is ignored so that clearing the lookup leaves the row untouched.
            set
            {
                if (value == null)
                    return;
                // The drug goes into the last selected row only. If that row is missing or is not
                // an ExpandoObject, the user gets a warning instead.
                ExpandoObject item = SelectedItemLast as ExpandoObject;
                if (item != null)
                {
                    FillModelWithDrug(item, value);
                }
                else
                {
                    Message = "请增加一行药品资料,然后输入药品名，再查询";
                    MessageLevel = IconType.Warning;
                }
            }
        }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateDate
        {
            // Passes the current time as the fallback, so an unset document shows when it was
            // first read.
            get { return GetDateTime(DateTime.Now); }
            set { SetDateTime(value); }
        }

        #endregion
        
        #region 表头属性
        /// <summary>
        /// 出库方式索引
        /// </summary>
        public int WayIndex
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 出库方式值
        /// </summary>
        [Validate]
        public string WayValue
        {
            get { return GetString(); }
            set
            {
                SetString(value);
                // The non-null rule applies only once HospitalCode is set, so values assigned
                // before then are not flagged.
                Validate(HospitalCode == null || value != null, "出库方式不能为空", "WayValue");
                // Only way code "2" enables the department picker. Any other code clears the
                // department value and sets the index to -1, so the Validate check on
                // DepartmentIndex does not fire for ways that take no department.
                IsEnableDepartment = "2".Equals(value);
                if (!"2".Equals(value))
                {
                    DepartmentValue = "";
                    DepartmentIndex = -1;
                }
                // Built as manufacturer;place;yb code. For example, ManufacturerId "M1" and
                // PlaceValue "P3" give "M1;P3;" followed by the code. A null part becomes empty,
                // giving for instance ";P3;…".
                YaoPinRequestParams = ManufacturerId + ';' + PlaceValue + ';' + HisUtils.GetYbCode();
            }
        }
        /// <summary>
        /// 产地索引
        /// </summary>
        public int PlaceIndex
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 产地值
        /// </summary>
        [Validate]
        public string PlaceValue
        {
            get { return GetString(); }
            set
            {
                SetString(value);
                Validate(HospitalCode == null || value != null, "产地值不能为空", "PlaceValue");
                // Rebuilt here as well, so the query string follows whichever of way, place or
                // manufacturer changed last.
                YaoPinRequestParams = ManufacturerId + ';' + PlaceValue + ';' + HisUtils.GetYbCode();
            }
        }

        /// <summary>
        /// 发药科室索引
        /// </summary>
        public int DepartmentIndex
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 发药科室值
        /// </summary>
        [Validate]
        public string DepartmentValue
        {
            // Returns "" rather than null when unset, and the same holds for Remark.
            get { return GetString() ?? ""; }
            set
            {
                SetString(value);
                // Passes when HospitalCode is unset, when a value is given, or when the department
                // is disabled. Because the WayValue setter updates IsEnableDepartment before it
                // clears this value, that clearing assignment does not raise an error.
                Validate(HospitalCode == null || value != null || !IsEnableDepartment, "发药科室不能为空", "DepartmentValue");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return GetString() ?? ""; }
            set { SetValue(value); }
        }

        /// <summary>
        /// 药品厂家
        /// </summary>
        public string ManufacturerId
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // Reassigning WayValue to itself re-runs its setter. That rebuilds
                // YaoPinRequestParams with the new manufacturer, revalidates the way, and
                // reapplies the department enabling or clearing.
                WayValue = WayValue;
            }
        }

        /// <summary>
        /// 药品厂家名称
        /// </summary>
        public string ManufacturerName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医院编号
        /// </summary>
        public string HospitalCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion

        #region 数据列表属性

        /// <summary>
        /// 产地清单
        /// </summary>
        public Dictionary<object,object> Places
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 出库方式清单
        /// </summary>
        public Dictionary<object,object> Waies
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 单位清单
        /// </summary>
        public Dictionary<object,object> Units
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 剂型清单
        /// </summary>
        public Dictionary<object,object> Dosages
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 科室清单
        /// </summary>
        public Dictionary<object,object> Departments
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 价格材料类型清单
        /// </summary>
        public Dictionary<object,object> MaterialModes
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        #endregion
        #region 界面绑定属性

        /// <summary>
        /// 生成日期最晚日期：今天
        /// </summary>
        public DateTime DateEnd
        {
            // Computed on every read and never stored. It gives the view's date pickers a maximum
            // of today.
            get { return DateTime.Today; }
        }

        /// <summary>
        /// 时间是否可用
        /// </summary>
        public bool IsEnableDate
        {
            // Passes no fallback, unlike the flags below, which default to true.
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 出库方式是否可用
        /// </summary>
        public bool IsEnableWay
        {
            get { return GetBool(true); }
            set { SetValue(value); }
        }
        
        /// <summary>
        /// 增加按钮是否可用
        /// </summary>
        public bool IsEnableAdd
        {
            get { return GetBool(true); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 发药科室是否可用
        /// </summary>
        public bool IsEnableDepartment
        {
            get { return GetBool(true); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 产地是否可用
        /// </summary>
        public bool IsEnablePlace
        {
            get { return GetBool(true); }
            // IsEnableWay follows this flag combined with the IsWayEnable field. Disabling the
            // place therefore always disables the way, but enabling it turns the way on only when
            // IsWayEnable is also true.
            set { SetValue(value); IsEnableWay = value && IsWayEnable; }
        }

        /// <summary>
        /// 所有数据是否可编辑
        /// </summary>
        public bool IsEditable
        {
            get { return GetBool(true); }
            set { SetValue(value); }
        }
        #endregion

        #region 方法

        /// <summary>
        /// Returns !HasErrors, read after the row and department errors are set, instead of the
        /// result of base.Validate. Errors recorded by the base call still affect the outcome
        /// through HasErrors.
        /// </summary>
        public override bool Validate()
        {
            long count = 0;
            base.Validate();
            //验证药品信息
            List<string> messages = new List<string>();
            if (Items?.Count > 0)
            {
                // Maps each yaopinID to a label for its first occurrence. If rows 1 and 3 both
                // have id 100 named A, row 3 reports "第3行, 与第1行【A】(100)药品重复", and row 1 reports
                // nothing.
                IDictionary<long, string> yaoPinDict = new Dictionary<long, string>();
                for (int i = 0, l = Items.Count; i < l; i++)
                {
                    dynamic item = Items[i];
                    // The same row is also read as a dictionary, so that ContainsKey can check for
                    // missing fields before the dynamic member accesses.
                    IDictionary<string, dynamic> dict = item;
                    //重复药品
                    bool hasYaoPinId = dict.ContainsKey("yaopinID") && item.yaopinID != null;
                    if (hasYaoPinId && yaoPinDict.ContainsKey(item.yaopinID))
                    {
                        messages.Add("第" + (i + 1) + "行, 与" + yaoPinDict[item.yaopinID] + "药品重复");
                    }
                    else if (hasYaoPinId)
                    {
                        yaoPinDict.Add(item.yaopinID, "第" + (i + 1) + "行【" + (dict.ContainsKey("yaoPinName") ? item.yaoPinName : "") + "】(" + item.yaopinID + ")");
                    }
                    //药品名称
                    if (!dict.ContainsKey("yaoPinName") || string.IsNullOrEmpty(item.yaoPinName))
                    {
                        messages.Add("第" + (i + 1) + "行, 药品名称为空");
                    }
                    //出库数
                    if (!dict.ContainsKey("operationCount") || !(long.TryParse(item.operationCount + "", out count) && count > 0))
                    {
                        messages.Add("第" + (i + 1) + "行, 出库数为零");
                        continue;
                    }
                    //库存
                    if (dict.ContainsKey("unit") && dict.ContainsKey("packUnit") && string.Equals(item.packUnit, item.unit)
                        && long.Parse(item.operationCount + "") * long.Parse(item.coefficient + "") > long.Parse(item.stockCount + ""))
                    {
                        messages.Add("第" + (i + 1) + "行, 库存不足");
                    }
                }
            }
            else
            {
                // An empty or null Items list is itself an error, so a document with no rows never
                // validates.
                messages.Add("请添加药品资料");
            }
            if (IsEnableDepartment && DepartmentIndex<0)
            {
                SetError("DepartmentIndex",new[] {"发药科室不能为空"});
            }
            // All row messages are collected under the yaopinID key, so the view shows them
            // together rather than against individual cells.
            SetError("yaopinID", messages.ToArray());
            return !HasErrors;
        }

        /// <summary>
        /// 将药品信息填充到模型中
        /// </summary>
        /// <param name="item">药品明细信息</param>
        /// <param name="value">药品信息</param>
        private void FillModelWithDrug(dynamic item, dynamic value)
        {
            Commons.FillDynamicModel(item, value);
            //按包装单位出库时，价格按换算系数折算
            if (string.Equals(item.unit, value.packUnit))
            {
                // For pack-unit rows, unit prices are multiplied by the coefficient and stored as
                // two-decimal strings. With coefficient 10 and retail 1.25 the row gets "12.50". A
                // retail or cost value that cannot be converted counts as 0.
                item.retail = (int)value.coefficient * NumberUtil.ToDecimal(value.retail, 0);
                item.costing = (int)value.coefficient * NumberUtil.ToDecimal(value.costing, 0);
                item.retail = $"{item.retail:F2}";
                item.costing = $"{item.costing:F2}";
            }
            item.isUnitEnable = false;
            // Keeps only the Units entries whose key is the drug's pack or minimum unit, then
            // swaps keys and values. selectedUnit is found by matching the original key, now
            // Value, against item.unit.
            Dictionary<object, object> unitDict = Units.Where(p => string.Equals(p.Key, item.packUnit) || string.Equals(p.Key, item.minUnit)).ToDictionary(k => k.Value, v => v.Key);
            item.Units = unitDict;
            item.unit = value.unit;
            item.selectedUnit = unitDict.FirstOrDefault(u => string.Equals(u.Value, item.unit));
            // Unit switching is offered only when both units are present. If the pack and minimum
            // units are the same code, one entry remains and the unit stays locked, with
            // isPackUnit false.
            item.isUnitEnable = unitDict.Count > 1;
            item.isPackUnit = unitDict.Count > 1 && string.Equals(item.unit, value.packUnit);
            item.productCount = value.count;
            item.vendorId = value.supplierId;
            // Looks up the yb match for the row's ybCode and applies it to the same row after the
            // unit and price fields are set.
            HisUtils.GetYbMatchItemByCode(item.ybCode, item, true, true);
            // Advances keyboard focus after a drug is chosen, so entry can continue to the next
            // field.
            FocusUtil.MoveFocusToNext(null, null);
        }
        #endregion
    }
}
