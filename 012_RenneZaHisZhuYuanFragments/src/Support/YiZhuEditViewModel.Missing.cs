using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Common.Utils;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// Members the order editor's pieces call that stood in none of them: the type codes and names its rules compare
    /// with, its message texts, the field-to-field focus moves, and the handlers its commands are wired to.
    /// </summary>
    public partial class YiZhuEditViewModel
    {
        /// <summary> 医技检查 order type code (this build's choice) </summary>
        internal const string YCJC_TYPE_CODE = "YJ";
        /// <summary> the type code new order rows start with, as AddYiZhuRow sets it </summary>
        internal const string YP_TYPE_CODE = "2_2";
        /// <summary> 组套 order type code, as the type-change handler sets it on a set row </summary>
        internal const string ZT_TYPE_CODE = "ZT";
        /// <summary> type name that takes no 临时/长期 prefix (this build's choice) </summary>
        internal const string QQ_TYPE_CODE = "QQ";

        /// <summary> order type codes the template import checks (this build's choice) </summary>
        internal static class YiZhuTypes
        {
            public const string ChangYong = "CY";
            public const string ZhiLiao = "ZL";
            public const string ShiXian = "SX";
            public const string ShuYe = "SY";
            public const string MoRen = "MR";
            public const string FuJia = "FJ";
        }

        /// <summary> order type names as RowTypeName gives them ("medicine" as the prescription check reads it) </summary>
        internal static class YiZhuUtils
        {
            public const string YzTypeMedicine = "medicine";
            public const string YzTypeMaterial = "material";
            public const string YzTypeZhuYuanPublic = "public";
            public const string YzTypeMemo = "memo";
            public const string YzTypeTreat = "treat";
            public const string YzTypeTemp = "临时医嘱-";
            public const string YzTypeLong = "长期医嘱-";
        }

        /// <summary> the type names that may take sub orders </summary>
        internal static class YiZhuTypeEnum
        {
            public const string MedicinesText = YiZhuUtils.YzTypeMedicine;
            public const string PrescriptionText = "prescription";
        }

        /// <summary> order item kinds (this build's choice; 组套 = 3 as the set header rows carry it) </summary>
        internal enum ItemTypeEnum
        {
            检验 = 0,
            检查 = 1,
            组套 = 3,
            手术 = 5,
        }

        /// <summary> frequency kinds of the frequency table's Type column (this build's choice) </summary>
        internal enum YaoPinType
        {
            Pill = 1,
        }

        /// <summary> the editor's message texts by key </summary>
        internal static class HisCommon
        {
            private static readonly Dictionary<string, string> Messages = new Dictionary<string, string>
            {
                { "MSG_NO_CLOSTER_TEMPLATE", "没有可添加的医嘱行" },
                { "MSG_PATIENT_YIZHU_ISNULL", "请先录入医嘱信息" },
                { "MSG_CANNOT_ADD_MED_COST", "仅药品、处方可添加子医嘱" },
            };

            public static string GetMsg(string key)
            {
                return Messages.TryGetValue(key, out var text) ? text : key;
            }
        }

        /// <summary>
        /// 医嘱名称检索选中：the picked order item fills the edit row, then its fee rows are loaded.
        /// </summary>
        private void YiZhuNameSeachChanged(dynamic rowData)
        {
            var yzRow = YiZhuEditRow;
            if (yzRow == null || rowData == null)
            {
                return;
            }
            object item = rowData;
            yzRow.ItemCode = item.Value("ItemCode");
            yzRow.ItemNames = item.Value("ItemName");
            yzRow.YzThing = yzRow.ItemNames;
            if (!string.IsNullOrEmpty(item.Value("YzTypeCode")))
            {
                yzRow.YzTypeCode = item.Value("YzTypeCode");
            }
            yzRow.MeasureUnit = item.Value("MeasureUnit") ?? yzRow.MeasureUnit;
            yzRow.TotalUnit = item.Value("UnitName") ?? yzRow.TotalUnit;
            SetYiZhuItemFare(yzRow, item);
            // Items flagged "Y" bring their group-bound lines, as the template import does.
            if ("Y".Equals(item.Value("ItemYesNo")))
            {
                GroupBindClDetail(yzRow, yzRow.ItemCode);
            }
            LoadFareDatas();
            yzRow.OnceCountFocuse = true;
        }

        /// <summary>
        /// 医嘱项目费用：the order item's own charge becomes the row's fee line, replacing the lines it had (group-bound
        /// and route lines stay).
        /// </summary>
        private void SetYiZhuItemFare(PatientYiZhuRec yzRow, object item)
        {
            var itemCode = yzRow.ItemCode;
            if (yzRow.YzFareDatas == null)
            {
                yzRow.YzFareDatas = new ObservableCollection<ZyYzCostRecExt>();
            }
            foreach (var old in yzRow.YzFareDatas.Where(f => !f.IsGroupBinding && !f.IsTuJingData).ToList())
            {
                DeleteFareRow(old);
                yzRow.YzFareDatas.Remove(old);
            }
            var fareRow = new ZyYzCostRecExt
            {
                YzFareId = SnowflakeTool.NextId(),
                YzNo = yzRow.YzNo,
                RegisterId = yzRow.RegisterId,
                Virtue = YiZhuType,
                Flag = 1,
                FareType = 4,
                Farely = "0",
                ItemCode = itemCode,
                ItemName = item.Value("ItemName"),
                Quantity = 1,
                Spec = item.Value("Spec"),
                UnitName = item.Value("UnitName"),
                ReceiveDeptId = yzRow.ReceiveDeptId,
                RecvDeptMap = yzRow.RecvDeptDict,
                IsFareQuantEdit = true,
            };
            decimal.TryParse(item.Value("Price"), out var price);
            fareRow.Price = price;
            fareRow.RetailPrice = price;
            long.TryParse(item.Value("UnitId"), out var unitId);
            fareRow.UnitId = unitId;
            long.TryParse(item.Value("CostCategoryId"), out var costCategoryId);
            fareRow.CostCategoryId = costCategoryId;
            yzRow.YzFareDatas.Add(fareRow);
        }

        /// <summary> 单次用量回车：给药途径 </summary>
        private void OnceCountNext()
        {
            var row = YiZhuEditRow;
            if (row != null) row.GyTuJinFocuse = true;
        }

        /// <summary> 给药途径回车：给药频率 </summary>
        private void GyTuJinNext()
        {
            var row = YiZhuEditRow;
            if (row != null) row.GyPinLvFocuse = true;
        }

        /// <summary> 给药频率回车：总量 </summary>
        private void GyPinLvNext()
        {
            var row = YiZhuEditRow;
            if (row != null) row.TotalCountFocuse = true;
        }

        /// <summary> 总量回车：执行科室 </summary>
        private void TotalCountNext()
        {
            var row = YiZhuEditRow;
            if (row != null) row.RecvDeptFocuse = true;
        }

        /// <summary> 执行科室回车：嘱托 </summary>
        private void RecDeptNext()
        {
            var row = YiZhuEditRow;
            if (row != null) row.DocZhuTuoFocuse = true;
        }

        /// <summary> 加急失去焦点：the last row, once it holds an item, is followed by a new row </summary>
        private void NextAddRow(object obj)
        {
            var row = YiZhuEditRow;
            if (row == null || YiZhuEditDatas == null || YiZhuEditDatas.Count == 0)
            {
                return;
            }
            if (row == YiZhuEditDatas[YiZhuEditDatas.Count - 1] && !string.IsNullOrEmpty(row.ItemCode))
            {
                AddYiZhuRow(false);
            }
        }

        /// <summary> 嘱托失去焦点：the entrust picker closes and the checked total is counted again </summary>
        private void SelectUpdate()
        {
            var row = YiZhuEditRow;
            if (row == null) return;
            row.DocZhuTuoFocuseOpen = false;
            CalcSelectedMoney();
        }

        /// <summary> 剂量单位选择：the unit becomes the row's dose unit </summary>
        private void JiJiaUnitChanged(dynamic unitRow)
        {
            var row = YiZhuEditRow;
            if (row == null || unitRow == null) return;
            object unit = unitRow;
            row.MeasureUnit = unit.Value("TypeName") ?? unit.Value("Name") ?? row.MeasureUnit;
        }

        /// <summary>
        /// 组成套餐：the checked rows become one group under the first of them.
        /// </summary>
        private void GroupSetting(object obj)
        {
            var selected = YiZhuEditDatas?.Where(r => r.IsSelected).ToList() ?? new List<PatientYiZhuRec>();
            if (selected.Count < 2)
            {
                ShowErrorMsg("请至少勾选2条医嘱组成套餐!", IconType.Warning);
                return;
            }
            var head = selected[0];
            head.FyzNo = 0;
            foreach (var sub in selected.Skip(1))
            {
                sub.FyzNo = head.YzNo;
                sub.DrugWayCode = head.DrugWayCode;
                sub.FrequenceCode = head.FrequenceCode;
                sub.FrequenceName = head.FrequenceName;
                sub.SendDate = head.SendDate;
            }
            ZhuYuanUtils.YiZhuDatasGroup(YiZhuEditDatas);
        }

        /// <summary> 当前选中行：the rows selected in the grid are the checked rows </summary>
        private void OnSelectedRows(object obj)
        {
            if (YiZhuEditDatas == null) return;
            if (obj is IList selectedItems)
            {
                foreach (var row in YiZhuEditDatas)
                {
                    row.IsSelected = selectedItems.Contains(row);
                }
            }
            CalcSelectedMoney();
        }

        /// <summary> 标准/非标准价格改变：the fee rows' prices follow the order's price tier </summary>
        private void OnPriceChanged(object obj)
        {
            var row = YiZhuEditRow;
            if (row?.YzFareDatas == null) return;
            foreach (var fare in row.YzFareDatas)
            {
                fare.PriceTang = row.PriceTang;
            }
            CalcSelectedMoney();
        }

        /// <summary> 自备药：the row is marked as the patient's own drug (or unmarked) </summary>
        private void OnSelfFunded(object obj)
        {
            var row = YiZhuEditRow;
            if (row == null) return;
            row.SelfFunded = obj is bool isChecked ? isChecked : "1".Equals(obj?.ToString()) || "True".Equals(obj?.ToString());
        }

        /// <summary> 新增医技行：a new row of the 医技检查 type </summary>
        private void NewYjRow(object obj)
        {
            AddYiZhuRow(false);
            var row = YiZhuEditRow;
            if (row == null) return;
            row.YzTypeCode = YCJC_TYPE_CODE;
            YzItemTypeChanged(obj);
        }

        /// <summary> 贴医嘱：the orders copied at the station are pasted, dated now </summary>
        private void PasteYiZhuCommand(object obj)
        {
            ExecutePasteYiZhu(DateTime.Now);
        }

        /// <summary> the copied orders enter the editor as a template does </summary>
        private void PasteYiZhu(DateTime date)
        {
            if (StationMenuDoctorUtil.YzModelDatas.Count == 0)
            {
                ShowErrorMsg("没有可粘贴的医嘱", IconType.Warning);
                return;
            }
            ImportTemplateDatas(StationMenuDoctorUtil.YzModelDatas.ToList(), date);
        }

        /// <summary>
        /// 费用行可否删除：lines not from the database and route-bound lines may go; a saved group-bound line only when
        /// group items may be deleted.
        /// </summary>
        private bool CanDeleteFareRow(PatientYiZhuRec yzRow, ZyYzCostRecExt fareRow)
        {
            if (yzRow == null || fareRow == null)
            {
                return false;
            }
            if (!fareRow.IsFareDbData || fareRow.IsTuJingData)
            {
                return true;
            }
            return IsDelGroupItem && IsGroupItem(fareRow);
        }
    }

    /// <summary>
    /// Typed reads and writes of a cached table row's column (ExpandoObject rows of the local cache), as the order
    /// editor's filters read them.
    /// </summary>
    internal static class CacheRowColumnExtensions
    {
        public static T GetValue<T>(this object row, string column)
        {
            var text = row.Value(column);
            if (text == null)
            {
                return default(T);
            }
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(text, type);
        }

        public static void SetValue(this object row, string column, object value)
        {
            if (row is IDictionary<string, object> map)
            {
                map[column] = value;
            }
            else
            {
                row?.GetType().GetProperty(column)?.SetValue(row, value);
            }
        }
    }
}
