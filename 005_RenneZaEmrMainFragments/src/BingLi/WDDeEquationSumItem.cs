/*
 * Keeps a running sum over numeric table cells listed in a specification string. Build parses
 * Cells into cell references and gives each one a zero slot in Numbers. One Sum overload reads
 * every cell from the document tables. The other updates only the slots matching one edited cell.
 * Both return the total of all slots. Build must run before either Sum, and each Build call
 * appends to the lists.
 */
using System.Collections.Generic;
using EMRView;
using HC.View;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public abstract class WDDeEquationItemBase
    {
        public string Code { get; set; }

        public string Func { get; set; }

    }

    /// <summary>
    /// Numbers[i] holds the stored value of CellList[i], so both lists always have the same
    /// length.
    /// </summary>
    public class WDDeEquationSumItem : WDDeEquationItemBase
    {
        public string Cells { get; set; }

        public List<WDDeEquationSumItemCell> CellList { get; set; }
        /// <summary>
        /// 记录每次数据的值
        /// </summary>
        public List<decimal> Numbers { get; set; }

        public WDDeEquationSumItem()
        {
            CellList = new List<WDDeEquationSumItemCell>();
            Numbers = new List<decimal>();
        }



        /// <summary>
        /// 构建cell集合
        /// </summary>
        public void Build()
        {
            if (string.IsNullOrEmpty(Cells))
                return;

            // Entries are separated by ';'. An entry such as c(T1(2,3 gives table T1, row 2,
            // column 3, and int.Parse throws unless both segments are plain integers.
            var cells = Cells.Split(';');
            foreach (var cell in cells)
            {
                var celloptions = cell.Replace("c(", "").Split('(');
                var ctable = celloptions[0];
                var numbers = celloptions[1].Split(',');
                var crow = numbers[0];
                var ccol = numbers[1];


                CellList.Add(new WDDeEquationSumItemCell() { Table = ctable, Row = int.Parse(crow), Col = int.Parse(ccol) });
                Numbers.Add(decimal.Zero);
            }
        }


        /// <summary>
        /// 初始化求sum值
        /// </summary>
        /// <returns></returns>
        public decimal Sum(Dictionary<string, DeTable> tableMap)
        {
            for (int i = 0; i < CellList.Count; i++)
            {
                var cell = CellList[i];
                // The table name must be a key in tableMap. The DeTable is cast to HCTableItem so
                // its [row, col] indexer can reach the cell data.
                var dedata = (HCCustomData)((HCTableItem)tableMap[cell.Table])[cell.Row, cell.Col].CellData;
                var txt = dedata.SaveToText();

                // Text that does not parse leaves the slot's previous value in place.
                if (decimal.TryParse(txt, out decimal dec))
                    Numbers[i] = dec;
            }

            return RebuildData();
        }
        internal decimal Sum(string table, int row, int col, string txt)
        {
            for (int i = 0; i < CellList.Count; i++)
            {
                var cell = CellList[i];

                // Every slot referring to the edited cell is updated, including duplicates. Text
                // that does not parse resets the slot to zero.
                if (cell.Table.Equals(table) && cell.Row == row && cell.Col == col)
                    Numbers[i] = decimal.TryParse(txt, out decimal dec) ? dec : decimal.Zero;
            }

            return RebuildData();
        }


        /// <summary>
        /// Adds every slot, for example 1.5, 2 and 0 giving 3.5. An empty list gives zero.
        /// </summary>
        private decimal RebuildData()
        {
            decimal result = decimal.Zero;
            foreach (var number in Numbers)
            {
                result += number;
            }

            return result;
        }

    }

    public class WDDeEquationSumItemCell
    {
        public string Table { get; set; }
        public int Row { get; set; }
        public int Col { get; set; }
    }

}
