/*
 * Holds one line item of a drug transfer document (the class name's own reading), exposed through
 * Chinese-named properties that each read and write one English-keyed value through the inherited
 * Get/Set accessors. FromDynamics and FromDynamic build items from dynamic rows whose numeric and
 * date members arrive as strings. FillYaoPin loads drug details onto an existing item and resets
 * its quantity. Update resolves unit names, rebuilds the conversion text, scales the prices once
 * and recomputes both amounts. PutElements then writes the current values as child XML elements,
 * so Update should run after the quantity is set and before PutElements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.Common.Model;
using System.Xml.Linq;
using RenneZa.His.YaoKu.Common;

namespace RenneZa.His.YaoKu.Model
{
    /// <summary>
    /// The English key used by each property is also the member name that FromDynamic reads and the
    /// element name that PutElements writes, so renaming a key breaks both.
    /// </summary>
    public class YaoPinDiaoBo : DictionaryModel
    {
        /// <summary>单据编号</summary>
        public string 单据编号
        {
            get { return this.GetString("DocumentNo"); }
            set { this.SetValue(value, "DocumentNo"); }
        }
        /// <summary>药品编号</summary>
        public string 编号
        {
            get { return this.GetString("Code"); }
            set { this.SetValue(value, "Code"); }
        }
        /// <summary>数量</summary>
        public int 数量
        {
            get { return this.GetInt("Quantity"); }
            set { this.SetInt(value, "Quantity"); }
        }
        /// <summary>金额</summary>
        public decimal 金额
        {
            get { return this.GetDecimal("Money"); }
            set { this.SetDecimal(value, "Money"); }
        }
        /// <summary>生产批次</summary>
        public string 生产批号
        {
            get { return this.GetString("ProductionBatchNumber"); }
            set { this.SetValue(value, "ProductionBatchNumber"); }
        }
        /// <summary>单项备注</summary>
        public string 单项备注
        {
            get { return this.GetString("ItemRemarks"); }
            set { this.SetValue(value, "ItemRemarks"); }
        }
        /// <summary>单价</summary>
        public decimal 单价
        {
            get { return this.GetDecimal("Price"); }
            set { this.SetDecimal(value, "Price"); }
        }
        /// <summary>行序</summary>
        public int 行序
        {
            get { return this.GetInt("SequenceNumber"); }
            set { this.SetInt(value, "SequenceNumber"); }
        }
        ///<summary>药品成本价</summary>
        public decimal 药品成本价
        {
            // Neither FromDynamic nor FillYaoPin sets this value, and PutElements does not write
            // it.
            get { return this.GetDecimal("DrugCostPrice"); }
            set { this.SetDecimal(value, "DrugCostPrice"); }
        }
        ///<summary>生产厂家</summary>
        public string 生产厂家
        {
            get { return this.GetString("ManufacturerName"); }
            set { this.SetValue(value, "ManufacturerName"); }
        }
        /// <summary>零售价</summary>
        public decimal 零售单价
        {
            get { return this.GetDecimal("RetailPrice"); }
            set { this.SetDecimal(value, "RetailPrice"); }
        }
        /// <summary>零售金额</summary>
        public decimal 零售金额
        {
            get { return this.GetDecimal("RetailAmount"); }
            set { this.SetDecimal(value, "RetailAmount"); }
        }
        /// <summary>库存记录</summary>
        public string 库存流水
        {
            get { return this.GetString("InventoryRecord"); }
            set { this.SetValue(value, "InventoryRecord"); }
        }
        /// <summary>计量单位</summary>
        public string 计量单位
        {
            get { return this.GetString("UnitOfMeasurement"); }
            set { this.SetValue(value, "UnitOfMeasurement"); }
        }
        /// <summary>库存余量</summary>
        public int 库存余量
        {
            get { return this.GetInt("HospitalStock"); }
            set { this.SetInt(value, "HospitalStock"); }
        }
        /// <summary>生产单位</summary>
        public string 生产单位
        {
            get { return this.GetString("ProductionUnit"); }
            set { this.SetValue(value, "ProductionUnit"); }
        }
        ///<summary>单位编码</summary>
        public string 单位编码
        {
            get { return this.GetString("UnitCode"); }
            set { this.SetValue(value, "UnitCode"); }
        }
        /// <summary>有效期</summary>
        public DateTime 有效期
        {
            get { return this.GetDateTime("ValidityPeriod"); }
            set { this.SetDateTime(value, "ValidityPeriod"); }
        }
        /// <summary>药物名称</summary>
        public string 名称
        {
            get { return this.GetString("Name"); }
            set { this.SetValue(value, "Name"); }
        }
        /// <summary>药物规格</summary>
        public string 规格
        {
            get { return this.GetString("Specifications"); }
            set { this.SetValue(value, "Specifications"); }
        }
        ///<summary>辅助单位</summary>
        public string 辅助单位
        {
            get { return this.GetString("AuxiliaryUnit"); }
            set { this.SetValue(value, "AuxiliaryUnit"); }
        }
        ///<summary>剂型</summary>
        public string 剂型
        {
            get { return this.GetString("DosageForm"); }
            set { this.SetValue(value, "DosageForm"); }
        }
        ///<summary>批准文号</summary>
        public string 批准文号
        {
            get { return this.GetString("ApprovalNumber"); }
            set { this.SetValue(value, "ApprovalNumber"); }
        }
        /// <summary>最近成本</summary>
        public decimal 最近成本
        {
            // Stored under the DrugBalance key; FromDynamic parses it from that member, and
            // PutElements does not write it.
            get { return this.GetDecimal("DrugBalance"); }
            set { this.SetDecimal(value, "DrugBalance"); }
        }
        ///<summary>计价单位</summary>
        public string 计价单位
        {
            get { return this.GetString("PricingUnit"); }
            set { this.SetValue(value, "PricingUnit"); }
        }
        ///<summary>换算关系</summary>
        public string 换算关系
        {
            get { return this.GetString("ConversionRelation"); }
            set { this.SetValue(value, "ConversionRelation"); }
        }
        ///<summary>换算关系1</summary>
        public int 换算关系1
        {
            get { return this.GetInt("ConversionRelation1"); }
            set { this.SetInt(value, "ConversionRelation1"); }
        }
        /// <summary>
        /// The property name differs from its storage key; FromDynamic fills it from the same-named
        /// row member, but PutElements never writes it.
        /// </summary>
        public string CHOSCODE
        {
            get { return this.GetString("ZhonglianCode"); }
            set { this.SetValue(value, "ZhonglianCode"); }
        }
        ///<summary>产地</summary>
        public string 产地
        {
            get { return this.GetString("Origin"); }
            set { this.SetValue(value, "Origin"); }
        }
        /// <summary>
        /// True once Update has multiplied the prices by 换算关系1. It lives in a plain field rather
        /// than the keyed store, so it is not serialized and starts false on items from
        /// FromDynamic; only FillYaoPin clears it again.
        /// </summary>
        private bool 单价已换算;
        /// <summary>
        /// Preallocates the list and converts rows in input order; a parse failure on any row
        /// throws and no list is returned.
        /// </summary>
        public static List<YaoPinDiaoBo> FromDynamics(List<dynamic> table)
        {
            var result = new List<YaoPinDiaoBo>(table.Count);
            foreach (var row in table)
            {
                result.Add(FromDynamic(row));
            }
            return result;
        }
        static YaoPinDiaoBo FromDynamic(dynamic row)
        {
            YaoPinDiaoBo m = new YaoPinDiaoBo();
            m.单据编号 = row.DocumentNo;
            // int.Parse, decimal.Parse and DateTime.Parse expect string members here; a missing,
            // null or non-numeric value throws, and parsing follows the current culture.
            m.行序 = int.Parse(row.SequenceNumber);
            m.编号 = row.Code;
            m.名称 = row.Name;
            m.数量 = int.Parse(row.Quantity);
            m.金额 = decimal.Parse(row.Money);
            m.单价 = decimal.Parse(row.Price);
            m.产地 = row.Origin;
            m.剂型 = row.DosageForm;
            m.规格 = row.Specifications;
            m.生产单位 = row.ProductionUnit;
            m.生产厂家 = row.ManufacturerName;
            m.生产批号 = row.ProductionBatchNumber;
            m.单项备注 = row.ItemRemarks;
            m.单位编码 = row.UnitCode;
            m.计量单位 = row.UnitOfMeasurement;
            m.库存流水 = row.InventoryRecord;
            m.辅助单位 = row.AuxiliaryUnit;
            m.零售单价 = decimal.Parse(row.RetailPrice);
            m.零售金额 = decimal.Parse(row.RetailAmount);
            m.最近成本 = decimal.Parse(row.DrugBalance);
            m.换算关系 = row.ConversionRelation;
            m.计价单位 = row.PricingUnit;
            m.CHOSCODE = row.ZhonglianCode;
            m.批准文号 = row.ApprovalNumber;
            m.库存余量 = int.Parse(row.HospitalStock);
            m.换算关系1 = int.Parse(row.ConversionRelation1);
            // The date is parsed in the current culture, while PutElements writes it back in a
            // fixed year-month-day form.
            m.有效期 = DateTime.Parse(row.ValidityPeriod);
            return m;
        }
        /// <summary>
        /// Appends to element without clearing it, so a second call on the same element duplicates
        /// every child. The row argument, not 行序, becomes SequenceNumber. DocumentNo,
        /// DrugCostPrice, ProductionUnit, DrugBalance and ZhonglianCode are not written.
        /// </summary>
        public void PutElements(XElement element, int row = 1)
        {
            element.Add(new XElement("SequenceNumber", row));
            element.Add(new XElement("Name", 名称));
            element.Add(new XElement("Code", 编号));
            element.Add(new XElement("ManufacturerName", 生产厂家));
            element.Add(new XElement("Origin", 产地));
            element.Add(new XElement("Specifications", 规格));
            element.Add(new XElement("DosageForm", 剂型));
            element.Add(new XElement("ProductionBatchNumber", 生产批号));
            // The fixed pattern drops the time of day and does not depend on the current culture.
            element.Add(new XElement("ValidityPeriod", 有效期.ToString("yyyy-MM-dd")));
            element.Add(new XElement("Quantity", 数量));
            element.Add(new XElement("UnitOfMeasurement", 计量单位));
            element.Add(new XElement("Price", 单价));
            // Money and RetailAmount are written as stored, so they reflect the latest Update only
            // if Update ran after 数量 changed.
            element.Add(new XElement("Money", 金额));
            element.Add(new XElement("RetailPrice", 零售单价));
            element.Add(new XElement("RetailAmount", 零售金额));
            element.Add(new XElement("ConversionRelation", 换算关系));
            element.Add(new XElement("ConversionRelation1", 换算关系1));
            element.Add(new XElement("HospitalStock", 库存余量));
            element.Add(new XElement("PricingUnit", 计价单位));
            element.Add(new XElement("InventoryRecord", 库存流水));
            element.Add(new XElement("UnitCode", 单位编码));
            element.Add(new XElement("AuxiliaryUnit", 辅助单位));
            element.Add(new XElement("ApprovalNumber", 批准文号));
            element.Add(new XElement("ItemRemarks", 单项备注));
            element.Add(new XElement("ItemRemarks", 单项备注));
        }
        /// <summary>
        /// 明细赋值
        /// </summary>
        /// <param name="value"></param>
        public void FillYaoPin(dynamic value)
        {
            // Overwrites only the drug descriptive and price fields; the document number, row
            // order, remarks, approval number and both amounts keep their previous values until
            // Update recomputes the amounts.
            名称 = value.Name;
            编号 = value.Code;
            生产批号 = value.ProductionBatchNumber;
            有效期 = DateTime.Parse(value.ValidityPeriod);
            产地 = value.Origin;
            生产厂家 = value.ManufacturerName;
            计量单位 = value.UnitOfMeasurement;
            计价单位 = value.PricingUnit;
            库存流水 = value.InventoryRecord;
            辅助单位 = value.AuxiliaryUnit;
            剂型 = value.DosageForm;
            // Prices, stock and the conversion factor are parsed from strings, so null or
            // non-numeric members throw before the remaining assignments run.
            单价 = decimal.Parse(value.Price);
            零售单价 = decimal.Parse(value.RetailPrice);
            库存余量 = int.Parse(value.HospitalStock);
            换算关系1 = int.Parse(value.ConversionRelation1);
            换算关系 = value.ConversionRelation;
            规格 = value.Specifications;
            // Starting at zero means the next Update yields zero amounts until a quantity is set.
            数量 = 0;
            // Clearing the flag lets the next Update scale the freshly loaded prices.
            单价已换算 = false;
        }
        /// <summary>
        /// 按单位字典生成换算关系并计算金额
        /// </summary>
        /// <param name="units"></param>
        public void Update(List<dynamic> units)
        {
            // Looks up the first unit whose Code matches; with no match the lookup yields null,
            // and a null name adds nothing to the text built on the next line.
            var 计量名称 = units.FirstOrDefault(u => string.Equals(u.Code, this.计量单位))?.Name;
            var 计价名称 = units.FirstOrDefault(u => string.Equals(u.Code, this.计价单位))?.Name;
            // The text joins the measuring unit name, the integer factor and the pricing unit name
            // in that order.
            换算关系 = "" + 计量名称 + "" + 换算关系1 + 计价名称;
            // When the auxiliary unit equals the measuring unit, the per-unit prices are scaled by
            // 换算关系1. This also holds when both are null. The scaling is applied once until
            // FillYaoPin loads new prices.
            if (string.Equals(辅助单位, 计量单位) && !单价已换算)
            {
                // With 换算关系1 = 10 and a unit price of 2.5, the product 25 is passed to
                // Commons.YaoFuPingFort and its result becomes the new 单价; the retail price is
                // handled the same way.
                单价 = Commons.YaoFuPingFort(换算关系1 * 单价);
                零售单价 = Commons.YaoFuPingFort(换算关系1 * 零售单价);
                单价已换算 = true;
            }
            // Recomputed on every call, whether or not scaling happened: with 数量 = 3 and 单价 = 25
            // the amount is 75.
            金额 = 数量 * 单价;
            零售金额 = 数量 * 零售单价;
        }
    }
}
