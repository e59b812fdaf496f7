using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.Common
{
    /// <summary>
    /// 药库单据条目填充: each call takes one field of a bill line and the line itself (an ExpandoObject), and is
    /// the last step of filling that line.
    /// </summary>
    public partial class HisUtils
    {
        /// <summary>
        /// 入库数量: a number is kept as decimal; anything else leaves the amount blank for entry.
        /// </summary>
        public static void SetAmount(object amount, dynamic row)
        {
            row.Amount = NumberUtil.StrIsDecimal(amount + "") ? (object)NumberUtil.ToDecimal(amount) : "";
        }

        /// <summary>
        /// 包装规格
        /// </summary>
        public static void SetValue(object spec, dynamic row)
        {
            row.SPCE_NAME = (spec + "").Trim();
        }

        /// <summary>
        /// 剂型名称: the drug table's material_mode of the row whose id is the line's materialModeId.
        /// </summary>
        public static void AddKVColumn(object materialModeId, dynamic row)
        {
            var drug = FindDrug("id", materialModeId);
            row.materialMode = drug == null ? null : FieldOf(drug, "material_mode");
        }

        /// <summary>
        /// 历史数据: a saved line holds only its drug code; the drug's other fields are copied in, the line's own stay.
        /// </summary>
        public static void SetYaoPinInfo(object hisCode, dynamic row)
        {
            var drug = FindDrug("ItemCode", hisCode);
            if (drug == null) return;
            var line = (IDictionary<string, object>)row;
            foreach (var field in drug)
            {
                if (!line.Keys.Any(k => string.Equals(k, field.Key, StringComparison.OrdinalIgnoreCase)))
                    line[field.Key] = field.Value;
            }
        }

        /// <summary>
        /// 零售调价: the line's original and new retail prices start from its price.
        /// </summary>
        public static void onMaterialPrice(object material, dynamic row)
        {
            decimal price = NumberUtil.ToDecimal(row.price, 0);
            row.oldRetailPrice = price;
            row.newRetailPrice = price;
        }

        /// <summary>
        /// 中草药 (drug type 3) is requested in its minimum unit only.
        /// </summary>
        public static void ApplyDrugType(object drugType, dynamic row)
        {
            if (drugType + "" != "3") return;
            row.isUnitEditable = false;
            row.isPackUnit = false;
        }

        /// <summary>
        /// 调拨单号
        /// </summary>
        public static void FillDrugWithCompactTicket(object compactTicket, dynamic row)
        {
            row.CompactTicket = (compactTicket + "").Trim();
        }

        /// <summary>
        /// 调拨条目的价格: herbal pieces (drug type 3) keep their 4-decimal prices; other drugs' prices are shown with 2.
        /// </summary>
        public static void SetPrice(object drugType, dynamic row)
        {
            if (drugType + "" == "3") return;
            var line = (IDictionary<string, object>)row;
            foreach (var field in new[] { "excb", "exprice", "price" })
            {
                if (line.TryGetValue(field, out var value) && decimal.TryParse(value + "", out var price))
                    line[field] = string.Format("{0:f2}", price);
            }
        }

        /// <summary>
        /// A flag field read as a switch: true, or the text "1", "true" or "Y" (case and blanks ignored).
        /// </summary>
        public static bool isTrue(object value)
        {
            if (value is bool flag) return flag;
            var text = (value + "").Trim();
            return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(text, "Y", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 统方: a line that is not dispensed unified is not shown as such.
        /// </summary>
        public static void SetRowInfo(object tongFang, dynamic row)
        {
            if (!isTrue(tongFang)) row.Is_TongFang_1 = false;
        }

        /// <summary>
        /// A cached row's text for a map: the first of the fields the row holds with a non-blank value; "" when none.
        /// </summary>
        public static string GetTableString(object row, params string[] fields)
        {
            foreach (var field in fields)
            {
                var value = row is IDictionary<string, object> dict ? FieldOf(dict, field) : (object)row.GetProperty(field);
                if (!string.IsNullOrWhiteSpace(value + "")) return value + "";
            }
            return "";
        }

        /// <summary>
        /// 入库查询的行: its unit fields are shown by the unit's name (see SetUnitNames).
        /// </summary>
        public static void R(object id, dynamic row)
        {
            SetUnitNames((IDictionary<string, object>)row, "Unit", "PackingUnit");
        }

        /// <summary>
        /// 出库查询的行: its physical and basic unit are shown by the unit's name.
        /// </summary>
        public static void QdSet(object storeItemsId, dynamic row)
        {
            SetUnitNames((IDictionary<string, object>)row, "出库物理单位", "出库基本单位");
        }

        /// <summary>
        /// 调拨查询的行: its in and out units are shown by the unit's name.
        /// </summary>
        public static void Project_UnitgetAll(object source, dynamic row)
        {
            SetUnitNames((IDictionary<string, object>)row, "IN_UNIT_ID", "OUT_UNIT_ID");
        }

        /// <summary>
        /// A query row's unit fields hold a unit's id or code; each is replaced by the name of the Project_Unit row it
        /// names. A blank field, a field the row lacks, or a value no unit row has stays as it is.
        /// </summary>
        static void SetUnitNames(IDictionary<string, object> row, params string[] fields)
        {
            var units = (HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit) ?? new List<dynamic>())
                .OfType<IDictionary<string, object>>().ToList();
            foreach (var field in fields)
            {
                if (!row.TryGetValue(field, out var value) || string.IsNullOrWhiteSpace(value + "")) continue;
                var unit = units.FirstOrDefault(u => FieldOf(u, "id") + "" == value + "" || FieldOf(u, "code") + "" == value + "");
                if (unit != null) row[field] = FieldOf(unit, "name");
            }
        }

        static IDictionary<string, object> FindDrug(string field, object value)
        {
            var drugs = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info) ?? new List<dynamic>();
            return drugs.OfType<IDictionary<string, object>>().FirstOrDefault(d => value + "" != "" && FieldOf(d, field) + "" == value + "");
        }

        static object FieldOf(IDictionary<string, object> row, string field)
        {
            return row.FirstOrDefault(f => string.Equals(f.Key, field, StringComparison.OrdinalIgnoreCase)).Value;
        }
    }
}
