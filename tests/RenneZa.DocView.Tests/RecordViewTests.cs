using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EMRView;
using HC.View;
using RenneZa.DocView.Fragments;
using RenneZa.Emr.View;
using Xunit;

namespace RenneZa.DocView.Tests
{
    public class RecordViewTests
    {
        // A group named name holding text, inserted at the end of the page area.
        private static void AddGroup(WDEmrBaseView view, string name, string text)
        {
            var data = view.ActiveSection.Page;
            var begin = new DeGroup(data) { MarkType = MarkType.cmtBeg };
            begin[DeProp.Name] = name;
            data.InsertItem(begin);
            data.InsertText(text);
            data.InsertItem(new DeGroup(data) { MarkType = MarkType.cmtEnd, Propertys = begin.Propertys });
        }

        [Fact]
        public void GroupTextIsReadAndReplacedByGroupName()
        {
            var view = new WDEmrBaseView();
            AddGroup(view, "主诉", "发热");
            AddGroup(view, "现病史", "咳嗽");

            Assert.Equal("发热", view.GetDeGroupAsTextEx("主诉"));
            view.IsChanged = false;
            view.SetDataDeGroupTextEx("主诉", "头痛\r\n三天");
            Assert.Equal("头痛\r\n三天", view.GetDeGroupAsTextEx("主诉"));
            Assert.Equal("咳嗽", view.GetDeGroupAsTextEx("现病史"));
            Assert.True(view.IsChanged);

            // An unknown group reads as empty and is not created.
            view.SetDataDeGroupTextEx("诊断", "x");
            Assert.Equal("", view.GetDeGroupAsTextEx("诊断"));
        }

        [Fact]
        public void EmptyTemplateIsBase64OfTheInnerBase64Document()
        {
            string outer = WDEmrViewVM.GetEmptyTemplateBase64String();
            string inner = Encoding.UTF8.GetString(Convert.FromBase64String(outer));
            Assert.Equal(WDEmrViewVM.EmptyTemplateContent, inner);

            var view = new WDEmrBaseView();
            view.LoadFromStream(new MemoryStream(Convert.FromBase64String(inner)));
            Assert.Equal("", view.SaveToText());
            Assert.Single(view.Sections);
        }
    }

    public class DeItemEquationTests
    {
        private static DeTable Table(params string[] column0)
        {
            var table = new DeTable(new HCRichData(), column0.Length, 1, 100);
            for (int r = 0; r < column0.Length; r++)
            {
                table[r, 0].CellData.InsertText(column0[r]);
            }
            return table;
        }

        private static DeItem Item(string type, string cells, string code)
        {
            var de = new DeItem();
            de.Propertys["Type"] = type;
            de.Propertys["Cells"] = cells;
            de.Propertys["Code"] = code;
            return de;
        }

        [Fact]
        public void SumItemsAddTheirCellsAndFollowCellUpdates()
        {
            // Cells are "table(row,col" entries separated by ';', the table named after "DT_Index".
            var work = new WDDeItemEquationWork();
            work.AddItem(Item("Sum", "DT_IndexA(0,0;DT_IndexA(1,0;DT_IndexA(2,0", "S"));
            work.AddItem(Item("Avg", "DT_IndexA(0,0", "V"));

            var sums = work.Init(new Dictionary<string, DeTable> { ["A"] = Table("3", "4.5", "abc") });
            Assert.Equal(7.5m, sums["S"]);
            Assert.False(sums.ContainsKey("V"));

            Assert.Equal(8.5m, work.Update("A", 2, 0, "1")["S"]);
            // Text that is not a number counts as 0; other tables change nothing.
            Assert.Equal(5.5m, work.Update("A", 0, 0, "")["S"]);
            Assert.Equal(5.5m, work.Update("B", 0, 0, "100")["S"]);
        }
    }
}
