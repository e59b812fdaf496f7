using System;
using System.Collections.Generic;
using System.Linq;

namespace RenneZa.His.YaoKu.Common
{
    /// <summary>
    /// Bill-line rules of the stock-in and transfer pages that need no window (their view models and pages hold WPF
    /// members): the stock-in duplicate check and the transfer totals.
    /// </summary>
    public static class BillLines
    {
        /// <summary>
        /// 入库重复药品: the first line of each group of lines with the same yaopc_id (the line's drug id), pihao and
        /// yaopc_shcj_id, for groups of more than one line.
        /// </summary>
        public static List<dynamic> RepeatedStockInLines(IEnumerable<dynamic> items)
        {
            return items.GroupBy(a => new { yaopc_id = a.yaopc_id, pihao = a.pihao, yaopc_shcj_id = a.yaopc_shcj_id }).Select(a => new { item = a.First(), count = a.Count() }).Where(a => a.count > 1).Select(a => a.item).ToList();
        }

        /// <summary>
        /// 调拨统计: each line's purchase amount (FPAMOUNT = QTY × FPPRICE) and retail amount (LSAMOUNT = QTY × LSPRICE);
        /// <paramref name="cost"/> is the purchase sum, <paramref name="retail"/> the retail sum.
        /// </summary>
        public static void SumTransfer(IEnumerable<object> items, out decimal cost, out decimal retail)
        {
            decimal amount = 0;
            decimal amount2 = 0;
            if (items != null)
            {
                foreach (dynamic d in items)
                {
                    // QTY must format as a whole number, or long.Parse throws, including on null.
                    // Example: QTY 3 at FPPRICE 2.50 gives FPAMOUNT 7.50.
                    d.FPAMOUNT = long.Parse(String.Format("{0}", d.QTY)) * decimal.Parse(String.Format("{0}", d.FPPRICE));
                    d.LSAMOUNT = long.Parse(String.Format("{0}", d.QTY)) * decimal.Parse(String.Format("{0}", d.LSPRICE));
                    amount += d.FPAMOUNT;
                    amount2 += d.LSAMOUNT;
                }
            }
            cost = amount;
            retail = amount2;
        }

        /// <summary>
        /// The transfer bill's totals under the names the save sends: moveOutCost the purchase sum, moveOutRetail the
        /// retail sum.
        /// </summary>
        public static Dictionary<string, object> TransferTotals(decimal totalCost, decimal totalRetail)
        {
            return new Dictionary<string, object> { { "moveOutCost", totalCost }, { "moveOutRetail", totalRetail } };
        }
    }
}
