/*
 * Works out "Sum" expressions over table cells in a document. AddItem keeps only items whose Type
 * property is "Sum", keyed by their Code, so a later item with the same code replaces the earlier
 * one. Build turns the Cells text into a list of cell positions, paired by index with a list of
 * stored values that start at zero. Init reads every listed cell from the tables, and Update
 * applies the new text of one edited cell. Both return the current total for every registered
 * code, summed from the stored values, so Update depends on Init or earlier updates for the cells
 * it does not touch.
 */
using EMRView;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 数据元的“表达式”属性实现工作类（合计/行的和）
    /// </summary>
    public class WDDeItemEquationWork
    {
        public Dictionary<string, WDDeEquationSumItem> SumItems = new Dictionary<string, WDDeEquationSumItem>();
        public void AddItem(DeItem de)
        {
            // Each indexer lookup needs the data element to carry a Type, Cells and Code property.
            string type = de.Propertys["Type"];
            string cells = de.Propertys["Cells"];
            string code = de.Propertys["Code"];
            if ("Sum".Equals(type))
            {
                WDDeEquationSumItem wds = new WDDeEquationSumItem();
                wds.Code = code;
                wds.Func = type;
                wds.Cells = cells;
                wds.Build();
                // Build runs before the item is stored, so an item whose Cells text does not parse
                // is never registered.
                SumItems[code] = wds;
            }
        }

        /// <summary>
        /// 初始化计算
        /// </summary>
        /// <param name="tableMap"></param>
        /// <returns></returns>
        public Dictionary<string, object> Init(Dictionary<string, DeTable> tableMap)
        {
            Dictionary<string, object> ret = new Dictionary<string, object>();
            foreach (var item in SumItems)
            {
                ret[item.Key] = item.Value.Sum(tableMap);
            }
            return ret;
        }


        /// <summary>
        /// 更新数据计算
        /// </summary>
        /// <param name="table"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="txt"></param>
        /// <returns></returns>
        public Dictionary<string, object> Update(string table, int row, int col, string txt)
        {
            Dictionary<string, object> ret = new Dictionary<string, object>();
            foreach (var item in SumItems)
            {
                // Every Sum item is recomputed and returned, including items that do not list the
                // edited cell; their totals come back unchanged.
                ret[item.Key] = item.Value.Sum(table, row, col, txt);
            }
            return ret;
        }
    }

    /// <summary>
    /// 数据元的“表达式”项的基本类
    /// </summary>
    public abstract class WDDeEquationItemBase
    {
        public string Code { get; set; }
        public string Func { get; set; }
    }

    /// <summary>
    /// 数据元的“表达式”项的“合计”类
    /// </summary>
    public class WDDeEquationSumItem : WDDeEquationItemBase
    {

        public string Cells { get; set; }
        public List<WDDeEquationSumItemCell> CellList { get; set; } = new List<WDDeEquationSumItemCell>();
        /// <summary>
        /// Parallel to CellList: Numbers[i] holds the stored value of CellList[i], starting at
        /// zero.
        /// </summary>
        public List<decimal> Numbers { get; set; } = new List<decimal>();

        /// <summary>
        /// 表达式属性有多个单元格
        /// </summary>
        public void Build()
        {
            // With no Cells text, both lists stay empty and every Sum returns 0.
            if (string.IsNullOrEmpty(Cells))
            {
                return;
            }
            string[] arrCells = Cells.Split(';');
            foreach (var item in arrCells)
            {
                // In each ';'-separated piece, every "DT_Index" is removed. The text before the
                // first '(' names the table, and the text after it is split on ',' into a row and
                // a column, both parsed as integers.
                string[] arr1 = item.Replace("DT_Index", "").Split('(');
                string table = arr1[0];
                string[] arr2 = arr1[1].Split(',');
                string row = arr2[0];
                string col = arr2[1];

                CellList.Add(new WDDeEquationSumItemCell() { Table = table, Row = int.Parse(row), Col = int.Parse(col) });
                Numbers.Add(0);
            }
        }

        public decimal Sum(Dictionary<string, DeTable> tableMap)
        {
            for (int i = 0; i < CellList.Count; i++)
            {
                WDDeEquationSumItemCell wsc = CellList[i];
                // tableMap must hold every table named in Cells. A cell whose text does not parse
                // keeps its earlier value: with stored values [0, 0] and cell texts "5" and "abc",
                // the values become [5, 0] and the result is 5.
                if (decimal.TryParse(tableMap[wsc.Table][wsc.Row, wsc.Col].CellData.SaveToText(), out decimal num))
                {
                    Numbers[i] = num;
                }
            }

            return this.RebuildData();
        }

        /// <summary>
        /// 接收到了文档单元格更改
        /// </summary>
        /// <param name="table"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        internal decimal Sum(string table, int row, int col, string txt)
        {
            for (int i = 0; i < CellList.Count; i++)
            {
                WDDeEquationSumItemCell wsc = CellList[i];
                // Text that does not parse, such as an emptied cell, counts as 0. A cell listed
                // twice is updated and counted twice.
                if (wsc.Table.Equals(table) && wsc.Row == row && wsc.Col == col)
                {
                    // Example: stored values [5, 2] with the second cell edited to "" become [5,
                    // 0], and the sum returned is 5.
                    Numbers[i] = decimal.TryParse(txt, out decimal num) ? num : 0;
                }
            }

            return this.RebuildData();
        }

        /// <summary>
        /// Adds up all stored values in list order, giving 0 for an empty list.
        /// </summary>
        private decimal RebuildData()
        {
            decimal ret = 0;
            foreach (var item in this.Numbers)
            {
                ret += item;
            }
            return ret;
        }
    }

    public class WDDeEquationSumItemCell
    {
        public string Table { get; set; }
        public int Row { get; set; }
        public int Col { get; set; }
    }

}
