/*
 * Holds one row of a drug stock movement report for a single stock entry: descriptive fields for
 * the drug and its batch, a cost price and a retail price, and five groups of decimals for the
 * opening, stock-in, stock-out, sales and closing stages, each with a quantity, a unit cost and a
 * cost amount. Every property keeps its value in the inherited keyed store under a string equal to
 * its own name. It reads through the typed getter that matches its type and writes through
 * SetValue. The class itself computes none of the amounts.
 */
using System;
using RenneZa.Common.Model;

namespace RenneZa.His.YaoKu.Model
{
    /// <summary>
    /// The getter and setter of each property name the same key literal, so editing one literal
    /// without the other makes the property read an entry it never writes. Decimal members go
    /// through GetDecimal, DrugStockId through GetLong and the text fields through GetString.
    /// ExpiryDate and ProduceDate are the only nullable members and go through GetDateTime, so a
    /// row can leave either date unset. Each stage follows one pattern of three members, for
    /// example InQuantity, InCost and InCostAmount, or ClosingQuantity, ClosingCost and
    /// ClosingCostAmount. The amounts are stored values, not products of quantity and cost, so
    /// assigning a quantity leaves its amount unchanged. CostPrice and RetailPrice stand apart from
    /// the stages and have no quantity of their own.
    /// </summary>
    public class YaoPinJinXiaoView : DictionaryModel
    {
        /// <summary>
        /// 库存Id
        /// </summary>
        public Int64 DrugStockId { get { return GetLong("DrugStockId"); } set { SetValue(value, "DrugStockId"); } }

        /// <summary>
        /// 药品编号
        /// </summary>
        public String DrugCode { get { return GetString("DrugCode"); } set { SetValue(value, "DrugCode"); } }

        /// <summary>
        /// 药品名称
        /// </summary>
        public String DrugName { get { return GetString("DrugName"); } set { SetValue(value, "DrugName"); } }

        /// <summary>
        /// 药品规格
        /// </summary>
        public String DrugSpecs { get { return GetString("DrugSpecs"); } set { SetValue(value, "DrugSpecs"); } }

        /// <summary>
        /// 药品单位
        /// </summary>
        public String DrugUnit { get { return GetString("DrugUnit"); } set { SetValue(value, "DrugUnit"); } }

        /// <summary>
        /// 剂型
        /// </summary>
        public String DosageForm { get { return GetString("DosageForm"); } set { SetValue(value, "DosageForm"); } }

        /// <summary>
        /// 进价
        /// </summary>
        public Decimal CostPrice { get { return GetDecimal("CostPrice"); } set { SetValue(value, "CostPrice"); } }

        /// <summary>
        /// 售价
        /// </summary>
        public Decimal RetailPrice { get { return GetDecimal("RetailPrice"); } set { SetValue(value, "RetailPrice"); } }

        /// <summary>
        /// 期初数量
        /// </summary>
        public Decimal InitialQuantity { get { return GetDecimal("InitialQuantity"); } set { SetValue(value, "InitialQuantity"); } }

        /// <summary>
        /// 期初进价
        /// </summary>
        public Decimal InitialCost { get { return GetDecimal("InitialCost"); } set { SetValue(value, "InitialCost"); } }

        /// <summary>
        /// 期初进价金额
        /// </summary>
        public Decimal InitialCostAmount { get { return GetDecimal("InitialCostAmount"); } set { SetValue(value, "InitialCostAmount"); } }

        /// <summary>
        /// 入库数量
        /// </summary>
        public Decimal InQuantity { get { return GetDecimal("InQuantity"); } set { SetValue(value, "InQuantity"); } }

        /// <summary>
        /// 入库进价
        /// </summary>
        public Decimal InCost { get { return GetDecimal("InCost"); } set { SetValue(value, "InCost"); } }

        /// <summary>
        /// 入库进价金额
        /// </summary>
        public Decimal InCostAmount { get { return GetDecimal("InCostAmount"); } set { SetValue(value, "InCostAmount"); } }

        /// <summary>
        /// 出库数量
        /// </summary>
        public Decimal OutQuantity { get { return GetDecimal("OutQuantity"); } set { SetValue(value, "OutQuantity"); } }

        /// <summary>
        /// 出库进价
        /// </summary>
        public Decimal OutCost { get { return GetDecimal("OutCost"); } set { SetValue(value, "OutCost"); } }

        /// <summary>
        /// 出库进价金额
        /// </summary>
        public Decimal OutCostAmount { get { return GetDecimal("OutCostAmount"); } set { SetValue(value, "OutCostAmount"); } }

        /// <summary>
        /// 销售数量
        /// </summary>
        public Decimal SalesQuantity { get { return GetDecimal("SalesQuantity"); } set { SetValue(value, "SalesQuantity"); } }

        /// <summary>
        /// 销售进价
        /// </summary>
        public Decimal SalesCost { get { return GetDecimal("SalesCost"); } set { SetValue(value, "SalesCost"); } }

        /// <summary>
        /// 销售进价金额
        /// </summary>
        public Decimal SalesCostAmount { get { return GetDecimal("SalesCostAmount"); } set { SetValue(value, "SalesCostAmount"); } }

        /// <summary>
        /// 结余数量
        /// </summary>
        public Decimal ClosingQuantity { get { return GetDecimal("ClosingQuantity"); } set { SetValue(value, "ClosingQuantity"); } }

        /// <summary>
        /// 结余进价
        /// </summary>
        public Decimal ClosingCost { get { return GetDecimal("ClosingCost"); } set { SetValue(value, "ClosingCost"); } }

        /// <summary>
        /// 结余进价金额
        /// </summary>
        public Decimal ClosingCostAmount { get { return GetDecimal("ClosingCostAmount"); } set { SetValue(value, "ClosingCostAmount"); } }


        /// <summary>
        /// 生产单位
        /// </summary>
        public String ProduceUnit { get { return GetString("ProduceUnit"); } set { SetValue(value, "ProduceUnit"); } }


        /// <summary>
        /// 供应商
        /// </summary>
        public String Supplier { get { return GetString("Supplier"); } set { SetValue(value, "Supplier"); } }

        /// <summary>
        /// 批准文号
        /// </summary>
        public String ApprovalNumber { get { return GetString("ApprovalNumber"); } set { SetValue(value, "ApprovalNumber"); } }

        /// <summary>
        /// 生产批号
        /// </summary>
        public String ProduceBatchNo { get { return GetString("ProduceBatchNo"); } set { SetValue(value, "ProduceBatchNo"); } }

        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime? ExpiryDate { get { return GetDateTime("ExpiryDate"); } set { SetValue(value, "ExpiryDate"); } }

        /// <summary>
        /// 生产日期
        /// </summary>
        public DateTime? ProduceDate { get { return GetDateTime("ProduceDate"); } set { SetValue(value, "ProduceDate"); } }


    }
}
