/*
 * Prints a settlement list for one patient's medical-insurance case. CostUpload fetches the case
 * cost detail through GetUploadQueryCostDetail, then branches on the context's dictionary-table
 * flag. When the flag is set, the plugin chosen by the patient's plugin number builds the case
 * detail. The code then flattens it into a parameter map plus diagnosis, surgery and cost
 * DataTables, which ReportHelper.Print renders as a report. Otherwise it checks the settlement
 * status and hands the detail to the GzOrgYbPlug plugin's own settlement-list printer. Any
 * exception is caught and shown as an alert, so callers awaiting the task never see it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Service;
using RenneZa.His.Models;
using System.Windows.Controls;
using System.Data;
using System.Threading.Tasks;
using System.Linq;
using System.Collections;
using RenneZa.His.Common.Helper;
using System.Dynamic;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class GzOrgYbCostUpload : IUploadYbCostDetailInterface
    {
        /// <summary>
        /// isPreview only reaches ReportHelper.Print; the plugin branch ignores it.
        /// </summary>
        public async Task CostUpload(dynamic patient, YBContext context, bool isPreview)
        {
            try
            {

                "是".Equals(context["是否字典表"]?.ToString());

                string CostInfo = patient.入院编号;//费用明细号，


                // Fetched once before branching, so both paths work on the same detail object. In
                // the dictionary branch it is passed to BuildCaseCostDetail before CaseInfo,
                // OpspDiseInfo and the other lists are read.
                YBUploadCostDetail caseCost = await GetUploadQueryCostDetail(context, patient);



                // string.Equals(object) is true only when the stored value is the string 是; null
                // or any non-string value takes the plugin branch.
                if ("是".Equals(context["是否字典表"]))
                {
                    // Set before BuildCaseCostDetail so that the build call sees it.
                    caseCost.NeedConvertDict = true;
                    YBService.NewStatic((int)patient.插件编号).BuildCaseCostDetail(caseCost);
                    #region 操作map
                    IDictionary<string, object> CaseMap = caseCost.CaseInfo;
                    // MapPara holds the report's scalar parameters. Assignments run in order, so
                    // each later write replaces an earlier value under the same key.
                    Dictionary<string, object> MapPara = new Dictionary<string, object>();
                    //配置文件表头
                    MapPara["医疗服务机构编码"] = context["医疗机构编码"];
                    // The organization code is written before this loop, so a CaseInfo entry with
                    // the same key replaces it. Keys are lowercased, which is why later lookups
                    // use lowercase names such as tim_doct_code.
                    foreach (var item in CaseMap)
                    {
                        MapPara[item.Key.ToLower()] = item.Value;

                    }
                    // These two entries are written after the copy, so they win over anything
                    // CaseInfo supplied.
                    MapPara["医院也级医保类型代码"] = null;
                    MapPara["医院内部医保类别代码"] = CaseMap["本次就诊医保类别编码"];
                    UploadCostDetailToYBMgrFgmVM.FormatAddress(MapPara, "户籍地址");
                    UploadCostDetailToYBMgrFgmVM.FormatAddress(MapPara, "现住址");

                    #endregion

                    #region 组装诊断/手术数据

                    // One row per OpspDiseInfo entry: the entry itself as the name, empty code and
                    // status, and source fixed at 2.
                    var disTable = new DataTable();
                    disTable.Columns.Add("diagnosed_name");
                    disTable.Columns.Add("icd_code");
                    disTable.Columns.Add("diag_source");
                    disTable.Columns.Add("in_status");
                    caseCost.OpspDiseInfo.ForEach(obj =>
                            {
                                DataRow dr = disTable.NewRow();
                                dr[0] = obj;
                                dr[1] = "";
                                dr[2] = "2";
                                dr[3] = "";
                                disTable.Rows.Add(dr);
                            });

                    var dislistTable = new DataTable();
                    dislistTable.Columns.Add("icd_name");
                    dislistTable.Columns.Add("icd_code");
                    dislistTable.Columns.Add("in_status");

                    var disTable2 = new DataTable();
                    disTable2.Columns.Add("icd_name");
                    disTable2.Columns.Add("icd_code");
                    disTable2.Columns.Add("in_status");
                    int j = 0;
                    int k = 0;
                    // Sorting by Type groups the rows before numbering. 门诊 is a prefix of 门诊暂时性,
                    // so it sorts first.
                    foreach (var item in caseCost.Diagnoses.OrderBy(m => m.Type).ToList())
                    {
                        // Outpatient rows go to disTable2 and are counted by j; every other type
                        // goes to dislistTable and is counted by k.
                        if ("门诊".Equals(item.Type) || "门诊暂时性".Equals(item.Type))
                        {
                            var Name = item.Name;
                            // Only the first outpatient row, if it is 门诊, gets 1., and only the
                            // second, if temporary, gets 2. For example, types 门诊, 门诊暂时性, 门诊暂时性
                            // yield 1.A, 2.B and an unprefixed C.
                            if (j == 0 && "门诊".Equals(item.Type))
                            {
                                Name = "1." + item.Name;
                            }
                            else if (j == 1 && "门诊暂时性".Equals(item.Type))
                            {
                                Name = "2." + item.Name;
                            }
                            DataRow dr = disTable2.NewRow();
                            dr[0] = Name;
                            dr[1] = item.ICDCode;
                            dr[2] = item.InStatus;
                            disTable2.Rows.Add(dr);
                            j++;
                        }
                        else
                        {
                            var Name = item.Name;
                            // Only a leading 入院诊断 row is numbered 1. Every other row here,
                            // including a first row of another type, gets 2., so several rows can
                            // share that prefix.
                            if (k == 0 && "入院诊断".Equals(item.Type))
                            {
                                Name = "1." + item.Name;
                            }
                            else
                            {
                                Name = "2." + item.Name;
                            }
                            DataRow dr = dislistTable.NewRow();
                            dr[0] = Name;
                            dr[1] = item.ICDCode;
                            dr[2] = item.InStatus;
                            dislistTable.Rows.Add(dr);
                            k++;
                        }
                    }
                    var surTable = new DataTable();
                    surTable.Columns.Add("surgery_name");
                    surTable.Columns.Add("surgery_code");
                    surTable.Columns.Add("ss_nature");
                    surTable.Columns.Add("surgery_grade");
                    surTable.Columns.Add("surgery_oper");
                    surTable.Columns.Add("surgery_assis");
                    surTable.Columns.Add("surgery_narc");
                    surTable.Columns.Add("surgery_narc_peop");
                    surTable.Columns.Add("healing");
                    surTable.Columns.Add("surgery_name_tag");
                    surTable.Columns.Add("surgery_code_tag");
                    surTable.Columns.Add("surgery_start");
                    surTable.Columns.Add("surgery_end");
                    var i = 0;
                    caseCost.Surgeries.ForEach(obj =>
                            {
                                DataRow dr = surTable.NewRow();
                                dr["surgery_name"] = obj.Name;
                                dr["surgery_code"] = obj.Code;
                                dr["ss_nature"] = obj.Type;
                                dr["surgery_grade"] = obj.OprtOprnLvCode;
                                dr["surgery_oper"] = obj.DoctorName;
                                dr["surgery_assis"] = obj.Assistant1;
                                dr["surgery_narc"] = obj.AnesthesiaType;
                                dr["surgery_narc_peop"] = obj.AnesthesiaDoctorName;
                                dr["healing"] = obj.IncisType;
                                // The start and end columns hold field names, not times. The first
                                // surgery gets surgery_start and surgery_end, the second surgery_1
                                // and surgery_end_1, and so on. The tag columns stay empty for
                                // real surgeries.
                                dr["surgery_start"] = i == 0 ? "surgery_start" : "surgery_" + i;
                                dr["surgery_end"] = i == 0 ? "surgery_end" : "surgery_end_" + i;
                                i++;
                                surTable.Rows.Add(dr);

                            });
                    i = 0;

                    // With no surgeries, one placeholder row is still added so the table is never
                    // empty. Because i was reset to 0, its tags are always surgery_name and
                    // surgery_code.
                    if (caseCost.Surgeries.Count == 0)
                    {
                        DataRow dr = surTable.NewRow();
                        dr["surgery_name_tag"] = i == 0 ? "surgery_name" : "surgery_name_" + i;
                        dr["surgery_code_tag"] = i == 0 ? "surgery_code" : "surgery_code_" + i;
                        dr["surgery_start"] = "";
                        dr["surgery_end"] = "";
                        surTable.Rows.Add(dr);
                    }




                    var costTable = new DataTable();
                    costTable.Columns.Add("recipeno");
                    costTable.Columns.Add("billdetailno");
                    costTable.Columns.Add("item_amt");
                    costTable.Columns.Add("item_price");
                    costTable.Columns.Add("item_code");
                    costTable.Columns.Add("item_name");

                    costTable.Columns.Add("sen_item_time");


                    var costData = new List<object>();
                    // Each CostMap key yields exactly one row, in CostMap order and ahead of all
                    // other cost rows. That row is the first cost entry whose indexer value for
                    // the key is non-null, or else a zero-amount placeholder whose item code is
                    // the key.
                    foreach (var kv in CostMap)
                    {
                        dynamic Item = caseCost.CostList.Find(row => ((dynamic)row)[kv.Key] != null);
                        if (Item == null)
                        {
                            Item = new ExpandoObject();
                            Item.item_code = kv.Key;
                            Item.uly_type = "";
                            Item.item_use_type = "";
                            Item.item_attr = "";
                            Item.self_attr = "";
                            Item.spec_flag = "";
                            Item.RECIPENO = "";
                            Item.BILLDETAILNO = "";
                            Item.ITEM_AMT = "0";
                            Item.ITEM_PRICE = "0";
                            Item.ITEM_CODE = kv.Key;
                            Item.ITEM_NAME = "";
                            Item.SEN_ITEM_TIME = null;
                        }
                        costData.Add(Item);
                        // Removing the matched row keeps the AddRange below from listing it twice.
                        // A placeholder was never in CostList.
                        caseCost.CostList.Remove(Item);
                    }
                    // Unmatched cost rows follow in their existing order.
                    costData.AddRange(caseCost.CostList);
                    costData.ForEach((dynamic obj) =>
                            {
                                DataRow dr = costTable.NewRow();
                                dr["recipeno"] = obj.RECIPENO;
                                dr["billdetailno"] = obj.BILLDETAILNO;
                                dr["item_amt"] = obj.ITEM_AMT;
                                dr["item_price"] = obj.ITEM_PRICE;
                                dr["item_code"] = obj.ITEM_CODE;
                                dr["item_name"] = obj.ITEM_NAME;

                                dr["sen_item_time"] = obj.SEN_ITEM_TIME;

                                costTable.Rows.Add(dr);
                            });


                    // One row per PayMap entry: the pay way and its amount.
                    var payTable = new DataTable();
                    payTable.Columns.Add("payway");
                    payTable.Columns.Add("payment");
                    foreach (var ite in caseCost.PayMap)
                    {
                        DataRow dr = payTable.NewRow();
                        dr["payway"] = ite.Key;
                        dr["payment"] = ite.Value;
                        payTable.Rows.Add(dr);
                    }
                    DataTable payTable1 = new DataTable
                    {
                        Columns = { "items", "sum", "self" }
                    };
                    // payTable1 holds a single totals row read from CaseMap's tim_total_cost,
                    // tim_max_charge_totlamt and tim_med_exp.
                    DataRow dr1 = payTable1.NewRow();
                    dr1["items"] = CaseMap["tim_total_cost"];
                    dr1["sum"] = CaseMap["tim_max_charge_totlamt"];
                    dr1["self"] = CaseMap["tim_med_exp"];
                    payTable1.Rows.Add(dr1);


                    Console.WriteLine("surTable" + dislistTable.Rows.Count);


                    // Maps each report dataset name to its table; the cost rows are exposed as
                    // Tmp费用数据.
                    var printPara = new Dictionary<string, object>
            {
                {"mzDiagnosis",disTable},
                {"monzdisease",dislistTable},
                {"monzonotherdisease",disTable2},
                {"monzsurgery",surTable},
                {"Tmp费用数据",costTable}
            };


                    // A value of 0 for a doctor or nurse code or name is blanked. Keys absent from
                    // MapPara are skipped, not added.
                    var loopCheckKey = new HashSet<string> { "tim_doct_code", "tim_doct_name", "tim_nurse_code", "tim_nurse_name" };
                    foreach (var key in loopCheckKey)
                    {
                        if (MapPara.ContainsKey(key))
                        {

                            if ("0".Equals(MapPara[key]?.ToString()))
                            {
                                MapPara[key] = "";
                            }
                        }
                    }

                    // object.Equals is true only when the building value equals 新楼. Otherwise,
                    // including when it is null, the paper record number comes from the discharge
                    // department. The physician, bed, nurse and tim_apply fields are then cleared,
                    // overriding CaseInfo.
                    if (!object.Equals(context["用楼"], "新楼"))
                    {
                        MapPara["纸质病历号"] = patient.出院科室;
                        MapPara["医师"] = "";
                        MapPara["住床号"] = "";
                        MapPara["责任护士"] = "";
                        MapPara["tim_apply_amt"] = null;
                        MapPara["tim_apply_date"] = "";
                        MapPara["tim_apply_charge_totlamt"] = "";
                        MapPara["tim_apply_self_amt"] = null;
                        MapPara["tim_apply_med_exp"] = "";
                        MapPara["tim_apply_oper"] = "";
                        MapPara["tim_apply_self_charge"] = "";
                        MapPara["tim_apply_self_med_exp"] = "";
                    }

                    #endregion

                    // MapPara supplies the report's scalar fields and printPara its tables.
                    ReportHelper.Print("示范机构结算清单", MapPara, isPreview, null, null, printPara, 1);

                }
                else
                {
                    // Only settlement states 0, 1 and 2 may print. Any other value, including
                    // null, shows an alert and returns without printing.
                    if (!"0".Equals(patient.结算状态) && !"1".Equals(patient.结算状态) && !"2".Equals(patient.结算状态))
                    {
                        WdWinUtils.Alert("当前结算状态不能打印结算清单", "系统提示");
                        return;
                    }

                    ((GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, context, true).Interface).PrintJieSuanQingDan(caseCost);
                }
            }
            catch (Exception ex)
            {
                // The alert shows the exception message after a fixed prefix; the exception is
                // neither logged nor rethrown here.
                WdWinUtils.Alert("读取医保数据catch：" + ex.Message, "系统提示");
            }
        }
    }
}
