using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Xml.Linq;
using RenneZa.His.YaoKu.Model;
using Xunit;

namespace RenneZa.His.YaoKu.Tests
{
    public class DrugLineTests
    {
        static dynamic Unit(string codeKey, string code, string nameKey, string name)
        {
            IDictionary<string, object> u = new ExpandoObject();
            u[codeKey] = code;
            u[nameKey] = name;
            return u;
        }

        [Fact]
        public void StockCountRowClearsTheOtherSideWhenTheDifferenceChangesSign()
        {
            var row = new PanDianMingXi { 辅助单位 = "盒", 计价单位 = "片", 库存数量 = 25, 换算关系1 = 10, 盈亏数量 = -3 };
            var units = new List<dynamic> { Unit("药品编号", "盒", "名称", "盒"), Unit("药品编号", "片", "名称", "片") };
            row.Update(units);
            row.盈亏数量 = 2;
            row.Update(units);
            Assert.Equal(new[] { 2, 0 }, new[] { row.盘盈数量, row.盘亏数量 });
            row.盈亏数量 = 0;
            row.Update(units);
            Assert.Equal(new[] { 0, 0 }, new[] { row.盘盈数量, row.盘亏数量 });
        }

        [Fact]
        public void PharmacyRequisitionLineScalesPricesOnlyOnceOverRepeatedUpdates()
        {
            var line = new YaoFangShenLing { 辅助单位 = "盒", 计量单位 = "盒", 计价单位 = "片", 换算关系1 = 10, 单价 = 2.5m, 零售单价 = 4m, 数量 = 3 };
            var units = new List<dynamic> { Unit("编号", "盒", "名称", "盒"), Unit("编号", "片", "名称", "片") };
            line.Update(units);
            line.Update(units);
            Assert.Equal(25m, line.单价);
            Assert.Equal(40m, line.零售单价);
            Assert.Equal(75m, line.金额);
        }

        [Fact]
        public void TransferLineScalesPricesOnlyOnceOverRepeatedUpdates()
        {
            var line = new YaoPinDiaoBo { 辅助单位 = "盒", 计量单位 = "盒", 计价单位 = "片", 换算关系1 = 10, 单价 = 2.5m, 零售单价 = 4m, 数量 = 3 };
            var units = new List<dynamic> { Unit("Code", "盒", "Name", "盒"), Unit("Code", "片", "Name", "片") };
            line.Update(units);
            line.Update(units);
            Assert.Equal(25m, line.单价);
            Assert.Equal(40m, line.零售单价);
            Assert.Equal(75m, line.金额);
        }

        [Fact]
        public void TransferLineWritesItsApprovalNumber()
        {
            var line = new YaoPinDiaoBo { 批准文号 = "国药准字H20000001" };
            var element = new XElement("item");
            line.PutElements(element);
            Assert.Equal("国药准字H20000001", element.Element("ApprovalNumber").Value);
        }
    }
}
