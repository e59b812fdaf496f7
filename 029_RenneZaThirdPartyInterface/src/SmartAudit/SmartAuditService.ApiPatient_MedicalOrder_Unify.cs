/*
 * Builds a medical-order audit request for one outpatient visit and returns whether the caller may
 * proceed. Each cost line is turned into an order object, enriched from the local cache's
 * insurance-match table and drug table. The patient's registration data is then fetched through
 * SmartAuditDao and combined with the orders and diagnoses. The result is passed to
 * Interface.AuditMedicalOrder. If any step throws, the user is asked whether to continue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.Controls;
using RenneZa.ThirdParty.Interface.SmartAudit;
using Newtonsoft.Json;
using System.Windows;
using Newtonsoft.Json.Converters;
using System.Dynamic;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.SmartAudit.Dao;
using RenneZa.His.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.Common.Util;
using System.Net.Http;
using Renneza.Service.Client.Data;

namespace RenneZa.ThirdParty.Interface.SmartAudit
{
    public partial class SmartAuditService
    {
        public async Task<bool> ApiPatient_MedicalOrder_Unify(dynamic patientInfo, List<MzYzCostRecViewModel> yzCostList)
        {
            try
            {
                string medicalHospitalCode = patientInfo.HospitalId;
                string clinicNoz = patientInfo.pid;
                // Appending "" turns a missing doctorNo or visitType into an empty string, so
                // later comparisons never see null.
                string drNo = patientInfo.doctorNo + "";
                string medicalTypeCode = patientInfo.visitType + "";
                StringBuilder sb = new StringBuilder();
                // Waits for the local cache to load, because both the match table and the
                // YaoPin_Info lookup below read from it.
                await HisLocalCacheUtil.WaitCacheLoaded();
                List<dynamic> match = HisLocalCacheUtil.YbMatchCacheData();
                var medicalOrders = new List<dynamic>();
                foreach (var yzCost in yzCostList)
                {
                    // Picks the first match row whose YbFlag equals the visit type and whose His
                    // code equals the item code. A null match list or no hit leaves matchYb null,
                    // and the mapped fields then fall back to empty strings.
                    var matchYb = match?.FirstOrDefault(x => x.YbFlag == medicalTypeCode && (x.His == yzCost.ItemCode));
                    dynamic eachMedicalOrder = new ExpandoObject();
                    // Each order gets its own new Snowflake id, so two cost lines for the same
                    // item still have distinct clinicOrderId values.
                    eachMedicalOrder.clinicOrderId = SnowflakeTool.NextId().ToString();
                    eachMedicalOrder.approvalNumber = yzCost.YzCode;
                    eachMedicalOrder.orderType = "";
                    eachMedicalOrder.typeCode = "120";
                    // issueFlag and feeCategoryId both take the same CostCategoryId.
                    eachMedicalOrder.issueFlag = yzCost.CostCategoryId;
                    eachMedicalOrder.feeCategoryId = yzCost.CostCategoryId;
                    eachMedicalOrder.classification = "6";
                    eachMedicalOrder.oldItemCode = matchYb != null ? DataUtil.DynamicValueByKey(matchYb, "Lsbm") : "";
                    eachMedicalOrder.oldItemName = matchYb != null ? DataUtil.DynamicValueByKey(matchYb, "Lsmc") : "";
                    eachMedicalOrder.orderName = "";
                    dynamic chargeLevel = matchYb != null ? DataUtil.DynamicValueByKey(matchYb, "Level") : "";
                    // Maps the matched level letter to a number: "A" becomes "1", "B" becomes "2",
                    // "C" becomes "3". An empty level, or no match at all, also becomes "3". Any
                    // other value is sent unchanged.
                    if (string.IsNullOrEmpty(chargeLevel))
                    {
                        chargeLevel = "3";
                    }
                    else if (string.Equals(chargeLevel, "A"))
                    {
                        chargeLevel = "1";
                    }
                    else if (string.Equals(chargeLevel, "B"))
                    {
                        chargeLevel = "2";
                    }
                    else if (string.Equals(chargeLevel, "C"))
                    {
                        chargeLevel = "3";
                    }
                    eachMedicalOrder.chargeLevel = chargeLevel;
                    eachMedicalOrder.auditType = "120";
                    eachMedicalOrder.drDept = "";
                    eachMedicalOrder.drDeptName = "";
                    eachMedicalOrder.drGroup = "";
                    eachMedicalOrder.drGroupName = "";
                    eachMedicalOrder.drugCode = yzCost.ItemCode;
                    eachMedicalOrder.drugName = yzCost.ItemName;
                    // Looks up the drug row by item code and uses only the first row's Form. A
                    // null or empty result leaves drugShape empty.
                    List<dynamic> yaopinInfo = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info, new Dictionary<string, object> { { "ItemCode", yzCost.ItemCode } });

                    if (yaopinInfo?.Count > 0)
                    {
                        eachMedicalOrder.drugShape = yaopinInfo[0].Form;
                    }
                    else
                    {
                        eachMedicalOrder.drugShape = "";
                    }
                    eachMedicalOrder.number = yzCost.Quantity;
                    // Price and money are rounded to two decimals, e.g. 3.14159 becomes 3.14.
                    eachMedicalOrder.priceSum = Math.Round(yzCost.Price,2);
                    eachMedicalOrder.amountSum = Math.Round(yzCost.Money, 2);
                    eachMedicalOrder.drugBrandSource = 0;
                    eachMedicalOrder.immunDrugFlag = 0;
                    eachMedicalOrder.specification = yzCost.Spec;
                    eachMedicalOrder.drugmeasurementUnit = yzCost.Unit;
                    eachMedicalOrder.startTime = DateTimeUtil.DateFormatString(yzCost.RecipeDate,DateTimeUtil.DateFormatLong);
                    eachMedicalOrder.endTime = null;
                    // drCode comes from the patient's doctorNo, while drNo below comes from the
                    // currently logged-in His doctor id, so the two can differ.
                    eachMedicalOrder.drCode = drNo;
                    eachMedicalOrder.maintenanceName = "";
                    eachMedicalOrder.drNo = RenneZa.His.Common.His.his.DoctorIdString;
                    eachMedicalOrder.maintenanceCode = "";
                    eachMedicalOrder.expectDate = null;
                    eachMedicalOrder.dispensEvent = "6";
                    medicalOrders.Add(eachMedicalOrder);
                }
                sb.Append("");
                var responseEntity = await RenneZa.ThirdParty.Interface.SmartAudit.Dao.SmartAuditDao.
                    MzSmartAuditRegisterInfo(clinicNoz, medicalHospitalCode, sb.ToString());
                dynamic jsons = new ExpandoObject();
                jsons.ybInfo = responseEntity.One<YbTyGrxx01>("ybInfo", true);
                // With no insurance info or an empty psn_no, the audit is skipped and true is
                // returned, so the caller proceeds as if the audit passed.
                if (jsons.ybInfo == null || string.IsNullOrEmpty(jsons.ybInfo.psn_no))
                {
                    return true;
                }
                jsons.registerInfo = responseEntity.One<object>("registerInfo", true);
                jsons.medicalOrders = medicalOrders;
                jsons.diagnosis = responseEntity.List<MzDiagRecord>("diagnosis", true);
                // The audit interface's answer becomes this method's result.
                return Interface.AuditMedicalOrder(patientInfo, jsons);
            }
            catch (Exception ex)
            {
                // On any exception the user sees the exception message in a confirm dialog. Their
                // yes or no is returned as the result, so a failure never silently blocks or
                // passes the visit.
                return WdWinUtils.WinConfirm("智能审方[接口:203.0.113.245]执行异常：" + ex.Message + "，是否继续？", "诊疗信息自动上传");
            }

        }
    }
}
