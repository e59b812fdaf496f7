/*
 * Turns cost rows into a display list that puts a header row before the first row of each new
 * category, tagging rows with FType and FFlag codes; input rows are changed in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using System.Dynamic;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        private List<object> PivotSourceData(List<KeyValuePair<string, string>> columns, List<dynamic> datas)
        {
            // Columns are read by position, so at least three are needed.
            var categoryKey = columns[0].Key;
            var nameKey = columns[1].Key;
            var costKey = columns[2].Key;

            HashSet<object> typeSet = new HashSet<object>();
            dynamic lastCost = null;
            List<object> result = new List<object>();

            datas.ForEach(cost =>
            {
                // Rows must be string-keyed dictionaries such as ExpandoObject.
                var ne = (IDictionary<string, object>)cost;

                var type = ne[categoryKey];
                // Categories are not regrouped: one that reappears later gets no second header.
                if (!typeSet.Contains(type))
                {
                    dynamic dy = new ExpandoObject();
                    dy.FName = null;
                    dy.FType = type;
                    dy.FValue = "";
                    dy.FFlag = "0";
                    result.Add(dy);

                    cost.FType = "1";
                    cost.FName = ne[nameKey];
                    cost.FValue = ne[nameKey];
                    cost.Cost = ne[costKey];
                    cost.FFlag = "2";
                    result.Add(cost);

                    // Example: categories A, A, B yield header A, row1 flag 2, row2 flag 3, header
                    // B, row3 flag 2, then row2 is reflagged 1.
                    if (lastCost != null)
                    {
                        lastCost.FType = "1";
                        lastCost.FFlag = "1";
                        lastCost = cost;
                    }
                    typeSet.Add(type);
                    return;
                }

                cost.FType = "0";
                cost.FName = ne[nameKey];
                cost.FValue = ne[nameKey];
                cost.Cost = ne[costKey];
                cost.FFlag = "3";
                result.Add(cost);
                lastCost = cost;
            });
            return result;
        }
    }
}
