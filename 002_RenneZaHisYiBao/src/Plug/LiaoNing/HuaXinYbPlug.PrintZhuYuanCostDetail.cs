/*
 * Builds an inpatient cost-detail report by matching two sources: the insurer's settled cost lines
 * and the hospital's own cost records for the patient. It first calls the insurer service with the
 * patient's identifiers. It then parses the returned JSON array and, for each insurer line, looks
 * for a hospital record using MatchesPrescription. Matched records are removed from the hospital
 * list, so whatever is left becomes rows that exist only on the hospital side. The combined rows
 * go to YiBaoCostDetailListFgmVM.Show, whose action callback passes them on to UploadCosts
 * together with the parsed insurer array.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.Api.V2;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using YBModel = RenneZa.His.YiBao.Model;
using System.Runtime.CompilerServices;
using System.Dynamic;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// 打印住院费用明细
        /// </summary>
        /// <param name="patient">病人</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrintZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            try
            {
                // The request is nested: the outer dictionary's only key is the same service name
                // passed to CallService, and its value holds the three patient identifiers.
                Dictionary<string, object> fieldDict = new Dictionary<string, object>();
                Dictionary<string, object> inputDict = new Dictionary<string, object>();
                inputDict["Input"] = patient.YiBaoPatientId;
                inputDict["PackageName"] = patient.YBJieSuanId;
                inputDict["BaoXiaoLeiXingCode"] = patient.YiBaoId;
                fieldDict["YBZhuYuanJieSuanFeiYongXiangQingTongZhi"] = inputDict;

                // CallService reports failure through its return value and fills output through
                // the ref parameter, so output is only read after error is confirmed null.
                YBException error = null;

                string output = null;
                string requestType = "Qry63_2";
                error = CallService(context, requestType, "YBZhuYuanJieSuanFeiYongXiangQingTongZhi", fieldDict, ref output, patient["RequestServer"].ToString(), false, "");
                if (error != null) throw error;

                // Hospital-side cost records for this inpatient. This list is consumed
                // destructively by the matching loop below.
                List<ZyPrescriptionDetail> detailList = ZyPrescriptionDetailApi.ListPatientCostDetail(RenneZa.His.Common.His.his.HospitalCode, patient.ZhuYuanNo);

                // Each element of the parsed array is read through IDictionary<string, object>.
                // The indexer lookups that follow expect every key to be present. A missing key
                // throws, and the catch below wraps that as a YBException.
                dynamic list = DynamicUtil.ParseJsonArray(JsonConvert.DeserializeObject(output));
                List<dynamic> reportList = new List<dynamic>();
                foreach (dynamic comp in list)
                {
                    IDictionary<string, object> props = comp;
                    //创建序列化结果记录对象
                    dynamic cost = new ExpandoObject();
                    // These two fields are read from keys with the same names as the request
                    // inputs, BaoXiaoLeiXingCode and PackageName. They are not read from separate
                    // response fields.
                    cost.compensationId = props["BaoXiaoLeiXingCode"];
                    cost.drugFlag = props["PackageName"];
                    cost.detailId = props["detailId"];
                    cost.drugCategory = props["drugCategory"];
                    cost.generalUnit = props["generalUnit"];
                    cost.serialCode = props["serialCode"];
                    cost.drugType = props["drugType"];
                    cost.formCode = props["formCode"];
                    cost.formName = props["formName"];
                    cost.outpatientAndInHospitalDrugCode = props["outpatientAndInHospitalDrugCode"];
                    cost.costItemGrade = props["costItemGrade"];
                    cost.itemLevel = props["itemLevel"];
                    cost.selfCost = props["selfCost"];
                    cost.memo = props["memo"];
                    cost.diseaseCode = props["diseaseCode"];
                    cost.diseaseNote = props["diseaseNote"];
                    cost.paymentRatio = props["paymentRatio"];
                    cost.dosage = props["dosage"];
                    cost.dosageUnit = props["dosageUnit"];
                    cost.ratio = props["ratio"];
                    cost.hospitalDrug = props["hospitalDrug"];
                    cost.remark = props["remark"];
                    cost.hospitalCode = props["hospitalCode"];
                    cost.copyHospitalCode = props["copyHospitalCode"];
                    cost.drugCode = props["drugCode"];
                    cost.drugName = props["drugName"];
                    cost.otherPatientMedicalInsurance = props["otherPatientMedicalInsurance"];
                    cost.ghHospitalCode = props["ghHospitalCode"];
                    cost.jianyanxiangmu = props["jianyanxiangmu"];
                    cost.jianchaxiangmu = props["jianchaxiangmu"];
                    cost.guigexinghao = props["guigexinghao"];
                    cost.OutHosTkReason = props["OutHosTkReason"];
                    cost.zyTreatFlag = props["zyTreatFlag"];
                    cost.drugMedicationScheduling = props["drugMedicationScheduling"];
                    cost.paymentRatioLine = props["paymentRatioLine"];
                    cost.ybInjection = props["ybInjection"];
                    cost.limitPrice = props["limitPrice"];
                    cost.selfPayRatio = props["selfPayRatio"];
                    cost.selfPayAmount = props["selfPayAmount"];
                    cost.overLimitAmount = props["overLimitAmount"];
                    cost.fundPayAmount = props["fundPayAmount"];
                    cost.deptCode = props["deptCode"];
                    cost.deptName = props["deptName"];
                    cost.doctorCode = props["doctorCode"];
                    cost.doctorName = props["doctorName"];
                    cost.costDate = props["costDate"];
                    cost.specification = props["specification"];
                    cost.manufacturer = props["manufacturer"];
                    cost.approvalNo = props["approvalNo"];
                    cost.usageFrequency = props["usageFrequency"];
                    cost.usageDays = props["usageDays"];
                    cost.chargeType = props["chargeType"];
                    cost.packageNo = props["packageNo"];
                    cost.feeBatchNo = props["feeBatchNo"];
                    cost.settleFlag = props["settleFlag"];
                    cost.auditRemark = props["auditRemark"];

                    // Find returns the first hospital record that MatchesPrescription accepts, or
                    // null when none does.
                    ZyPrescriptionDetail detail = detailList.Find(d => MatchesPrescription(d, cost));
                    if (detail != null)
                    {
                        // Quantity and unit price are stored as strings, but ybSumPrice keeps the
                        // raw Money value so it can be compared numerically on the next line.
                        cost.ybQuantity = detail.Quantity.ToString();
                        cost.ybPrice = detail.ExecUnitPrice.ToString();
                        cost.ybSumPrice = detail.Money;
                        // A "*" marks a row where the insurer's selfCost differs from the
                        // hospital's Money. For example, selfCost "120.50" against Money 118 gives
                        // "*", and equal amounts give "". decimal.Parse throws if selfCost is not
                        // numeric.
                        cost.diffFlag = decimal.Parse(cost.selfCost) != cost.ybSumPrice ? "*" : "";
                        cost.matchStatus = "已对照";
                        // Example: paymentRatio "0.8" gives ratioValue 0.8, while a null or empty
                        // paymentRatio gives 0.
                        if (!string.IsNullOrEmpty(cost.paymentRatio))
                        {
                            cost.ratioValue = decimal.Parse(cost.paymentRatio);
                        }
                        else
                        {
                            cost.ratioValue = 0;
                        }
                        // Removing the matched record means each hospital record can pair with at
                        // most one insurer line. It also leaves only unmatched records for the
                        // second loop. Example: 3 insurer lines and 4 hospital records with 2
                        // matches produce 2 matched rows, 1 unmatched insurer row and 2
                        // hospital-only rows, 5 rows in total.
                        detailList.Remove(detail);
                    }
                    else
                    {
                        // Insurer lines with no hospital counterpart get zeroed hospital-side
                        // values and a blank diff flag.
                        cost.ybQuantity = "0";
                        cost.ybPrice = "0";
                        cost.ybSumPrice = "0";
                        cost.diffFlag = "";
                        cost.matchStatus = "未对照";
                        cost.ratioValue = 0;
                    }
                    reportList.Add(cost);
                }
                // Records still in detailList had no insurer line, so each one is added as its own
                // row.
                if (detailList.Count > 0)
                {
                    foreach (ZyPrescriptionDetail detail in detailList)
                    {
                        // Hospital-only rows take identity and amounts from the hospital record.
                        // Every insurer field is set to an empty string, so these rows carry the
                        // same property names as the insurer rows built above.
                        dynamic cost = new ExpandoObject();
                        cost.ybQuantity = detail.Quantity.ToString();
                        cost.ybPrice = detail.ExecUnitPrice.ToString();
                        cost.ybSumPrice = detail.Money;
                        // detailId here comes from the hospital record's Id, whereas on insurer
                        // rows it comes from the response's detailId field.
                        cost.detailId = detail.Id.ToString();
                        cost.drugCode = detail.ItemCode;
                        cost.drugName = detail.ItemName;
                        cost.ratioValue = 0;
                        cost.diffFlag = "";
                        cost.matchStatus = "仅院内";
                        cost.compensationId = "";
                        cost.drugFlag = "";
                        cost.drugCategory = "";
                        cost.generalUnit = "";
                        cost.serialCode = "";
                        cost.drugType = "";
                        cost.formCode = "";
                        cost.formName = "";
                        cost.outpatientAndInHospitalDrugCode = "";
                        cost.costItemGrade = "";
                        cost.itemLevel = "";
                        cost.selfCost = "";
                        cost.memo = "";
                        cost.diseaseCode = "";
                        cost.diseaseNote = "";
                        cost.paymentRatio = "";
                        cost.dosage = "";
                        cost.dosageUnit = "";
                        cost.ratio = "";
                        cost.hospitalDrug = "";
                        cost.remark = "";
                        cost.hospitalCode = "";
                        cost.copyHospitalCode = "";
                        cost.otherPatientMedicalInsurance = "";
                        cost.ghHospitalCode = "";
                        cost.jianyanxiangmu = "";
                        cost.jianchaxiangmu = "";
                        cost.guigexinghao = "";
                        cost.OutHosTkReason = "";
                        cost.zyTreatFlag = "";
                        cost.drugMedicationScheduling = "";
                        cost.paymentRatioLine = "";
                        cost.ybInjection = "";
                        cost.limitPrice = "";
                        cost.selfPayRatio = "";
                        cost.selfPayAmount = "";
                        cost.overLimitAmount = "";
                        cost.fundPayAmount = "";
                        cost.deptCode = "";
                        cost.deptName = "";
                        cost.doctorCode = "";
                        cost.doctorName = "";
                        cost.costDate = "";
                        cost.specification = "";
                        cost.manufacturer = "";
                        cost.approvalNo = "";
                        cost.usageFrequency = "";
                        cost.usageDays = "";
                        cost.chargeType = "";
                        cost.packageNo = "";
                        cost.feeBatchNo = "";
                        cost.settleFlag = "";
                        cost.auditRemark = "";
                        reportList.Add(cost);
                    }
                }
                // Splitting on the trailing comma yields "copyHospitalCode" plus one empty entry.
                List<string> hides = new List<string>("copyHospitalCode,".Split(','));
                // Column names handed to the view alongside hides. Splitting on the doubled comma
                // puts an empty entry into the list.
                List<String> Springs = new List<String>("drugFlag,generalUnit,dosageUnit,formCode,ratio,dosage,outpatientAndInHospitalDrugCode,,costItemGrade,formName,remark,copyHospitalCode,compensationId,otherPatientMedicalInsurance,ghHospitalCode,diseaseCode,diseaseNote,jianyanxiangmu,jianchaxiangmu,hospitalDrug,drugCode,drugName,serialCode,drugType,drugCategory,selfCost,memo,paymentRatio,hospitalCode,ybQuantity,ybPrice,ybSumPrice,ybInjection,guigexinghao,OutHosTkReason,zyTreatFlag,drugMedicationScheduling,paymentRatioLine".Split(','));
                // The lambda captures patient and the parsed insurer array, so UploadCosts gets
                // the original response data along with the view's arguments, not only the merged
                // report rows.
                YiBaoCostDetailListFgmVM.Show(patient.PatientName, reportList, hides, Springs, "注意：院内药品编码可能显示不完整，请点击完整编码查看按钮查看。", new Action<YiBaoCostDetailListFgmVMArgs>(args => UploadCosts(args, patient, list)));
            }
            catch (YBException) { throw; }
            catch (Exception ex)
            {
                // Non-YBException failures, such as parse errors or missing keys, are recorded on
                // the shared context before being wrapped. YBExceptions are rethrown by the
                // previous catch without this step.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
