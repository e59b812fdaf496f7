/*
 * Maps stock-take detail rows into a dictionary-backed model and fills in the derived quantity,
 * unit-text and amount fields. FromDynamics builds one PanDianMingXi per dynamic row through
 * FromDynamic. Update then works from the loaded 库存数量, 盈亏数量, 换算关系1, prices and a unit list.
 * ChangedAction lets a listener hear about edits to a row, and new rows start without one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Model;

namespace RenneZa.His.YaoKu.Model
{
    public class PanDianMingXi : DictionaryModel
    {
        public Action<PanDianMingXi> ChangedAction { get; set; }

        /// <summary>
        /// With a listener attached, the old value is read before the write so a real change can be
        /// told from a repeat. The listener fires only for writes to the G.是否盘盈 key (the key 实存数量
        /// uses) or to G.备注, and only after the new value is stored.
        /// </summary>
        protected override void SetValue(object value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "", [System.Runtime.CompilerServices.CallerMemberName] string callerName = "")
        {
            if (ChangedAction != null)
            {
                var _old = base.GetValue(propertyName);

                base.SetValue(value, propertyName, callerName);

                if ((propertyName == G.是否盘盈 || propertyName == G.备注) && !Equals(value, _old)) ChangedAction?.Invoke(this);
            }
            else
            {
                base.SetValue(value, propertyName, callerName);
            }
        }

        public string 药品编号 { get { return GetString(G.药品编号); } set { SetValue(value, G.药品编号); } }
        public string 药品名称 { get { return GetString(G.药品名称); } set { SetValue(value, G.药品名称); } }
        public string 药品规格 { get { return GetString(G.药品规格); } set { SetValue(value, G.药品规格); } }
        public string 药品供应商 { get { return GetString(G.药品供应商); } set { SetValue(value, G.药品供应商); } }
        public string 产地 { get { return GetString("产地"); } set { SetValue(value, "产地"); } }
        public string 生产批号 { get { return GetString(G.生产批号); } set { SetValue(value, G.生产批号); } }
        public string 换算关系 { get { return GetString("换算关系"); } set { SetValue(value, "换算关系"); } }
        public string 备注 { get { return GetString(G.备注); } set { SetValue(value, G.备注); } }
        public string 辅助单位 { get { return GetString(G.辅助单位); } set { SetValue(value, G.辅助单位); } }
        public string 计价单位 { get { return GetString(G.计价单位); } set { SetValue(value, G.计价单位); } }
        public string 库存流水 { get { return GetString("库存流水"); } set { SetValue(value, "库存流水"); } }
        public string 类别 { get { return GetString(G.类别); } set { SetValue(value, G.类别); } }
        public string 辅助库存数量 { get { return GetString("辅助库存数量"); } set { SetValue(value, "辅助库存数量"); } }
        public string 辅助实存数量 { get { return GetString(G.辅助实存数量); } set { SetValue(value, G.辅助实存数量); } }
        public decimal 零售单价 { get { return GetDecimal(G.零售单价); } set { SetValue(value, G.零售单价); } }
        public decimal 成本合计 { get { return GetDecimal("成本"+G.合计); } set { SetValue(value,"成本" + G.合计); } }
        public decimal 零售合计 { get { return GetDecimal("零售"+G.合计); } set { SetValue(value,"零售" + G.合计); } }
        public decimal 库存成本 { get { return GetDecimal(G.库存成本); } set { SetValue(value, G.库存成本); } }
        public decimal 盈亏成本金额 { get { return GetDecimal(G.盈亏成本金额); } set { SetValue(value, G.盈亏成本金额); } }
        public decimal 盈亏零售金额 { get { return GetDecimal(G.盈亏零售金额); } set { SetValue(value, G.盈亏零售金额); } }
        public int 库存数量 { get { return GetInt("库存" + G.数量); } set { SetValue(value, "库存" + G.数量); } }
        public int 实存数量 { get { return GetInt(G.是否盘盈); } set { SetValue(value, G.是否盘盈); } }
        public int 盘盈数量 { get { return GetInt(G.盘盈数量); } set { SetValue(value, G.盘盈数量); } }
        public int 盘亏数量 { get { return GetInt(G.盘亏数量); } set { SetValue(value, G.盘亏数量); } }
        public int 盈亏数量 { get { return GetInt(G.盈亏数量); } set { SetValue(value, G.盈亏数量); } }
        public int 盘点序号 { get { return GetInt(G.盘点序号); } set { SetValue(value, G.盘点序号); } }
        public int 换算关系1 { get { return GetInt("换算关系1"); } set { SetValue(value, "换算关系1"); } }
        public DateTime? 有效期至 { get { return GetDateTime("有效期至"); } set { SetValue(value, "有效期至"); } }

        /// <summary>
        /// The result keeps the input order and holds one model per row.
        /// </summary>
        public static List<PanDianMingXi> FromDynamics(List<dynamic> table)
        {
            var items = new List<PanDianMingXi>(table.Count);
            foreach (var item in table)
            {
                items.Add(FromDynamic(item));
            }

            return items;
        }

        /// <summary>
        /// Any ChangedAction is still null here, so filling the fields fires no callback. The Parse
        /// calls throw on empty or malformed text. Only 盈亏数量 and 盘点序号 read an empty string as 0.
        /// </summary>
        static PanDianMingXi FromDynamic(dynamic row)
        {
            PanDianMingXi info = new PanDianMingXi();
            info.药品编号 = row.药品编号;
            info.药品名称 = row.药品名称;
            info.药品规格 = row.药品规格;
            info.药品供应商 = row.药品供应商;
            info.产地 = row.产地;
            info.生产批号 = row.生产批号;
            info.换算关系 = row.换算关系;
            info.备注 = row.备注;
            info.辅助单位 = row.辅助单位;
            info.计价单位 = row.计价单位;
            info.库存流水 = row.库存流水;
            info.类别 = row.类别;
            info.有效期至 = (DateTime?)DateTime.Parse(row.有效期至);
            info.零售单价 = (decimal)decimal.Parse(row.零售单价);
            info.库存成本 = (decimal)decimal.Parse(row.库存成本);
            info.库存数量 = (int)int.Parse(row.库存数量);
            info.盈亏数量 = row.盈亏数量 == "" ? 0 : (int)int.Parse(row.盈亏数量);
            info.盘点序号 = row.盘点序号 == "" ? 0 : (int)int.Parse(row.盘点序号);
            info.换算关系1 = (int)int.Parse(row.换算关系1);
            return info;
        }

        /// <summary>
        /// small and large are null when no unit entry matches, and they then add nothing to the
        /// strings. For example, with 换算关系1 10 and units S and L, 换算关系 becomes "1S=10L".
        /// </summary>
        public void Update(List<dynamic> units)
        {
            var small = units.FirstOrDefault(m => string.Equals(m.药品编号, 辅助单位))?.药品编号;
            var large = units.FirstOrDefault(m => string.Equals(m.药品编号, 计价单位))?.药品编号;
            换算关系 = "1" + small + "=" + 换算关系1 + large;

            // Only the side matching the sign holds a value, and 盘亏数量 keeps its negative sign. The
            // other side is 0, and at zero both are 0.
            盘盈数量 = 盈亏数量 > 0 ? 盈亏数量 : 0;
            盘亏数量 = 盈亏数量 < 0 ? 盈亏数量 : 0;

            // 实存数量 is written here, so an attached ChangedAction fires whenever this result
            // differs from the stored value.
            实存数量 = 库存数量 + 盈亏数量;

            盈亏成本金额 = 盈亏数量 * 库存成本;
            盈亏零售金额 = 盈亏数量 * 零售单价;

            // A ratio of 1 shows the plain count followed by the small unit.
            if (换算关系1 == 1)
            {
                辅助库存数量 = (库存数量 + small);
                辅助实存数量 = (实存数量 + small);
            }
            else if (库存数量 != 0 && 换算关系1 != 0)
            {
                // Worked example: 库存数量 25, 盈亏数量 -3, ratio 10 gives 实存数量 22, 辅助库存数量 "2S5L" and
                // 辅助实存数量 "2S2L". For negative counts Math.Floor and % round in different ways, so
                // -7 gives "-1S-7L".
                辅助库存数量 = Math.Floor((double)库存数量 / 换算关系1) + small + (库存数量 % 换算关系1) + large;
                辅助实存数量 = Math.Floor((double)实存数量 / 换算关系1) + small + (实存数量 % 换算关系1) + large;
            }
            else
            {
                // This branch covers a zero ratio, which avoids dividing by zero. It also covers a
                // zero 库存数量, which blanks both fields even when 实存数量 is not zero.
                辅助库存数量 = ""; 辅助实存数量 = "";
            }

            // Both totals multiply by the counted 实存数量, not by 库存数量.
            成本合计 = 库存成本 * 实存数量;
            零售合计 = 零售单价 * 实存数量;
        }
    }
}
