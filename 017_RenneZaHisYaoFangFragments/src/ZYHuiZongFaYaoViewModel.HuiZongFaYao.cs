/*
 * Manual summary dispensing for ward prescriptions. HuiZongFaYao checks the pharmacy, the pharmacy
 * subject and the row selection, then posts the selected prescription ids to the "ZYHuiZongFaYao"
 * service. The returned summary id goes to the HuiZongFaYao overload, and tracing-code binding
 * follows when that succeeds. PrintZyHzSendDrugRec turns the selected summary row into arguments
 * for the "fy_hz" report. LoadChooseData fills in missing prescription details through
 * QueryPrescriptionDetails before BindChooseData runs.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.YaoFang.Fragments {
    public partial class ZYHuiZongFaYaoViewModel : ListViewModel<ExpandoObject> {

        /// <summary>
        /// 手动汇总发药（未汇总发药）
        /// </summary>
        public async void HuiZongFaYao() {
            var itemCode = CfKeShiCode;
            var resultOfMainId = ResYaoFangCode;

            // When NotHzState is false the method returns without any alert.
            if (!NotHzState) {
                return;
            }
            if (string.IsNullOrEmpty(resultOfMainId)) {
                WdWinUtils.Alert(Messager, "请选择发药药房", IconType.Error);
                return;
            }
            if (string.IsNullOrEmpty(itemCode)) {
                WdWinUtils.Alert(Messager, "请选择发药药房科目", IconType.Error);
                return;
            }
            if (ChuFangMainDatas == null || ChuFangMainDatas.Count == 0) {
                WdWinUtils.Alert(Messager, "发药明细为空（请点击查询按钮进行查询）", IconType.Error);
                return;
            }

            // ids is a lazy query, so Count enumerates it here and the request enumerates it
            // again.
            var ids = ChuFangMainDatas.FindAll(p => p.IsSelected).Select(p => p.Id);
            var idCount = ids.Count();
            if (idCount == 0) {
                WdWinUtils.Alert(Messager, "请选择有效的处方/没有未汇总发药的处方（已汇总的处方新开界面中置灰）", IconType.Error);
                return;
            }

            int limitMax;
            // If the parameter is missing or not an integer, the cap is 150. For example, 151
            // selected rows under the default fail the check below.
            if (!int.TryParse(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100132), out limitMax)) {
                limitMax = 150;
            }

            if (idCount > limitMax) {
                WdWinUtils.Alert(Messager, "一次最多汇总" + limitMax, IconType.Error);
                return;
            }

            // Cancelling here returns before any request is sent.
            if (!WdWinUtils.WinConfirm("请确认发药信息"))
                return;

            try {
                // IsInHospitalDept is sent inverted: true sends 0 and false sends 1.
                var summaryId = await ServiceRequestV2.Post("ZYHuiZongFaYao")
                    .Json()
                    .Add("IdDatas", ids)
                    .Add("secur", resultOfMainId)
                    .Add("itemCode", itemCode)
                    .Add("TotalMoney", TotalMoney)
                    .Add("Key", HzKey)
                    .Add("IsInHospitalDept", !IsInHospitalDept ? 1 : 0)
                    .RequestOne<long>();

                // With tracing codes only a success alert is shown. Without them the user can
                // decline printing, and the method then returns after the summary has already been
                // created.
                if (UseTracingCode) {
                    WdMessageBox.Alert("汇总发药成功");
                } else {
                    if (!WdWinUtils.WinConfirm("即将打印汇总发药单"))
                        return;
                }

                // TracingBinding runs only when the overload returns true and tracing codes are in
                // use.
                if (await HuiZongFaYao(summaryId) && UseTracingCode) {
                    TracingBinding();// 追溯扫码
                }
            } catch (Exception ex) {
                WdWinUtils.Alert(Messager, ex.Message);
            }
        }

        public async void PrintZyHzSendDrugRec() {
            YfZyHzSendDrugRecExt recExt;
            recExt = HZChuFangMainRowData;
            List<string> prescripts;
            prescripts = recExt?.PrescriptCodeDatas;

            // A summary row without prescription codes is rejected, which keeps the list built
            // below from being empty.
            if (recExt == null || prescripts == null || prescripts.Count == 0) {
                Messager.Warning("无对应的处方数据");
                return;
            }
            try {
                Loading?.Show();
                // IsPart is 1 when ReqFaYaoStateNot is set, and the same flag picks "否" or "是" for
                // IsInHospitalDept below.
                var args = new Dictionary<string, object> {
                    {"secur_id" , recExt.Id.ToString()},
                    {"SummaryNum" , recExt.SummaryNum},
                    {"IsPart" , ReqFaYaoStateNot?1:0},
                    {"SummaryPerson" , recExt.SummaryPerson},
                    {"SummaryTime" , recExt.SummaryTime},
                    {"PharmacyName" , YaoFangMap[recExt.PharmacyId]}
                };

                // KeShiMap is looked up with EnterDeptId as a string. Kind 1 gets the inpatient
                // prefix and any other Kind gets the outpatient one.
                var keshiId = KeShiMap[recExt.EnterDeptId.ToString()].ToString();
                if (recExt.Kind == 1) {
                    args.Add("DeptName", "(住院)" + keshiId);
                } else {
                    args.Add("DeptName", "(门诊)" + keshiId);
                }

                if (ReqFaYaoStateNot) {
                    args.Add("IsInHospitalDept", "否");
                } else {
                    args.Add("IsInHospitalDept", "是");
                }

                var builder = new StringBuilder();
                foreach (var item in prescripts) {
                    // Builds a quoted comma list. For ["A1","B2"] the builder holds "'A1','B2',",
                    // and removing the last character gives "'A1','B2'". The non-empty check above
                    // keeps this from going below zero.
                    builder.Append("'" + item + "',");
                }
                builder.Length -= 1;
                args["PrescriptNo"] = builder.ToString();
                try {
                    // When FaDrugPerson is empty, the confirm person and time are sent as blank
                    // strings.
                    if (!string.IsNullOrEmpty(recExt.FaDrugPerson)) {
                        args.Add("ConfirmPerson", recExt.FaDrugPerson?.ToString());
                        args.Add("ConfirmTime", "‘" + recExt.FaDrugTime);
                    } else {
                        args.Add("ConfirmPerson", "");
                        args.Add("ConfirmTime", "");
                    }
                } catch (Exception) {
                    args.Add("ConfirmPerson", "");
                    args.Add("ConfirmTime", "");
                }
                // The report comes from the module's "fy_hz" setting. Loading is hidden in
                // finally, whether printing succeeds or fails.
                await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, "fy_hz"), args);
            } catch (Exception ex) {
                Messager.Warning(ex.Message);
            } finally {
                Loading?.Hide();
            }
        }

        public async Task<List<ZyPrescriptionDetailExt>> QueryPrescriptionDetails(string prescriptNo) {
            List<ZyPrescriptionDetailExt> result;
            result = await ServiceRequestV2.Get("ZYCFGetById").Arg("id", prescriptNo)
                .RequestList<ZyPrescriptionDetailExt>();
            // A null result is skipped in the loop but still returned as null. Each item is
            // matched by its ItemCode.
            foreach (var item in result ?? new List<ZyPrescriptionDetailExt>()) {
                HisUtils.GetYbMatchItemByCode(item.ItemCode, item, false, false, 0);
            }
            return result;
        }

        public async Task LoadChooseData() {
            try {
                Loading?.Show();
                // Details are fetched one row at a time and only for rows that lack them, so a
                // repeat call fetches only new rows. An exception stops the loop, and rows fetched
                // before it keep their details.
                foreach (var item in ChuFangMainDatas) {
                    if (item.PrescriptionDetails == null) {
                        item.PrescriptionDetails = await QueryPrescriptionDetails(item.PrescriptNo);
                    }
                }
                // Binding happens only after every row has details.
                BindChooseData();
            } catch (Exception ex) {
                WdWinUtils.Alert(Messager, ex.Message);
            } finally {
                Loading?.Hide();
            }
        }

    }
}
