/*
 * Holds one stock line item as named values in a DictionaryModel store, with each property reading
 * and writing the key equal to its own name. FromDynamics builds items from dynamic rows whose
 * numeric and date members arrive as strings and are parsed. FillYaoPin reloads the descriptive
 * fields and prices of an existing item. Update then looks up unit names, rebuilds 换算关系, converts
 * prices once and recomputes both totals. PutElements writes the item as child elements of a
 * caller-supplied XElement. Call FillYaoPin before Update, because FillYaoPin clears the flag that
 * lets Update convert the new prices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using RenneZa.Common.Model;
using RenneZa.His.YaoKu.Common;

namespace RenneZa.His.YaoKu.Model
{
    /// <summary>
    /// Property names, dictionary keys, dynamic member names and XML element names are the same
    /// strings, so a change to one spelling must be made in all four places.
    /// </summary>
    public class YaoFangShenLing : DictionaryModel
    {
        public string 单据编号 { get=>GetString("单据编号"); set=>SetValue(value, "单据编号"); }
        public string 编号 { get=>GetString("编号"); set=>SetValue(value, "编号"); }
        public int 数量 { get=>GetInt("数量"); set=>SetInt(value, "数量"); }
        public decimal 金额 {get=>GetDecimal("金额"); set=>SetDecimal(value, "金额"); }
        public string 生产批号 { get=>GetString("生产批号"); set=>SetValue(value, "生产批号"); }
        public string 单项备注 {get=>GetString("单项备注"); set=>SetValue(value,"单项备注"); }
        public decimal 单价 { get=>GetDecimal("单价"); set=>SetDecimal(value, "单价"); }
        public int 行序 {get=>GetInt("行序"); set=>SetInt(value, "行序");}
        public decimal 药品成本价 { get => GetDecimal("药品成本价"); set => SetDecimal(value, "药品成本价"); }
        public string 生产厂家 { get => GetString("生产厂家"); set => SetValue(value, "生产厂家"); }
   public decimal 零售单价 { get => GetDecimal("零售单价"); set => SetDecimal(value, "零售单价"); }
     public decimal 零售金额 { get=>GetDecimal("零售金额");set=>SetDecimal(value,"零售金额");}
        public string 库存流水 { get=>GetString("库存流水"); set=>SetValue(value,"库存流水");}
        public string 计量单位 { get => GetString("计量单位"); set => SetValue(value, "计量单位"); }
        public int 库存余量 { get => GetInt("库存余量"); set => SetInt(value, "库存余量"); }
        public string 生产单位 { get=>GetString("生产单位"); set=>SetValue(value,"生产单位"); }
        public string 单位编码 { get=>GetString("单位编码"); set=>SetValue(value,"单位编码"); }
        public DateTime 有效期 { get => GetDateTime("有效期"); set => SetDateTime(value, "有效期"); }
        public string 名称 { get => GetString("名称"); set => SetValue(value, "名称"); }
        public string 规格 { get => GetString("规格"); set => SetValue(value, "规格"); }
        public string 辅助单位 { get=>GetString("辅助单位"); set=>SetValue(value,"辅助单位"); }
        public string 剂型 { get => GetString("剂型"); set => SetValue(value, "剂型"); }
        public string 批准文号 { get=>GetString("批准文号");set=>SetValue(value,"批准文号");}
        public decimal 最近成本 { get=>GetDecimal("最近成本");set=>SetDecimal(value,"最近成本");}
        public string 计价单位 {get=>GetString("计价单位");set=>SetValue(value,"计价单位");}
        public string 换算关系 {get=>GetString("换算关系");set=>SetValue(value,"换算关系");}
        public int 换算关系1 { get => GetInt("换算关系1"); set => SetInt(value, "换算关系1"); }
        public string CHOSCODE { get=>GetString("CHOSCODE");set=>SetValue(value,"CHOSCODE");}
        public string 产地 { get=>GetString("产地");set=>SetValue(value,"产地");}
        /// <summary>
        /// Set by Update after the unit prices are converted and cleared only by FillYaoPin, so
        /// repeated Update calls do not multiply the prices again. For example, 换算关系1 = 10 and 单价 =
        /// 2.5 give 25 before YaoFuPingFort is applied, and a second Update leaves that value.
        /// </summary>
        private bool 单价已换算;

        /// <summary>
        /// The result keeps the input order. A row that fails to parse throws out of the loop, so
        /// no partial list is returned.
        /// </summary>
        public static List<YaoFangShenLing> FromDynamics(List<dynamic> table)
        {
            var result = new List<YaoFangShenLing>(table.Count);
            foreach(var row in table) result.Add(FromDynamic(row));
            return result;
        }
        /// <summary>
        /// Numeric and date members are expected as strings. A missing or malformed value makes the
        /// Parse call throw. DateTime.Parse follows the current culture. 药品成本价 is not assigned
        /// here.
        /// </summary>
        private static YaoFangShenLing FromDynamic(dynamic row)
        {
            var item = new YaoFangShenLing();
            item.单据编号 = row.单据编号;
            item.行序 = int.Parse(row.行序);
            item.编号 = row.编号;
            item.名称 = row.名称;
            item.数量 = int.Parse(row.数量);
            item.金额 = decimal.Parse(row.金额);
            item.单价 = decimal.Parse(row.单价);
            item.零售单价 = decimal.Parse(row.零售单价);
            item.零售金额 = decimal.Parse(row.零售金额);
            item.换算关系1 = int.Parse(row.换算关系1);
            item.规格 = row.规格;
            item.剂型 = row.剂型;
            item.产地 = row.产地;
            item.生产厂家 = row.生产厂家;
            item.计量单位 = row.计量单位;
            item.生产单位 = row.生产单位;
            item.生产批号 = row.生产批号;

            item.有效期 = DateTime.Parse(row.有效期);
            item.单项备注 = row.单项备注;
            item.单位编码 = row.单位编码;
            item.库存余量 = int.Parse(row.库存余量);
            item.辅助单位 = row.辅助单位;
            item.计价单位 = row.计价单位;
            item.换算关系 = row.换算关系;

            item.批准文号 = row.批准文号;
            item.库存流水 = row.库存流水;
            item.最近成本 = decimal.Parse(row.最近成本);
            item.CHOSCODE = row.CHOSCODE;

            return item;
        }
        /// <summary>
        /// The row argument, not the 行序 property, becomes the 行序 element, so the caller sets the
        /// numbering and gets 1 by default. Elements are appended after any children the element
        /// already has.
        /// </summary>
        public void PutElements(XElement element,int row = 1)
        {
            element.Add(new XElement("行序",row));
            element.Add(new XElement("名称",名称));
            element.Add(new XElement("编号",编号));
            
            element.Add(new XElement("生产厂家",生产厂家));
            element.Add(new XElement("产地",产地));
            element.Add(new XElement("规格",规格));
            element.Add(new XElement("剂型",剂型));

            element.Add(new XElement("生产批号",生产批号));
            // Only the date part is written, so any time of day on 有效期 is lost.
            element.Add(new XElement("有效期",有效期.ToString("yyyy-MM-dd")));
            element.Add(new XElement("数量",数量));
            element.Add(new XElement("计量单位",计量单位));
            // XElement formats the decimal content without the current culture, so the decimal
            // point is always a period.
            element.Add(new XElement("单价",单价));
            element.Add(new XElement("金额",金额));
            element.Add(new XElement("零售单价",零售单价));
            element.Add(new XElement("零售金额",零售金额));
            element.Add(new XElement("换算关系",换算关系));
            element.Add(new XElement("换算关系1",换算关系1));
            element.Add(new XElement("库存余量",库存余量));
            element.Add(new XElement("计价单位",计价单位));
        
            element.Add(new XElement("库存流水",库存流水));
            element.Add(new XElement("单位编码",单位编码));
            element.Add(new XElement("辅助单位",辅助单位));
            element.Add(new XElement("批准文号",null));
            element.Add(new XElement("单项备注",单项备注));
            element.Add(new XElement("单项备注",单项备注));
        }
        
        /// <summary>
        /// 单据编号, 行序, 金额 and 零售金额 are not changed here. Those totals stay stale until Update runs.
        /// </summary>
        public void FillYaoPin(dynamic value)
        {
            名称 = value.名称;
            编号 = value.编号;
            生产批号 = value.生产批号;
            有效期 = DateTime.Parse(value.有效期);
            产地 = value.产地;
            生产厂家 = value.生产厂家;
            计量单位 = value.计量单位;
            计价单位 = value.计价单位;
            库存流水 = value.库存流水;
            辅助单位 = value.辅助单位;
            剂型 = value.剂型;
            单价 = decimal.Parse(value.单价);
            零售单价 = decimal.Parse(value.零售单价);
            库存余量 = int.Parse(value.库存余量);
            换算关系1 = int.Parse(value.换算关系1);
            换算关系 = value.换算关系;
            规格 = value.规格;

            // Setting the quantity to zero means the next Update yields totals of 0 until the
            // caller sets 数量.
            数量 = 0;
            单价已换算 = false;
        }

        public void Update(List<dynamic> units)
        {
            // An unmatched code gives null through ?. and concatenates as an empty string. For
            // example, unit names A and B with 换算关系1 = 10 give ":A:10B", and with no matches the
            // result is "::10".
            var mainUnit = units.FirstOrDefault(u=>string.Equals(u.编号, 计量单位))?.名称;
            var auxUnit = units.FirstOrDefault(u=>string.Equals(u.编号, 计价单位))?.名称;
            换算关系 = ":" + mainUnit + ":" + 换算关系1 + auxUnit;

            // When the auxiliary unit equals the measuring unit, both unit prices are multiplied
            // by 换算关系1 and passed through Commons.YaoFuPingFort. This happens once until
            // FillYaoPin loads new prices.
            if(辅助单位 == 计量单位 && !单价已换算)
            {
                单价 = Commons.YaoFuPingFort((换算关系1 * 单价));
                零售单价 = Commons.YaoFuPingFort((换算关系1 * 零售单价));
                单价已换算 = true;
            }

            // Both totals are recomputed on every call from the current quantity and the possibly
            // converted prices. For example, 数量 = 3 and 单价 = 25 give 金额 = 75.
            金额 = 数量*单价;
            零售金额 = 数量*零售单价;
        }

    }
}
