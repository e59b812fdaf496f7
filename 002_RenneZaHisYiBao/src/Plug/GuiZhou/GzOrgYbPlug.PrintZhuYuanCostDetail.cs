/*
 * Builds and prints an inpatient's insurance cost list by merging the insurer-side cost detail (a
 * JSON array from QueryZhuYuanCostDetail) with the hospital's own cost records for the same
 * admission number. Each JSON element becomes a dynamic row whose quantity, price, id, code and
 * name come from the first unused hospital record with the same item code. Hospital records that
 * no element claimed are appended as extra rows. The rows go to a list dialog whose callback, when
 * the user confirms a direct print, asks the order service for an export file and downloads it.
 * Failures leave as YBException.
 */
using log4net;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        #region 住院费用清单打印

        /// <summary>
        /// A YBException is rethrown unchanged, and any other exception is stored on the shared
        /// context and wrapped, so callers only ever see YBException from here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrintZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            try
            {
                // JSON text of the insurer-side detail rows, parsed below.
                var csContent = QueryZhuYuanCostDetail(patient);
                // Hospital-side cost records, used as a pool: matched entries are removed so each
                // record feeds at most one row.
                var patientCosts = ZyPrescriptionDetailApi.ListPatientCostDetail(Common.His.his.HospitalCode,
                    patient.ZhuYuanNo);
                // A malformed or non-array payload fails here and is wrapped by the outer catch.
                var list = DynamicUtil.ParseJsonArray(JsonConvert.DeserializeObject(csContent));
                //打印明细转存数据
                var csrows = new List<object>();
                // Rows keep the order of the JSON array, and leftover hospital records are added
                // after all of them.
                foreach (dynamic item in list)
                {
                    //根据从his获取的数据转成数据表结构
                    
                    var itemD = (IDictionary<string, object>)item;
                    dynamic cost = new ExpandoObject();
                    // Field names are mapped to the names the dialog's columns use, e.g.
                    // RecipelName becomes prescriptionTypeName and recentTime becomes feeDate.
                    cost.prescriptionTypeName = itemD["RecipelName"];
                    cost.itemName = itemD["itemName"];
                    cost.speci = itemD["speci"];
                    cost.drugForm = itemD["drugForm"];
                    cost.executeCount = itemD["executeCount"];
                    cost.price = itemD["price"];
                    cost.feeDate = itemD["recentTime"];
                    cost.amount = itemD["amount"];
                    cost.reimPart = itemD["reimPart"];
                    cost.lowerPartAmount = itemD["lowerPartAmount"];
                    cost.upPartAmount = itemD["upPartAmount"];
                    cost.cashPayAmount = itemD["cashPayAmount"];
                    cost.registrationFee = itemD["registrationFee"];
                    cost.medicalHistoryFee = itemD["medicalHistoryFee"];
                    cost.referralProcessingFee = itemD["referralProcessingFee"];
                    cost.nursingCost = itemD["nursingCost"];
                    cost.itemNo = itemD["itemNo"];
                    cost.itemCode = itemD["itemCode"];
                    cost.specialPatientSign = itemD["specialPatientSign"];
                    cost.specialPatientAmount = itemD["specialPatientAmount"];
                    cost.personAccountPayAmount = itemD["personAccountPayAmount"];
                    cost.socialInsuranceMonthlyPayCash = itemD["socialInsuranceMonthlyPayCash"];
                    cost.unusualSign = itemD["unusualSign"];
                    cost.unusualRemarks = itemD["unusualRemarks"];
                    cost.unusualDetailId = itemD["unusualDetailId"];
                    cost.remark = itemD["remark"];
                    cost.extInfo = itemD["extInfo"];
                    // Columns the dialog expects but the JSON does not supply start as empty
                    // strings so every row has the same set of members.
                    cost.afterPart = "";
                    cost.localId = "";
                    cost.state = "";
                    cost.errorMsg = "";
                    cost.netId = "";
                    cost.costId = "";
                    cost.orgItemId = "";
                    cost.deptCode = "";
                    cost.deptName = "";
                    cost.indicationsFlag = "";

                    //因HIS方反馈数量对应不上，这里对应上
                    var costDetail = patientCosts.Find(p =>
                        p.ItemCode == cost.itemCode);
                    // Matching is by item code only, first match wins. With two JSON rows coded A
                    // and one hospital record coded A, the first row takes that record and the
                    // second falls to the else branch.
                    if (costDetail != null)
                    {
                        // Quantity and unit price are taken from the hospital record and stored as
                        // strings, replacing the insurer's amount and price.
                        cost.amount = costDetail.Quantity.ToString();
                        cost.price = costDetail.ExecUnitPrice.ToString();
                        cost.costId = costDetail.Id.ToString();
                        cost.itemCode = costDetail.ItemCode;
                        cost.itemName = costDetail.ItemName;
                        // itemNo is reset to 0 in both branches, discarding the value read from
                        // the JSON.
                        cost.itemNo = 0;
                        cost.afterPart = "";
                        cost.localId = "";
                        cost.state = "";
                        cost.errorMsg = "";
                        cost.netId = "";
                        cost.orgItemId = "";
                        cost.deptCode = "";
                        cost.deptName = "";
                        cost.indicationsFlag = "";

                        // Removing the record stops a later JSON row with the same code from
                        // reusing it.
                        patientCosts.Remove(costDetail);
                    }
                    else
                    {
                        // With no hospital record, the hospital-sourced columns are blanked, so
                        // the row keeps only insurer fields such as reimPart or cashPayAmount.
                        cost.amount = "";
                        cost.price = "";
                        cost.costId = "";
                        cost.itemCode = "";
                        cost.itemName = "";
                        cost.itemNo = 0;
                        cost.afterPart = "";
                        cost.localId = "";
                        cost.state = "";
                        cost.errorMsg = "";
                        cost.netId = "";
                        cost.orgItemId = "";
                        cost.deptCode = "";
                        cost.deptName = "";
                        cost.indicationsFlag = "";
                    }
                    csrows.Add(cost);
                }

                // Whatever is still in the pool had no JSON row with its code.
                if (patientCosts.Count > 0)
                {
                    foreach (var costDetail in patientCosts)
                    {
                        // These rows carry only hospital data; every insurer column is an empty
                        // string so they share one shape with the matched rows.
                        dynamic cost = new ExpandoObject();
                        cost.prescriptionTypeName = "";
                        cost.amount = costDetail.Quantity.ToString();
                        cost.price = costDetail.ExecUnitPrice.ToString();
                        cost.costId = costDetail.Id.ToString();
                        cost.itemCode = costDetail.ItemCode;
                        cost.itemName = costDetail.ItemName;
                        cost.itemNo = 0;
                        cost.afterPart = "";
                        cost.localId = "";
                        cost.state = "";
                        cost.errorMsg = "";
                        cost.netId = "";
                        cost.orgItemId = "";
                        cost.deptCode = "";
                        cost.deptName = "";
                        cost.indicationsFlag = "";
                        cost.speci = "";
                        cost.drugForm = "";
                        cost.remark = "";
                        cost.executeCount = "";
                        cost.feeDate = "";
                        cost.reimPart = "";
                        cost.lowerPartAmount = "";
                        cost.upPartAmount = "";
                        cost.cashPayAmount = "";
                        cost.registrationFee = "";
                        cost.medicalHistoryFee = "";
                        cost.referralProcessingFee = "";
                        cost.nursingCost = "";
                        cost.specialPatientSign = "";
                        cost.specialPatientAmount = "";
                        cost.personAccountPayAmount = "";
                        cost.socialInsuranceMonthlyPayCash = "";
                        cost.unusualSign = "";
                        cost.unusualRemarks = "";
                        cost.unusualDetailId = "";
                        cost.extInfo = "";
                        csrows.Add(cost);
                    }
                }
                // The row list and the column settings from UpLoadOption go to the dialog; the
                // lambda runs with the dialog's result.
                YiBaoCostDetailListFgmVM.Show(patient.PatientName, csrows, UpLoadOption.OptionColumns, UpLoadOption.DisColumns, PrintUrl,
                    p =>
                    {
                        // Nothing is exported unless the dialog was confirmed.
                        if (p.IsConfirmed == false)
                            return;
                        // A null IsDirectPrint counts as false, so only an explicit true goes on
                        // to request the export file.
                        if ((p.IsDirectPrint ?? false) == false)
                            return;
                        // Request body for the export call; the print business number,
                        // certification and staff names come from the dialog result.
                        var downloadParam = new
                        {
                            methodName = "ExportWzPrintRecord",
                            ybMethodName = "住院医保患者账单清单",
                            p.PrintBusinessNo,
                            p.CertificationType,
                            certificationno = p.CertificationNo,
                            fixmedinsCode = p.FixmedinsCode,
                            printEmployee = p.PrintEmployee,
                            printCashier = p.PrintCashier,
                            printMedicalDoctor = p.PrintMedicalDoctor,
                            printTreatmentDoctor = p.PrintTreatmentDoctor
                        };
                        // The endpoint URL is taken from the order service client's configured
                        // address.
                        var url = DingDanServiceClient.Instance.ParseAsUrl();
                        // The service answer is read from ServiceResult as JSON below.
                        var response = Renneza.Service.Client.ServiceRequestV2.Post(url).Json().AddDataValues(downloadParam).Request("", false, 99);
                        dynamic fileInfo = JsonConvert.DeserializeObject<ExpandoObject>(response.ServiceResult);
                        // A null deserialization result means there is no file description to act
                        // on.
                        if (fileInfo == null)
                            throw new Exception("无法获取ExportWzPrintRecord文件");
                        // A missing resultCode casts to null and, like any code other than 0, 2 or
                        // 3, matches no case, so nothing is downloaded.
                        switch ((int?)fileInfo.resultCode)
                        {
                            // The file named by the service is saved under the Down folder of the
                            // application base directory.
                            case 0:
                                RenneZa.His.Common.Util.HisFileUtils.ServiceFileDownload(AppDomain.CurrentDomain.BaseDirectory + "Down", fileInfo.fileName, false, fileInfo.downLoadUrl);
                                break;
                            // Code 2 still downloads the file but then raises the service's
                            // message as an exception.
                            case 2:
                                RenneZa.His.Common.Util.HisFileUtils.ServiceFileDownload(AppDomain.CurrentDomain.BaseDirectory + "Down", fileInfo.fileName, false, fileInfo.downLoadUrl);
                                throw new Exception((string)fileInfo.message);
                            // Code 3 downloads the file just as code 0 does.
                            case 3:
                                RenneZa.His.Common.Util.HisFileUtils.ServiceFileDownload(AppDomain.CurrentDomain.BaseDirectory + "Down", fileInfo.fileName, false, fileInfo.downLoadUrl);
                                break;
                        }
                    });
            }
            catch (YBException)
            {
                // Rethrown as is so it is not wrapped a second time by the handler below.
                throw;
            }
            catch (Exception ex)
            {
                // The caught exception is kept on the shared context before the YBException that
                // carries that context is thrown.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        #endregion
    }
}
