/*
 * Builds and prints a discharge settlement report for the current patient. Depending on
 * Patient.Type, it awaits BuildInfo or BuildMzInfo, then copies that dynamic result's top-level
 * fields into a lowercase-keyed dictionary. It splits the diagnoses into two tables, fills surgery
 * and cost tables through CaseReportData's row helpers, and turns the Qt pairs into a key/value
 * table. Everything goes to ReportHelper.PrintAsync with the "出院结算单.txt" template, and any
 * exception in these steps is shown as an error message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Helper;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Command handler for the print action; obj is the command parameter and is only used to
        /// choose the awaiting flag passed to PrintAsync.
        /// </summary>
        private async void PrintCaseReport(object obj)
        {
            // True only when the parameter equals the looked-up string; otherwise the flag passed
            // to PrintAsync is false.
            bool awaitingCompletion = StringTable.StringLookup.Lookup(436834).Equals(obj);
            try
            {
                CaseReportData uploadJobContext = new CaseReportData();
                dynamic result = null;
                // If Patient.Type matches neither branch, result stays null, the loop over pt
                // throws, and the catch below reports the error.
                if ("出院诊断".Equals(Patient.Type))
                {
                    result = await this.BuildInfo();
                }
                else if ("出院医嘱诊断".Equals(Patient.Type))
                {
                    result = await this.BuildMzInfo();
                }

                // The dynamic result is expected to expose its members as a dictionary; its keys
                // feed the flat template fields.
                IDictionary<string, object> pt = result;

                Dictionary<string, object> data = new Dictionary<string, object>();

                var excludes = "is,Yly,surgeries,surgery,costs";
                foreach (var item in pt)
                {
                    // A key is skipped only when the excludes string contains the key followed by
                    // "2.", so matching is by substring rather than by exact name.
                    if (!excludes.Contains(item.Key + "2."))
                    {
                        // Keys are lowercased, so two keys that differ only in case collapse, and
                        // the later one wins.
                        data[item.Key.ToLower()] = item.Value;
                    }
                }
                // Set after the copy loop, so it replaces any signimage value taken from the
                // result.
                data["signimage"] = null;

                DataTable diagnosises1 = new DataTable();
                diagnosises1.Columns.Add("Name");
                diagnosises1.Columns.Add("ICDCode");
                diagnosises1.Columns.Add("InStatus");
                DataTable diagnosises2 = new DataTable();
                diagnosises2.Columns.Add("Name");
                diagnosises2.Columns.Add("ICDCode");
                diagnosises2.Columns.Add("InStatus");

                // Counts rows per block; a bracketed heading is added only to a block's first row
                // (index 0) or second row (index 1) when the type matches.
                int diagBlock1Count = 0, diagBlock2Count = 0;

                foreach (YBDiagnosis obj2 in (List<YBDiagnosis>)result.Diag)
                {
                    // Admission diagnosis types go to diagnosises2, and all other types go to
                    // diagnosises1.
                    if ("入院".Equals(obj2.Type) || "入院医嘱诊断".Equals(obj2.Type))
                    {
                        String name1 = obj2.Name;
                        // Example: for 入院 A, then 入院医嘱诊断 B, then 入院医嘱诊断 C, the names become
                        // "【入院诊断】A", "【入院医嘱诊断】B", and plain "C".
                        if (diagBlock1Count == 0 && "入院".Equals(obj2.Type))
                        {
                            name1 = "【入院诊断】" + obj2.Name;
                        }
                        else if (diagBlock1Count == 1 && "入院医嘱诊断".Equals(obj2.Type))
                        {
                            name1 = "【入院医嘱诊断】" + obj2.Name;
                        }
                        DataRow row1 = diagnosises2.NewRow();
                        row1["Name"] = name1;
                        row1["ICDCode"] = obj2.ICDCode;
                        row1["InStatus"] = obj2.InStatus;
                        diagnosises2.Rows.Add(row1);
                        diagBlock1Count++;
                    }
                    else
                    {
                        String name1 = obj2.Name;
                        // Works the same way for the discharge block. A first row of any other
                        // type gets no heading.
                        if (diagBlock2Count == 0 && "出院诊断".Equals(obj2.Type))
                        {
                            name1 = "【出院诊断】" + obj2.Name;
                        }
                        else if (diagBlock2Count == 1 && "出院医嘱诊断".Equals(obj2.Type))
                        {
                            name1 = "【出院医嘱诊断】" + obj2.Name;
                        }
                        DataRow row1 = diagnosises1.NewRow();
                        row1["Name"] = name1;
                        row1["ICDCode"] = obj2.ICDCode;
                        row1["InStatus"] = obj2.InStatus;
                        diagnosises1.Rows.Add(row1);
                        diagBlock2Count++;
                    }
                }
                // The columns must exist before AddSurgeryRow runs, because the rows are added
                // into this table.
                uploadJobContext.surgeries = new DataTable();
                uploadJobContext.surgeries.Columns.Add("Name");
                uploadJobContext.surgeries.Columns.Add("DiagnosticIndicationICD");
                uploadJobContext.surgeries.Columns.Add("DiagnosticIndicationName");
                uploadJobContext.surgeries.Columns.Add("OperationLevel");
                uploadJobContext.surgeries.Columns.Add("Code");
                uploadJobContext.surgeries.Columns.Add("CompletionCondition");
                uploadJobContext.surgeries.Columns.Add("Name1");
                uploadJobContext.surgeries.Columns.Add("EntryPoint");
                uploadJobContext.surgeries.Columns.Add("StartTime");
                ((List<YBSurgery>)result.Surgery).ForEach(uploadJobContext.AddSurgeryRow);
                // Cost entries are untyped objects. AddCostRow maps each one into the cost table
                // built below.
                List<object> list = (List<object>)result.Cost;
                uploadJobContext.cost = new DataTable();
                uploadJobContext.cost.Columns.Add("CategoryName");
                uploadJobContext.cost.Columns.Add("DetailCount");
                uploadJobContext.cost.Columns.Add("DetailMoney");
                uploadJobContext.cost.Columns.Add("LimitUnitPrice");
                uploadJobContext.cost.Columns.Add("LimitMoney");
                uploadJobContext.cost.Columns.Add("Category");
                uploadJobContext.cost.Columns.Add("OutsideCount");
                list.ForEach(uploadJobContext.AddCostRow);

                DataTable qt = new DataTable();
                qt.Columns.Add("Key");
                qt.Columns.Add("Value");
                // Each Qt pair becomes one Key/Value row, in the dictionary's enumeration order.
                foreach (KeyValuePair<string, string> keyValuePair in ((Dictionary<string, string>)result.Qt))
                {
                    DataRow row1 = qt.NewRow();
                    row1["Key"] = keyValuePair.Key;
                    row1["Value"] = keyValuePair.Value;
                    qt.Rows.Add(row1);
                }

                // These names are the table parameter names handed to the report template
                // alongside the flat data fields.
                Dictionary<string, dynamic> dynamicParams = new Dictionary<string, dynamic>
                {
                    {
                        "diagnosises1",
                        diagnosises1
                    },
                    {
                        "diagnosises2",
                        diagnosises2
                    },
                    {
                        "surgeries",
                        uploadJobContext.surgeries
                    },
                    {
                        "costs",
                        uploadJobContext.cost
                    },
                    {
                        "qt",
                        qt
                    }
                };
                // Prints one copy, using the awaiting flag chosen from the command parameter.
                await ReportHelper.PrintAsync("出院结算单.txt", (IDictionary<string, object>)data, awaitingCompletion, null, null, dynamicParams, 1);
            }
            catch (Exception e)
            {
                // The message asks the user to check fee, diagnosis and surgery data, and it
                // includes the original exception text.
                ShowErrorMsg($"数据错误，请检查病人费用、诊断、手术数据.原始错误：{e.Message}", IconType.Error);
            }
        }
    }
}
