/*
 * Collects sum formulas from document elements and evaluates them. AddItem keeps only elements
 * whose Func equals FormulaFunc.字段求和's value and stores each under its ItemCode. Init computes
 * every total from the document tables. Update passes one edited cell's text to every formula.
 * Both return a new dictionary mapping item codes to their current totals.
 */
using System.Collections.Generic;
using RenneZa.His.Models;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class WDDeItemEquationWork
    {
        public Dictionary<string, WDDeEquationSumItem> SumItems;

        public WDDeItemEquationWork()
        {
            SumItems = new Dictionary<string, WDDeEquationSumItem>();
        }

        public void AddItem(EMRView.DeItem de)
        {
            var func = de.Propertys["Func"];
            var cells = de.Propertys["Cells"];
            var itemCode = de.Propertys["ItemCode"];

            if (FormulaFunc.字段求和.Value.Equals(func))
            {
                var weq = new WDDeEquationSumItem();
                weq.Code = itemCode;
                weq.Func = func;
                weq.Cells = cells;
                weq.Build();
                // A later element with the same ItemCode replaces the earlier formula.
                SumItems[itemCode] = weq;
            }

        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        public Dictionary<string, object> Init(Dictionary<string, EMRView.DeTable> tableMap)
        {
            Dictionary<string, object> res = new Dictionary<string, object>();
            foreach (var kv in SumItems)
            {
                res[kv.Key] = kv.Value.Sum(tableMap);
            }

            return res;
        }


        /// <summary>
        /// 每次单元输入框修改之后，都查找公式执行
        /// </summary>
        /// <param name="table"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="txt"></param>
        public Dictionary<string, object> Update(string table, int row, int col, string txt)
        {
            Dictionary<string, object> res = new Dictionary<string, object>();
            foreach (var kv in SumItems)
            {
                // Each formula is called and returned, even when it does not reference the edited
                // cell. In that case its total is unchanged.
                res[kv.Key] = kv.Value.Sum(table, row, col, txt);
            }

            return res;
        }
    }
}
