/*
 * Builds a prescription-review record from an outpatient visit's diagnoses, case record and
 * medications and posts it as JSON to an external AI service. Init reads the service address and a
 * show-result switch from a system parameter and loads the drug-unit lookup that PostPrescription
 * uses when it maps each medication. PostPrescription fills the record and hands it to
 * PostPrescriptionReq without waiting. On a "200" reply, PostPrescriptionReq saves the returned
 * data through a second service and, if enabled, shows it in a result form. Failures are written
 * to the logger registered under ID and shown in confirmation dialogs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using RenneZa.ThirdParty.Interface.IDRS.Api;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Fragments;
using RenneZa.ThirdParty.Interface.Utils;
using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg
{
    public class AIPlug : MCBase
    {
        /// <summary>
        /// Default base address, replaced by the second field of the configured parameter; the
        /// endpoint path is appended directly, so the value must end with a slash.
        /// </summary>
        private string serverUrl = "http://203.0.113.10:8505/api/";
        private string apiKey;
        private string userId;
        /// <summary>
        /// Key under which Init registers the logger and every BiiLogger.Log call in this class
        /// writes.
        /// </summary>
        private int ID = 100355;
        private string sysCode = "AI_PARSE";
        /// <summary>
        /// Stays false unless the third configured field is exactly "1"; when false, a successful
        /// reply is saved but not displayed.
        /// </summary>
        private bool showResult = false;
        private Dictionary<string, string> jxMap = new Dictionary<string, string>();
        /// <summary>
        /// Unit code (as a string) to unit name, read by PostPrescription to fill the package unit
        /// of each medication.
        /// </summary>
        private Dictionary<object, object> unitMap = new Dictionary<object, object>();


        /// <summary>
        /// 初始化 在每个模块初始化完毕调用
        /// </summary>
        public override void Init()
        {
            BiiLogger.RegisterLog(ID, log4net.LogManager.GetLogger("ThirdPart" + ID));
            string listConfigParam = RenneZa.His.Common.HisModule.HisParam(102000, HisSysParam.SYS_PA_100355, "", false);
            if (listConfigParam != null && listConfigParam.Length > 0)
            {
                string[] cfgArr = listConfigParam.Split(';');
                if (cfgArr != null)
                {
                    if (cfgArr.Length > 1)
                        this.serverUrl = cfgArr[1];
                    if (cfgArr.Length > 2)
                        this.showResult = cfgArr[2] == "1";
                }
            }
            // The job number is preferred as the user identifier; the numeric user id is used only
            // when the job number is blank.
            userId = string.IsNullOrWhiteSpace(RenneZa.His.Common.His.his.JobNumber) ? RenneZa.His.Common.His.his.UserId.ToString() : RenneZa.His.Common.His.his.JobNumber;
            // Both lookups load only while jxMap is empty, so unitMap is refreshed together with
            // it; ToDictionary throws if the cache holds a duplicate id or code.
            if (jxMap.Count == 0)
            {
                List<RenneZa.His.Common.HisCache.CachedBaseDict> jxCached = RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadBaseDict("1");
                jxMap = jxCached?.ToDictionary(k => k.Id, v => v.Name);
                List<dynamic> unitCached = RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadTableData(
                    RenneZa.His.Common.HisCache.HisLocalCacheUtil.Project_Unit, null, "");
                unitMap = unitCached?.ToDictionary(k => k.Code.ToString(),
                   v => v.Name);
            }
            ThirdDictUtils.InitDictData();
        }

        public override bool PostPrescription(dynamic patient, dynamic dictData, int buzType = 0)
        {
            // An empty or countless dictData returns false before anything is built, so nothing is
            // sent.
            if (patient == null || dictData.Count == null || dictData.Count == 0)
                return false;

            MedicalRecord wMedicalRecord = new MedicalRecord();
            try
            {
                // dictData must carry "Medications", "Diagnoses" and "CaseRec"; the first
                // medication supplies the visit id and, below, the department.
                dynamic medications = dictData["Medications"];
                List<RenneZa.His.Models.Db.MzDiagRecord> diseases = dictData["Diagnoses"];
                RenneZa.His.Models.Db.MzCaseRec caseRec = dictData["CaseRec"];
                wMedicalRecord.RecordId = medications[0]?.VisitId;
                wMedicalRecord.PatientName = patient.PatientName?.ToString();
                wMedicalRecord.IdCard = patient.IdCard?.ToString();
                wMedicalRecord.Age = patient.Age;
                wMedicalRecord.VisitNumber = patient.VisitNumber?.ToString();

                // Type 1 or 3 marks the main diagnosis and only the first match is used; types 2
                // and 4 become other diagnoses, and any other type is not sent.
                RenneZa.His.Models.Db.MzDiagRecord mainDiag = diseases.FirstOrDefault(a => 1.Equals(a.DiagnosisType) || 3.Equals(a.DiagnosisType));
                wMedicalRecord.MainDiagnosisCode = mainDiag.Icd;
                wMedicalRecord.MainDiagnosisName = mainDiag.IcdName;

                List<MzqtzdListItem> Diseases = new List<MzqtzdListItem>();
                foreach (RenneZa.His.Models.Db.MzDiagRecord item in diseases.Where(a => 2.Equals(a.DiagnosisType) || 4.Equals(a.DiagnosisType)).ToList())
                {
                    MzqtzdListItem mzqtzdListItem = new MzqtzdListItem();
                    mzqtzdListItem.DiseaseCode = item.Icd;
                    mzqtzdListItem.DiseaseName = item.IcdName;
                    Diseases.Add(mzqtzdListItem);
                }
                wMedicalRecord.OtherDiagnoses = Diseases;
                wMedicalRecord.ChiefComplaint = caseRec.Narration;
                wMedicalRecord.HospitalName = RenneZa.His.Common.His.his.HospitalName;
                wMedicalRecord.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                wMedicalRecord.DepartmentCode = medications[0]?.DeptCode;
                wMedicalRecord.DepartmentName = HisUtils.FindDeptNameById(medications[0]?.DeptCode);
                List<YpxxListItem> memberBrFormItems = new List<YpxxListItem>();
                foreach (var Medication in medications)
                {
                    YpxxListItem ypxxListItem = new YpxxListItem();
                    ypxxListItem.Uuid = Medication.RecordId;
                    ypxxListItem.DrugName = Medication.DrugName;
                    ypxxListItem.Usage = Medication.Usage;
                    ypxxListItem.Quantity = Medication.Quantity;
                    ypxxListItem.ypgg = Medication.SpecDescription;
                    ypxxListItem.yytj = Medication.FreqLongCode;
                    ypxxListItem.sycjl = Medication.Days;
                    ypxxListItem.syjldw = Medication.Dosage;
                    // A unit code missing from unitMap falls back to the literal "次", and the same
                    // text is used for Unit.
                    if (unitMap.ContainsKey(Medication.Unit?.ToString()))
                        ypxxListItem.PackageUnit = unitMap[Medication.Unit?.ToString()];
                    else
                        ypxxListItem.PackageUnit = "次";
                    ypxxListItem.Unit = ypxxListItem.PackageUnit;
                    // Line amount is price times quantity, e.g. price 2.5 and quantity 4 give
                    // 10.0.
                    ypxxListItem.Amount = (double)(Medication.Price * Medication.Quantity);
                    memberBrFormItems.Add(ypxxListItem);
                }
                wMedicalRecord.Medications = memberBrFormItems;
                // Only this call's synchronous part runs before the return, so true means the
                // record was built and the request started.
                PostPrescriptionReq(wMedicalRecord);
                return true;
            }
            catch (Exception ex)
            {
                // The record is logged as far as it was filled, and the user's answer to the
                // dialog becomes the return value, letting the caller continue the prescription
                // only if confirmed.
                BiiLogger.Log(ID, System.Reflection.MethodBase.GetCurrentMethod().Name, JsonConvert.SerializeObject(wMedicalRecord), ex.Message);
                return WdWinUtils.WinConfirm("推送AI时发生异常：" + ex.Message + "，是否继续发送处方", "提示");
            }
        }

        /// <summary>
        /// Because this is async void, PostPrescription returns true as soon as the request starts;
        /// errors after the first await are reported here and never reach the caller's catch block.
        /// </summary>
        private async void PostPrescriptionReq(MedicalRecord wMedicalRecord)
        {
            string url = $"{serverUrl}{HisServices.POST_PRESCRIPTION}";
            string jsonContent = "", logInfo = "";
            AIResponse result = new AIResponse();
            try
            {
                string jsonData = JsonConvert.SerializeObject(wMedicalRecord);
                jsonContent = $"POST url:{url},body:{jsonData}";
                // The body is sent as raw UTF-8 bytes with the JSON content type set by hand.
                HttpContent content = new ByteArrayContent(Encoding.UTF8.GetBytes(jsonData));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                using (HttpClient httpClient = new HttpClient())
                {
                    // A new client with a 120-second limit is created for each request and
                    // disposed when the using block ends.
                    httpClient.Timeout = TimeSpan.FromSeconds(120); // 设置超时时间
                    HttpResponseMessage response = await httpClient.PostAsync(new Uri(url), content);
                    string responseContent = await response.Content.ReadAsStringAsync();
                    logInfo = $"response:{responseContent}";
                    result = JsonConvert.DeserializeObject<AIResponse>(responseContent);
                    // The reply code is compared as the string "200"; saving runs before any
                    // display, and a null data object with showShow enabled only produces the
                    // failure dialog.
                    if (result.code == "200")
                    {
                        await saveToHis(result);
                        if (showResult)
                        {
                            if (result?.data != null)
                                AIResultFgm.ShowResultFrm(result);
                            else
                                WdWinUtils.WinConfirm("发送处方失败" + result.msg + "~response:" + responseContent + "，是否继续发送处方", "提示");
                        }
                    }
                    else
                        WdWinUtils.WinConfirm("发送处方失败" + result.msg + "~response:" + responseContent + "，是否继续发送处方", "提示");

                }
            }
            catch (IDRSException idrsEx)
            {
                logInfo += $"error:{idrsEx.Message}";
                WdWinUtils.WinConfirm(logInfo, "提示");
            }
            catch (Exception ex)
            {
                // Starting from the inner exception, the deepest one is checked; only a
                // SocketException there replaces ex.Message with a connection-timeout message.
                Exception innerException = FindInnerException(ex.InnerException);
                string socketExceptionMsg = null;
                //查找所有的inner Exception
                if (innerException != null)
                {
                    if (innerException is System.Net.Sockets.SocketException socketException)
                    {
                        // 处理 SocketException
                        socketExceptionMsg = $"网络连接超时，Exception:{socketException.Message}";
                    }
                }
                logInfo += $"error:{socketExceptionMsg ?? ex.Message}";
                WdWinUtils.WinConfirm(logInfo, "提示");
            }
            finally
            {
                // Runs on success and on every failure path, logging the URL, the request text and
                // whatever response or error text was collected.
                BiiLogger.Log(ID, $"PostJSON({url})", jsonContent, logInfo);
            }
        }
        /// <summary>
        /// Posts result.data under the key "AI_PARSE_RESULT" to the address resolved from
        /// "config:AIParse:Address"; on failure it logs the data, shows the error and returns null.
        /// </summary>
        private async Task<ResponseEntityV2> saveToHis(AIResponse result)
        {
            ResponseEntityV2 response = null;
            try
            {
                response = await ServiceRequestV2.Post("config:AIParse:Address").Add("AI_PARSE_RESULT", result.data).RequestAsync();
            }
            catch (Exception ex)
            {
                BiiLogger.Log(ID, "SAVE_TO_HIS", result.data, "");
                WdWinUtils.WinConfirm(ex.Message, "提示");
            }
            return response;
        }
        /// <summary>
        /// Follows InnerException links to the last one; for a chain A→B→C it returns C, it returns
        /// its argument when that has no inner exception, and it returns null for null.
        /// </summary>
        private static Exception FindInnerException(Exception ex)
        {
            if (ex?.InnerException != null)
            {
                return FindInnerException(ex.InnerException);
            }
            return ex;
        }
    }

}
