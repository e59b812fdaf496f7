using System.Collections.Generic;
using System.Dynamic;
using RenneZa.His.YaoKu.Common;
using Xunit;

namespace RenneZa.His.YaoKu.Tests
{
    /// <summary>
    /// The bill pages' line rules that need no window (BillLines): stock-in's duplicate check (YaoPinRuKuViewModel.Validate)
    /// and the transfer's totals (YaoPinDiaoBoFragment statistics and save).
    /// </summary>
    public class BillLineTests
    {
        static dynamic StockInLine(object drugId, string name)
        {
            dynamic line = new ExpandoObject();
            line.yaopc_id = drugId; line.yaopm = name; line.pihao = "B1"; line.yaopc_shcj_id = "M1";
            return line;
        }

        [Fact]
        public void StockInRefusesOnlyTheSameDrugTwiceInOneBatch()
        {
            var lines = new List<dynamic> { StockInLine(1L, "A"), StockInLine(2L, "B") };
            Assert.Empty(BillLines.RepeatedStockInLines(lines));

            lines.Add(StockInLine(1L, "A"));
            Assert.Equal("A", Assert.Single(BillLines.RepeatedStockInLines(lines)).yaopm);
        }

        [Fact]
        public void TransferSendsThePurchaseSumAsCostAndTheRetailSumAsRetail()
        {
            dynamic a = new ExpandoObject(); a.QTY = "3"; a.FPPRICE = "2.50"; a.LSPRICE = "4";
            dynamic b = new ExpandoObject(); b.QTY = 2; b.FPPRICE = 1m; b.LSPRICE = "1.5";
            BillLines.SumTransfer(new List<object> { a, b }, out var cost, out var retail);

            Assert.Equal(7.50m, (decimal)a.FPAMOUNT);
            var totals = BillLines.TransferTotals(cost, retail);
            Assert.Equal(9.50m, totals["moveOutCost"]);
            Assert.Equal(15m, totals["moveOutRetail"]);
        }
    }
}
