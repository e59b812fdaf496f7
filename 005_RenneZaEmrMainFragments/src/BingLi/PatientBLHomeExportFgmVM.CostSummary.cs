/*
 * Sums patient cost records into a running total and into per-category amounts in a detail table,
 * choosing the category from each record's cost type code. Add takes one record per call, and the
 * cost, otherCost, detail and summed state carries over from call to call. Current makes most
 * categories start from zero the first time this summary writes them.
 */
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;


namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        private sealed partial class CostSummary
        {
            /// <summary>
            /// Every record adds to cost, even one whose type is null or matches no case; only a
            /// matched type also reaches a category.
            /// </summary>
            internal void Add(PatientCostRec record)
            {
                decimal amount = record.Cost;
                cost += amount;
                string costType = record.CostType;
                if (costType == null)
                    return;
                switch (costType)
                {
                    case "1":
                        // Keys "key_47806" and "key_47688" skip Current, so they build on the
                        // value the table held before this summary began, and that value must
                        // already be a boxed decimal for the cast to work.
                        detail["key_47806"] = (decimal)detail["key_47806"] + amount;
                        break;
                    case "2":
                        // Each record's amount is added to what its category already holds.
                        detail["key_47832"] = Current("key_47832") + amount;
                        break;
                    case "3":
                        detail["key_47842"] = Current("key_47842") + amount;
                        break;
                    case "A":
                        detail["key_47638"] = Current("key_47638") + amount;
                        break;
                    case "B":
                    case "I":
                    case "K":
                        otherCost += amount;
                        break;
                    case "C":
                        detail["key_47678"] = Current("key_47678") + amount;
                        break;
                    case "D":
                        detail["key_47698"] = Current("key_47698") + amount;
                        break;
                    case "E":
                        detail["key_47718"] = Current("key_47718") + amount;
                        break;
                    case "F":
                        detail["key_47658"] = Current("key_47658") + amount;
                        break;
                    case "G":
                        // Code "G" adds the same amount to two keys.
                        detail["key_47744"] = Current("key_47744") + amount;
                        detail["key_47770"] = Current("key_47770") + amount;
                        break;
                    case "H":
                    case "N":
                        detail["key_47688"] = (decimal)detail["key_47688"] + amount;
                        break;
                    case "J":
                        detail["key_47852"] = Current("key_47852") + amount;
                        break;
                    case "Z":
                        detail["key_47902"] = Current("key_47902") + amount;
                        break;
                    case "code_124392":
                        detail["key_47816"] = Current("key_47816") + amount;
                        // Here key_47806 grows by the same direct path as code "1", so both codes
                        // add to one running value.
                        detail["key_47806"] = (decimal)detail["key_47806"] + amount;
                        break;
                }
            }

            // Keys this summary has written; a key's first record replaces what the row held.
            private readonly HashSet<string> summed = new HashSet<string>();

            private decimal Current(string key)
            {
                // Example: if the table holds 5 under a key and records of 3 and then 4 arrive,
                // the key holds 3 and then 7, because the first call returns 0 and marks the key
                // as written.
                return summed.Add(key) ? 0m : (decimal)detail[key];
            }
        }
    }
}
