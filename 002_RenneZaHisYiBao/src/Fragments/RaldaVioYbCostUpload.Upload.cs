/*
 * Builds and prints a medical-insurance cost voucher for one patient. It awaits the upload cost
 * detail, hands it to the insurance service, and flattens its case info into a field dictionary.
 * It then turns the diagnoses, outpatient diseases, surgeries and cost items into DataTables and
 * passes the fields and the named tables to ReportHelper.Print. Context values compared with "0"
 * decide which fields are blanked. Any exception on the way ends in an alert instead of a
 * printout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class RaldaVioYbCostUpload: IUploadYbCostDetailInterface
    {
        /// <summary>
        /// Because the method is async void, callers cannot await it or catch its exceptions, so
        /// every failure, including one from the awaited detail fetch, is handled by the catch at
        /// the bottom.
        /// </summary>
        public async void Upload(dynamic patient, Control ctl, YBContext context, bool isPreview = false)
        {
            try
            {
                bool flag = "0".Equals(context["florBf1TRYaauJAE2"]?.ToString());
                string cardNo = patient.CardNo;
                YBUploadCostDetail ybcost = await GetUploadCostDetail(context, patient);
                ybcost.NeedConvertDict = true;
                // NeedConvertDict is set and ybcost is passed to BuildCaseCostDetail before any of
                // its collections or CaseInfo are read below.
                YBService.NewStatic((int)patient.Id).BuildCaseCostDetail(ybcost);
                IDictionary<string, object> caseInfo = ybcost.CaseInfo;
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["HospitalName"] = context["FlorLpmTKF37IgxXJ4"];
                // Keys are lower-cased when copied, which leaves Chinese keys unchanged, and
                // HospitalName is set first under a mixed-case key that no lower-cased key can
                // overwrite.
                foreach (KeyValuePair<string, object> obj in caseInfo)
                {
                    data[obj.Key.ToLower()] = obj.Value;
                }
                data["施工单位名称"] = null;
                // Reads caseInfo directly, so a missing key throws and the error goes straight to
                // the alert.
                data["注册地址"] = caseInfo["施工单位地址"];
                UploadCostDetailToYBMgrFgmVM.FormatAddress(data, "联系人地址");
                UploadCostDetailToYBMgrFgmVM.FormatAddress(data, "产权单位地址");
                DataTable mzDiagnosis = new DataTable();
                mzDiagnosis.Columns.Add("个体标识");
                mzDiagnosis.Columns.Add("icd10");
                mzDiagnosis.Columns.Add("诊断时间");
                mzDiagnosis.Columns.Add("诊断医师编码");
                // Each outpatient disease row fills only icd10 and the current time; the identity
                // and doctor columns stay DBNull.
                ybcost.OpspDiseInfo.ForEach(delegate (dynamic md)
                {
                    DataRow row = mzDiagnosis.NewRow();
                    row["icd10"] = md.DisCodg;
                    row["诊断时间"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    mzDiagnosis.Rows.Add(row);
                });
                DataTable Zhengduan = new DataTable();
                Zhengduan.Columns.Add("行政审批单号");
                Zhengduan.Columns.Add("ICD码");
                Zhengduan.Columns.Add("入院病情");
                DataTable Zhengduan2 = new DataTable();
                Zhengduan2.Columns.Add("行政审批单号");
                Zhengduan2.Columns.Add("ICD码");
                Zhengduan2.Columns.Add("入院病情");
                // num counts rows written to Zhengduan2 (types 1 and 4) and count counts rows
                // written to Zhengduan (all other types).
                int num = 0;
                int count = 0;
                // Type 1 rows come first, then rows are sorted by name. num counts type 1 and 4
                // rows together: "主要诊断:" only if the first such row is type 1, and "第二诊断:" only if
                // the second is type 4.
                foreach (YBDiagnosis d in ybcost.Diagnoses.OrderBy((YBDiagnosis a) => "1".Equals(a.Type) ? 0 : 1).ThenBy((YBDiagnosis a) => a.Name))
                {
                    if ("1".Equals(d.Type) || "4".Equals(d.Type))
                    {
                        string name = d.Name;
                        // Example: two type 1 rows A and B plus a type 4 row C give "主要诊断:A", then
                        // plain "B" and plain "C", because C is the third row and num is 2.
                        if (num == 0 && "1".Equals(d.Type))
                        {
                            name = "主要诊断:" + d.Name;
                        }
                        else if (num == 1 && "4".Equals(d.Type))
                        {
                            name = "第二诊断:" + d.Name;
                        }
                        DataRow row2 = Zhengduan2.NewRow();
                        row2["行政审批单号"] = name;
                        row2["ICD码"] = d.ICDCode;
                        row2["入院病情"] = d.InStatus;
                        Zhengduan2.Rows.Add(row2);
                        num++;
                    }
                    else
                    {
                        string name2 = d.Name;
                        // Only the first row in this branch can get "其他诊断:", and only if it is
                        // type 2. Every later row, including other type 2 rows, is labelled "手术:"
                        // because non-type-1 rows are ordered by name alone.
                        if (count == 0 && "2".Equals(d.Type))
                        {
                            name2 = "其他诊断:" + d.Name;
                        }
                        else
                        {
                            name2 = "手术:" + d.Name;
                        }
                        DataRow row3 = Zhengduan.NewRow();
                        row3["行政审批单号"] = name2;
                        row3["ICD码"] = d.ICDCode;
                        row3["入院病情"] = d.InStatus;
                        Zhengduan.Rows.Add(row3);
                        count++;
                    }
                }
                // Counts every diagnosis across both tables, whatever its type.
                data["诊断总人数"] = ybcost.Diagnoses.Count;
                DataTable shoushu = new DataTable();
                shoushu.Columns.Add("手术");
                shoushu.Columns.Add("诊断时间");
                shoushu.Columns.Add("诊断医师编码");
                shoushu.Columns.Add("手术人数");
                shoushu.Columns.Add("手术开始时间");
                shoushu.Columns.Add("手术结束时间");
                shoushu.Columns.Add("手术操作医师编码");
                shoushu.Columns.Add("切口愈合等级");
                shoushu.Columns.Add("麻醉方式");
                shoushu.Columns.Add("手术操作医师");
                shoushu.Columns.Add("手术操作医师证书编码");
                shoushu.Columns.Add("是否急救手术");
                shoushu.Columns.Add("手术级别");
                int i = 0;
                // i is captured by the delegate and incremented before use, so the first surgery
                // sees 1. Surgery code "A01" at position 2 writes "A012" into both the time and
                // doctor-code columns.
                ybcost.Surgeries.ForEach(delegate (YBSurgery surg)
                {
                    i = (i + 1);
                    DataRow row4 = shoushu.NewRow();
                    row4["手术"] = surg.Code + "_" + surg.Name;
                    row4["诊断时间"] = surg.Code + ((i == 0) ? "" : i.ToString());
                    row4["诊断医师编码"] = surg.Code + ((i == 0) ? "" : i.ToString());
                    row4["手术人数"] = "";
                    row4["手术开始时间"] = surg.Begin;
                    row4["手术结束时间"] = surg.End;
                    row4["手术操作医师编码"] = "";
                    row4["切口愈合等级"] = surg.IncisType;
                    row4["麻醉方式"] = surg.AnesthesiaType;
                    row4["手术操作医师"] = surg.Name;
                    row4["手术操作医师证书编码"] = surg.DoctorId;
                    shoushu.Rows.Add(row4);
                });
                // The count is taken before the placeholder row below, so it stays 0 when there
                // are no surgeries.
                data["外科手术总人数"] = ybcost.Surgeries.Count;
                i = 0;
                // With i reset to 0, the single placeholder row gets plain "无" in both doctor
                // columns.
                if (ybcost.Surgeries.Count == 0)
                {
                    DataRow row = shoushu.NewRow();
                    row["手术操作医师"] = ((i == 0) ? "无" : ("无" + i.ToString()));
                    row["手术操作医师证书编码"] = ((i == 0) ? "无" : ("无" + i.ToString()));
                    row["是否急救手术"] = "";
                    row["手术级别"] = "";
                    shoushu.Rows.Add(row);
                }
                DataTable cost = new DataTable();
                cost.Columns.Add("编码");
                cost.Columns.Add("名称");
                cost.Columns.Add("项目价格");
                cost.Columns.Add("项目数量");
                cost.Columns.Add("总金额");
                cost.Columns.Add("退药标志");
                cost.Columns.Add("医嘱时间");
                List<object> cost_all = new List<object>();
                // Example: CostMap keys K1, K2 and CostList items K2, Z give the order K1
                // (placeholder, all "0"), K2, Z. Mapped codes come first in map order and
                // unmatched items follow.
                foreach (KeyValuePair<string, string> kv in RaldaVioYbCostUpload.CostMap)
                {
                    // Find returns the first match, so a second item with the same code stays in
                    // CostList and is appended again at the end.
                    dynamic dynamic_cost = ybcost.CostList.Find((dynamic v) => v.编码 == kv.Key);
                    if (dynamic_cost == null)
                    {
                        dynamic_cost = new ExpandoObject();
                        dynamic_cost.编码 = kv.Key;
                        dynamic_cost.单价 = "0";
                        dynamic_cost.名称 = "0";
                        dynamic_cost.总金额 = "0";
                        dynamic_cost.处方序号 = "0";
                        dynamic_cost.明细项目标识 = "0";
                    }
                    cost_all.Add(dynamic_cost);
                    // This removes the matched item from ybcost.CostList itself. For a new
                    // placeholder, which was never in the list, nothing is removed.
                    ybcost.CostList.Remove(dynamic_cost);
                }
                cost_all.AddRange(ybcost.CostList);
                cost_all.ForEach(delegate (dynamic costRecord)
                {
                    DataRow row2 = cost.NewRow();
                    row2["编码"] = costRecord.编码;
                    row2["名称"] = costRecord.名称;
                    row2["项目价格"] = costRecord.单价;
                    // The quantity column takes 明细项目标识 and the return flag takes 处方序号, so
                    // placeholders show "0" in both.
                    row2["项目数量"] = costRecord.明细项目标识;
                    row2["总金额"] = costRecord.总金额;
                    row2["退药标志"] = costRecord.处方序号;
                    row2["医嘱时间"] = "";
                    cost.Rows.Add(row2);
                });
                DataTable payMap = new DataTable();
                payMap.Columns.Add("ybPay");
                payMap.Columns.Add("hisPay");
                foreach (KeyValuePair<string, string> payInfo in ybcost.PayMap)
                {
                    DataRow row5 = payMap.NewRow();
                    row5["ybPay"] = payInfo.Key;
                    row5["hisPay"] = payInfo.Value;
                    payMap.Rows.Add(row5);
                }
                DataTable costTJ = new DataTable
                {
                    Columns =
                    {
                        "团结统计费用总额",
                        "现金支付（団结）",
                        "划卡支付（団结）"
                    }
                };
                // Holds one row whose three totals are read from caseInfo, so a missing key throws
                // here.
                DataRow datarow = costTJ.NewRow();
                datarow["团结统计费用总额"] = caseInfo["费用总额"];
                datarow["现金支付（団结）"] = caseInfo["现金支付"];
                datarow["划卡支付（団结）"] = caseInfo["划卡支付"];
                costTJ.Rows.Add(datarow);
                // Logs the size of Zhengduan only, the table without types 1 and 4.
                Console.WriteLine("诊断数量：" + Zhengduan.Rows.Count.ToString());
                // The keys are the table names handed to the report together with data.
                Dictionary<string, object> by = new Dictionary<string, object>
                {
                    {
                        "mzDiagnosis",
                        mzDiagnosis
                    },
                    {
                        "Zhengduan",
                        Zhengduan
                    },
                    {
                        "Zhengduan2",
                        Zhengduan2
                    },
                    {
                        "Shoushu",
                        shoushu
                    },
                    {
                        "cost",
                        cost
                    }
                };
                foreach (string ikey in new HashSet<string>
                {
                    "出院情况代码",
                    "拟接收医疗机构代码",
                    "拟接收医疗机构病床号",
                    "经办人"
                })
                {
                    bool flag2 = data.ContainsKey(ikey);
                    if (flag2)
                    {
                        // A value of "0" is blanked, null stays null via ?., and keys absent from
                        // data are not added.
                        bool flag3 = "0".Equals(data[ikey]?.ToString());
                        if (flag3)
                        {
                            data[ikey] = "";
                        }
                    }
                }
                // object.Equals matches only the string "0"; a non-string value such as integer 0
                // is unequal, so the branch runs.
                bool flag4 = !object.Equals(context["flor8xOLu8WzJ2EWL"], "0");
                if (flag4)
                {
                    // This branch overwrites the fields the "0"-blanking pass just handled,
                    // setting two of them to null and the rest to empty strings.
                    data["施工单位名称"] = patient.personname;
                    data["医疗机构经办日期"] = "";
                    data["医师签名"] = "";
                    data["医师签名日期"] = "";
                    data["出院情况代码"] = null;
                    data["拟接收医疗机构代码"] = "";
                    data["拟接收医疗机构病床号"] = "";
                    data["拟接收医疗机构联系人"] = null;
                    data["拟接收医疗机构联系电话"] = "";
                    data["拟接收医疗机构联系地址"] = "";
                    data["代办人姓名"] = "";
                    data["代办人身份证号"] = "";
                }
                // isPreview is passed through unchanged, along with the field dictionary and the
                // table map.
                ReportHelper.Print("灵璧县城市医疗救助团体定点医疗机构基本医疗保险医疗费用凭证", data, isPreview, null, null, by, 1);
            }
            catch (Exception ex)
            {
                // The alert shows only the exception message, and nothing is rethrown.
                WdWinUtils.Alert("上传医保患者费用明细发生异常:" + ex.Message, "");
            }
        }
    }

}
