/*
 * Holds one line of a document as named fields kept by the base model, and moves it between three
 * forms: dynamic rows, where every numeric and date member arrives as text and is parsed; XML
 * child elements appended to a caller's element; and a unit-conversion text rebuilt from a unit
 * lookup list. FromDynamics builds whole lists, FillYaoPin refreshes an existing instance,
 * PutElements writes it out, and Update rewrites the unit fields in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Model;

namespace RenneZa.His.YaoKu.Model
{
    public class ChengBenTiaoJia : DictionaryModel
    {
        public string 名称 { get => GetString(); set => SetValue(value); }
        public string 单据编号 { get => GetString(); set => SetValue(value); }
        public string 编号 { get => GetString(); set => SetValue(value); }
        public int 数量 { get => GetInt(); set => SetInt(value); }
        public decimal 现总金额 { get => GetDecimal(); set => SetDecimal(value); }
        public decimal 原总金额 { get => GetDecimal(); set => SetDecimal(value); }
        public decimal 调后差额 { get => GetDecimal(); set => SetDecimal(value); }
        
        public string 生产批号 { get => GetString(); set => SetValue(value); }
        public string 备注 { get => GetString(); set => SetValue(value); }
        public decimal 原单价 { get => GetDecimal(); set => SetDecimal(value); }
        public decimal 现单价 { get => GetDecimal(); set => SetDecimal(value); }
        public int 行序 { get => GetInt(); set => SetInt(value); }
        public string 生产厂家 { get => GetString(); set => SetValue(value); }
        public string 库存流水 { get => GetString(); set => SetValue(value); }
        
        public string 计量单位 { get => GetString(); set => SetValue(value); }
        public DateTime 有效期 { get => GetDateTime(); set => SetDateTime(value); }
        public string 规格 { get => GetString(); set => SetValue(value); }
        public string 剂型 { get => GetString(); set => SetValue(value); }
        public string 计价单位 { get => GetString(); set => SetValue(value); }
        public string 换算关系 { get => GetString(); set => SetValue(value); }
        public int 换算关系1 { get => GetInt(); set => SetInt(value); }
        public string 产地 { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Preallocates to the row count and converts rows in order, so the result matches the
        /// input one-to-one; an empty list gives an empty list, and one bad row throws and yields
        /// no list at all.
        /// </summary>
        public static List<ChengBenTiaoJia> FromDynamics(List<dynamic> table)
        {
            var items = new List<ChengBenTiaoJia>(table.Count);
            foreach (var row in table)
            {
                items.Add(FromDynamic(row));
            }

            return items;
        }

        /// <summary>
        /// Each numeric and date member must be text that the current culture can parse; a blank or
        /// malformed value throws instead of defaulting to zero.
        /// </summary>
        private static ChengBenTiaoJia FromDynamic(dynamic row)
        {
            var item = new ChengBenTiaoJia
            {
                单据编号 = row.单据编号,
                行序 = int.Parse(row.行序),
                编号 = row.编号,
                名称 = row.名称,
                数量 = int.Parse(row.数量),
                产地 = row.产地,
                剂型 = row.剂型,
                规格 = row.规格,
                生产厂家 = row.生产厂家,
                生产批号 = row.生产批号,
                备注 = row.备注,
                计量单位 = row.计量单位,
                库存流水 = row.库存流水,
                原单价 = decimal.Parse(row.原单价),
                现单价 = decimal.Parse(row.现单价),
                原总金额 = decimal.Parse(row.原总金额),
                现总金额 = decimal.Parse(row.现总金额),
                调后差额 = decimal.Parse(row.调后差额),
                换算关系 = row.换算关系,
                计价单位 = row.计价单位,
                换算关系1 = int.Parse(row.换算关系1),
                有效期 = DateTime.Parse(row.有效期)
            };

            return item;
        }

        /// <summary>
        /// The row argument is written in place of the stored 行序, so callers numbering a batch pass
        /// their own counter; it defaults to 1.
        /// </summary>
        public void PutElements(System.Xml.Linq.XElement element, int row = 1)
        {
            element.Add(new System.Xml.Linq.XElement(nameof(行序), row));

            element.Add(new System.Xml.Linq.XElement(nameof(名称), 名称));
            element.Add(new System.Xml.Linq.XElement(nameof(编号), 编号));

            element.Add(new System.Xml.Linq.XElement(nameof(生产厂家), 生产厂家));
            element.Add(new System.Xml.Linq.XElement(nameof(产地), 产地));
            element.Add(new System.Xml.Linq.XElement(nameof(规格), 规格));


            element.Add(new System.Xml.Linq.XElement(nameof(数量), 数量));

            element.Add(new System.Xml.Linq.XElement(nameof(原单价), 原单价));
            element.Add(new System.Xml.Linq.XElement(nameof(现单价), 现单价));

            element.Add(new System.Xml.Linq.XElement(nameof(原总金额), 原总金额));
            element.Add(new System.Xml.Linq.XElement(nameof(现总金额), 现总金额));

            element.Add(new System.Xml.Linq.XElement(nameof(调后差额), 调后差额));

            element.Add(new System.Xml.Linq.XElement(nameof(备注), 备注));
            element.Add(new System.Xml.Linq.XElement(nameof(计量单位), 计量单位));
            element.Add(new System.Xml.Linq.XElement(nameof(剂型), 剂型));
            // Only the date part is written, so any time of day held in 有效期 is lost in the XML.
            element.Add(new System.Xml.Linq.XElement(nameof(有效期), 有效期.ToString("yyyy-MM-dd")));

            element.Add(new System.Xml.Linq.XElement(nameof(换算关系), 换算关系));

            element.Add(new System.Xml.Linq.XElement(nameof(换算关系1), 换算关系1));
            element.Add(new System.Xml.Linq.XElement(nameof(计价单位), 计价单位));

            element.Add(new System.Xml.Linq.XElement(nameof(生产批号), 生产批号));
            element.Add(new System.Xml.Linq.XElement(nameof(库存流水), 库存流水));
            // Elements are appended in this fixed order after whatever the element already holds,
            // so calling twice on the same element duplicates every field.
            element.Add(new System.Xml.Linq.XElement(nameof(单据编号), 单据编号));
        }
        
        /// <summary>
        /// Copies the same members FromDynamic reads except 单据编号 and 行序, which keep their current
        /// values, so an existing line can be refreshed without losing its document number or
        /// position.
        /// </summary>
        public void FillYaoPin(dynamic value)
        {
            名称 = value.名称;
            编号 = value.编号;
            产地 = value.产地;
            生产厂家 = value.生产厂家;
            规格 = value.规格;
            数量 = int.Parse(value.数量);
            原单价 = decimal.Parse(value.原单价);
            现单价 = decimal.Parse(value.现单价);
            原总金额 = decimal.Parse(value.原总金额);
            现总金额 = decimal.Parse(value.现总金额);
            调后差额 = decimal.Parse(value.调后差额);
            计量单位 = value.计量单位;
            剂型 = value.剂型;
            有效期 = DateTime.Parse(value.有效期);
            换算关系 = value.换算关系;
            换算关系1 = int.Parse(value.换算关系1);
            计价单位 = value.计价单位;
            生产批号 = value.生产批号;
            库存流水 = value.库存流水;
        }

        /// <summary>
        /// Both lookups must run before 计量单位 is overwritten, because the first one reads it.
        /// Example: 计量单位 matching a unit named A, 计价单位 matching B and 换算关系1 = 10 give "AX10B".
        /// </summary>
        public void Update(List<dynamic> units)
        {
            // A code with no matching unit gives null, which concatenates as empty text, so the
            // same example with no match for A becomes "X10B".
            var 拆零单位 = units.FirstOrDefault(u => string.Equals(u.编号, 计量单位))?.名称;
            var 基本单位 = units.FirstOrDefault(u => string.Equals(u.编号, 计价单位))?.名称;

            换算关系 = 拆零单位 + "X" + 换算关系1 + 基本单位;
            // After this both unit fields hold the same code, so a second Update finds B twice and
            // produces "BX10B".
            计量单位 = 计价单位;
        }
    }
}
