using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.His.YaoKu.Common;
using RenneZa.His.YaoKu.Fragments;
using RenneZa.His.YaoKu.Model;
using Xunit;

namespace RenneZa.His.YaoKu.Tests
{
    public class StockCountTests
    {
        static dynamic Row(string yingKui)
        {
            dynamic r = new ExpandoObject();
            r.药品编号 = "Y001"; r.药品名称 = "A"; r.药品规格 = "10片"; r.药品供应商 = "S"; r.产地 = "P";
            r.生产批号 = "B1"; r.换算关系 = ""; r.备注 = ""; r.辅助单位 = "盒"; r.计价单位 = "片";
            r.库存流水 = "1"; r.类别 = "西药"; r.有效期至 = "2030-01-01"; r.零售单价 = "4";
            r.库存成本 = "2.5"; r.库存数量 = "25"; r.盈亏数量 = yingKui; r.盘点序号 = ""; r.换算关系1 = "10";
            return r;
        }

        static List<dynamic> Units()
        {
            dynamic box = new ExpandoObject(); box.药品编号 = "盒";
            dynamic pill = new ExpandoObject(); pill.药品编号 = "片";
            return new List<dynamic> { box, pill };
        }

        [Fact]
        public void CountRowCarriesLossAndGainIntoCountedStockAndTotals()
        {
            var rows = PanDianMingXi.FromDynamics(new List<dynamic> { Row("-3"), Row("2"), Row("") });
            rows.ForEach(r => r.Update(Units()));

            var loss = rows[0];
            Assert.Equal(new[] { -3, 0, 22 }, new[] { loss.盘亏数量, loss.盘盈数量, loss.实存数量 });
            Assert.Equal(-7.5m, loss.盈亏成本金额);
            Assert.Equal(-12m, loss.盈亏零售金额);
            Assert.Equal(55m, loss.成本合计);
            Assert.Equal("1盒=10片", loss.换算关系);
            Assert.Equal("2盒5片", loss.辅助库存数量);
            Assert.Equal("2盒2片", loss.辅助实存数量);

            Assert.Equal(new[] { 2, 0, 27 }, new[] { rows[1].盘盈数量, rows[1].盘亏数量, rows[1].实存数量 });
            Assert.Equal(25, rows[2].实存数量);
            Assert.Equal(0, rows[2].盘点序号);
        }

        [Fact]
        public void ChangedActionFiresOnlyWhenCountedQuantityOrRemarkChanges()
        {
            var row = new PanDianMingXi { 实存数量 = 5 };
            var fired = 0;
            row.ChangedAction = _ => fired++;
            row.实存数量 = 5;
            row.药品名称 = "B";
            row.实存数量 = 6;
            row.备注 = "破损";
            Assert.Equal(2, fired);
        }

        [Fact]
        public void DynamicsToXmlNumbersItemsAndSkipsNulls()
        {
            dynamic a = new ExpandoObject(); a.code = "X1\0"; a.qty = 3; a.memo = null;
            var xml = Commons.DynamicsToXml(new List<dynamic> { a, new ExpandoObject() });
            var items = xml.Elements("item").ToList();
            Assert.Equal(new[] { "1", "2" }, items.Select(i => i.Element("id").Value));
            Assert.Equal("X1", items[0].Element("code").Value);
            Assert.Equal("3", items[0].Element("qty").Value);
            Assert.Null(items[0].Element("memo"));
        }

        [Fact]
        public void CountedStockEntryRejectsNegativePacksAndPillsOnlyWithSubUnit()
        {
            var entry = new PanDianLuRuShiCunViewModel { IsUseSubUnit = false, NumBox = 2, NumPill = -1 };
            Assert.True(entry.Validate());
            entry.IsUseSubUnit = true;
            Assert.False(entry.Validate());
            entry.NumPill = 3;
            entry.NumBox = -1;
            Assert.False(entry.Validate());
        }
    }
}
