/*
 * Forwards outpatient events (patient visits, visit cancellations and prescriptions) from the HIS
 * to an external diagnosis-assistant HTTP service, and starts a local desktop client for it. Init
 * must run first: it reads a system parameter, sets IsUse, loads the endpoint and credentials into
 * static fields, and launches the desktop client in the background. Each public entry point does
 * nothing unless IsUse is set, and otherwise queues its work on the thread pool. The queued work
 * calls GetToken before posting, and GetToken keeps a client-credentials token cached in shared
 * static state. Failures are reported through alert dialogs and the error log rather than being
 * thrown to callers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using HisContext = RenneZa.His.Common.His;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    public partial class IFlytekPlug
    {
        #region 属性
        /// <summary>
        /// Static state shared by every call; the static constructor sets the defaults, and Init
        /// overwrites them only when the integration is enabled.
        /// </summary>
        private static string strUrl { set; get; }
        private static string sourceId { set; get; }
        private static string client_id { set; get; }
        private static string client_secret { set; get; }
        private static string channel_id { set; get; }
        /// <summary>
        /// The expiry is computed locally as the time of fetch plus the ExpiresIn seconds.
        /// </summary>
        private static DateTime tokenExpiresTime { set; get; }
        private static IFlytekToken tokenObj { set; get; }
        /// <summary>
        /// This is the gate for every public entry point, and it stays false until Init reads a
        /// first field other than "N".
        /// </summary>
        private static bool IsUse { set; get; }
        #endregion

        static IFlytekPlug()
        {
            strUrl = "https://assistant.example";
            sourceId = "<source-id>";
            client_id = "<client-id>";
            client_secret = "<client-secret>";
            channel_id = "";
        }

        #region 初始化参数
        public static void Init()
        {
            IsUse = false;
            // The parameter is semicolon-separated as flag;url;sourceId;clientId;clientSecret and
            // defaults to "N". For example, "N" splits to ["N"], so IsUse stays false and nothing
            // else is read.
            string parmstrUrl = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100327, "N", false);
            if (!string.IsNullOrWhiteSpace(parmstrUrl)){
                string[] p=parmstrUrl.Split(';');
                if (p[0] !="N"){
                    IsUse = true;
                }
                if (IsUse) {
                    strUrl =p[1];
                    sourceId =p[2];
                    client_id =p[3];
                    client_secret =p[4];
                    // The channel id is the local MAC address without colons, so
                    // "AA:BB:CC:DD:EE:FF" becomes "AABBCCDDEEFF".
                    channel_id = NetworkUtil.LocalMACAddress().Replace(":", "");
                    // Running this on the thread pool keeps Init from waiting on the registry
                    // lookup and the process start.
                    Task.Run(() => startAuxiliaryDiagnosis());
                    
                }
            }
        }

        #region 获取Token
        private static async Task GetToken()
        {
            try
            {
                await Task.Run(() => {
                    // A new token is fetched when none is cached or when it expires within 5
                    // seconds. With an expiry of 10:00:00, a call at 09:59:56 refreshes it.
                    if (tokenExpiresTime == null || tokenExpiresTime.AddSeconds(-5) <= DateTime.Now || tokenObj==null){
                        var result=HttpUtils.HttpPost<IFlytekToken>(strUrl + "/auth/client/access/token?grant_type=client_credentials", new { 
                            client_id,
                            client_secret,
                            source_id=sourceId
                        });
                        // A non-zero code raises an alert, but execution still goes on to parse
                        // the response.
                        if(!string.Equals(result.Code,"0")){
                            WdWinUtils.Alert("人工智能诊疗助手:(" + result.Code + ")" + result.Message,"错误提示");
                        }
                        // The token is read again from the raw text of the last response held by
                        // HttpUtils. If ExpiresIn is not an integer, int.Parse throws and the
                        // catch below handles it.
                        string str=HttpUtils.GetResult();
                        tokenObj = JsonConvert.DeserializeObject<IFlytekToken>(str);
                        tokenExpiresTime = DateTime.Now.AddSeconds(int.Parse(tokenObj.ExpiresIn));
                    }
                    else{
                        Console.WriteLine("Token 有效期内");
                    }
                });
            }catch (Exception){
                // The error is absorbed here, so callers go on to post with whatever tokenObj
                // currently holds.
                WdWinUtils.Alert("人工智能诊疗助手（0）:发送就诊信息api失败，请检查api设置","接口提示");
                SystemLogging.LogError("人工智能诊疗助手（0）:发送就诊信息api失败，请检查api设置");
            }
        }
        #endregion
        #region 患者作废
        /// <summary>
        /// A cancellation resends the patient info with isCancel true, which skips the follow-up
        /// visit-info post.
        /// </summary>
        public static void PatientCancelVisit(string flowNo)
        {
            if (IsUse) {
                Task.Run(async () => { await IFlytekPlug.PostPatient(flowNo, isCancel: true); });
            }
        }
        #endregion
        #region 上送患者信息
        private static async Task PostPatient(string flowNo, bool isCancel)
        {
            try
            {
                await IFlytekPlug.GetToken();
                var rep = HttpUtils.HttpPost<ResponseEntityV2>(IFlytekPlug.strUrl + "/patient/info",
                    GetPatient(flowNo), Dictionary4("Authorization", tokenObj.AccessToken));
                // The typed response's Data is turned back into text and parsed again; a code of
                // "0" means success.
                IFlytekResponse o = JsonConvert.DeserializeObject<IFlytekResponse>(rep.Data?.ToString());
                if (!string.Equals(o.Code, "0"))
                {
                    WdWinUtils.Alert("人工智能诊疗助手(1):(" + o.Code + ")" + o.Message, "错误提示");
                    // When the patient post is rejected, the visit info is not sent.
                    return;
                }

                // MedicalVisitInfo queues its own task, so this await finishes once that task is
                // queued, not once it is sent.
                if (!isCancel)
                {
                    //发送就诊信息
                    await Task.Run(() => IFlytekPlug.MedicalVisitInfo(flowNo));
                }
            }
            catch (Exception e)
            {
                WdWinUtils.Alert("人工智能诊疗助手(2):发送病人信息api失败，请检查api设置", "接口提示");
                SystemLogging.LogError("人工智能诊疗助手(2):发送病人信息api失败，请检查api设置", e);
            }
        }
        #endregion
        #region 上送患者基本就诊信息
        public static void PatientVisitInfo(string flowNo)
        {
            if (IsUse)
            {
                Task.Run(async () => { await IFlytekPlug.PostPatient(flowNo, false); });
            }
        }
        #endregion
        #region 发送就诊信息（v21.18.3.20）
        /// <summary>
        /// This is called directly and also from PostPatient; it repeats the IsUse check and the
        /// token check inside its own task.
        /// </summary>
        public static void MedicalVisitInfo(string flowNo)
        {
            if (IsUse)
            {
                Task.Run(async () =>
                {
                    try
                    {
                        await IFlytekPlug.GetToken();
                        ResponseEntityV2 rep = HttpUtils.HttpPost<ResponseEntityV2>(IFlytekPlug.strUrl + "/medical/visit/info",
                            GetMedicalVisit(flowNo), Dictionary4("Authorization", tokenObj.AccessToken));
                        IFlytekResponse o = JsonConvert.DeserializeObject<IFlytekResponse>(rep.Data?.ToString());
                        if (!string.Equals(o.Code, "0"))
                        {
                            WdWinUtils.Alert("人工智能诊疗助手（3）：(" + o.Code + ")" + o.Message, "错误提示");
                        }
                    }
                    catch (Exception e)
                    {
                        WdWinUtils.Alert("人工智能诊疗助手（4）:发送就诊信息api失败，请检查api设置", "接口提示");
                        SystemLogging.LogError("人工智能诊疗助手（4）:发送就诊信息api失败，请检查api设置", e);
                    }
                });
            }
        }
        #endregion
        #region 发送医嘱
        public static void Prescription(string flowNo, List<MzPrescription> prescriptionList)
        {
            if (!IsUse)
            {
                return;
            }

            // Only Kind 0 and Kind 1 rows are forwarded; when no such row exists, nothing is sent.
            var cpmsList = prescriptionList.Where(t => t.Kind == 0 || t.Kind == 1).ToList();
            if (cpmsList.Count == 0)
            {
                return;
            }

            // Rows with codes A, A and B produce the id list ["A","B"].
            List<string> prescriptionIdList = cpmsList.Select(t => t.Code).Distinct().ToList();

            Task.Run(async () => { await IFlytekPlug.PostPrescription(flowNo, prescriptionIdList, false); });
        }
        #endregion
        #region 医嘱下达/作废
        private static async Task PostPrescription(string flowNo, List<string> prescriptionIdList, bool isInvalid)
        {
            try
            {
                await IFlytekPlug.GetToken();
                // The response body is not checked here; only exceptions are reported.
                HttpUtils.HttpPost<ResponseEntityV2>(IFlytekPlug.strUrl + "/patient/prescription",
                    GetPrescription(flowNo, prescriptionIdList, isInvalid),
                    Dictionary4("Authorization", tokenObj.AccessToken));
            }
            catch (Exception e)
            {
                WdWinUtils.Alert("人工智能诊疗助手（3）：发送处方接口失败，请检查api设置", "接口权限");
                SystemLogging.LogError("人工智能诊疗助手（3）：发送处方接口失败，请检查api设置", e);
            }
        }
        #endregion
        #region 医嘱取消
        /// <summary>
        /// Unlike Prescription, the ids are passed on as given, with no filtering or removal of
        /// duplicates.
        /// </summary>
        public static void CancelPrescription(string flowNo, List<string> prescriptionIdList)
        {
            if (IsUse)
            {
                Task.Run(async () => { await IFlytekPlug.PostPrescription(flowNo, prescriptionIdList, true); });
            }
        }
        #endregion
        #region 启动科室配置中心
        public static void startAuxiliaryDiagnosis()
        {
            //读注册表
            var executePath = @"Software\Classes\LLKM";
            // The executable path is the default value of this HKLM key; if the key or the value
            // is missing, the method returns silently.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(executePath);
            //获取注册表中获取的路径
            if (key == null || key.GetValue(null) == null)
            {
                return;
            }

            string userName = ((HisContext)HisContext.his).UserName;
            string doctorCode = ((HisContext)HisContext.his).DoctorIdString;
            // Department 12 at hospital H01 gives "12_H01".
            string deptCode = ((HisContext)HisContext.his).DepartmentId + "_" +
                              ((HisContext)HisContext.his).HospitalCode; //科室编码
            string provinceCode = ((HisContext)HisContext.his).YBCenterCode; //省编码
            string sourceId = IFlytekPlug.sourceId;
            string channel_id = IFlytekPlug.channel_id;
            // The doubled braces in the format string become literal JSON braces around the six
            // inserted values.
            byte[] doctorBytes = Encoding.UTF8.GetBytes(string.Format(
                "{{\"doctor_no\":\"{0}\",\"doctor_name\":\"{1}\",\"department_no\":\"{2}\",\"province_code\":\"{3}\",\"client_key\":\"{4}\",\"destop_enable\":true,\"channel_id\":\"{5}\",\"sgccAuxiliaryDiagnosis\":true}}",
                doctorCode, userName, deptCode, provinceCode, sourceId, channel_id));
            // The JSON is encoded as UTF-8, then Base64, and passed as one -linkage= argument to
            // the registered executable.
            Process.Start(key.GetValue(null).ToString(), " \"-linkage=" + Convert.ToBase64String(doctorBytes));
        }
        #endregion
        #endregion
    }
}
