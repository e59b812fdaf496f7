/*
 * Connects the hospital system to a regional collaboration service by reading a pipe-delimited
 * connection setting into static fields and building a remote client from them for each call.
 * Every method that builds a client calls Init first and stops, returning false or an error
 * response, when the feature switch is off. An outpatient or inpatient upload gathers record data
 * from several internal service endpoints, looks up the resident's health record number through
 * HealthInfo, attaches advices, lab and imaging results, then sends the assembled request.
 * Diagnosis warning rows are fetched once and cached in a static list that all callers share.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using RenneZa.Common;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api;
using System.Dynamic;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;

namespace RenneZa.ThirdParty.Interface.YST
{
    public class AreaCommanUtil
    {
        /// <summary>
        /// Cache filled by GetWarningDiagnose; it stays null or empty until a fetch returns rows,
        /// so a failed or empty fetch is retried on the next call.
        /// </summary>
        private static List<Object> WarningDiagnose { get; set; }
        /// <summary>
        /// The connection fields are static and shared by every call; only Init assigns them, and
        /// only when the setting splits into exactly five parts, otherwise they keep whatever an
        /// earlier Init stored (null before the first success).
        /// </summary>
        private static string RequestUrl { get; set; }
        private static string AccountNo { get; set; }
        private static string Password { get; set; }
        private static string CountyCode { get; set; }
        private static string OrgCode { get; set; }

        /// <summary>
        /// 初始获取基本参数
        /// </summary>
        private static bool Init(IMessager messager = null)
        {
            // Only the exact value "1" enables the feature; an unset parameter falls back to "0"
            // and disables it.
            var isEnabled = "1".Equals(HisModule.HisParam(990000, HisSysParam.SYS_PA_100204, "0", false));
            if(!isEnabled)
            {
                return isEnabled;
            }
            var config = HisModule.HisParam(990000, HisSysParam.SYS_PA_100205, "", false);

            // From here isEnabled is true, so both setting problems below only show a message and
            // still return true, leaving the connection fields as they were.
            var msg = $"请设置区域协同接收机构参数{HisSysParam.SYS_PA_100205},否则无法获取相关数据,完成后请重新打开病历记录重新登录";
            if(string.IsNullOrEmpty(config))
            {
                // A supplied messager receives the text; without one a popup alert is shown
                // instead.
                if(messager == null)
                {
                    WdWinUtils.Alert(msg, "区域协同");
                }
                else if(messager != null)
                {
                    messager.Info(msg);
                }
                return isEnabled;
            }
            // The expected order is url|county|org|account|password; for example "u|c|o|a|p"
            // splits into five parts and fills all five fields, while four or six parts only
            // produce the message.
            var arrConfig = config.Split('|');
            if(arrConfig.Length != 5)
            {
                msg = $"请重新设置区域协同接收机构参数{HisSysParam.SYS_PA_100205},否则无法获取相关数据";
                if(messager == null)
                {
                    WdWinUtils.Alert(msg, "区域协同");
                }
                else if(messager != null)
                {
                    messager.Info(msg);
                }
            }else
            {
                RequestUrl = arrConfig[0];
                CountyCode = arrConfig[1];
                OrgCode = arrConfig[2];
                AccountNo = arrConfig[3];
                Password = arrConfig[4];
            }
            return isEnabled;
        }

        /// <summary>
        /// 获取预警诊断数据
        /// </summary>
        /// <returns></returns>
        public async static Task<List<Object>> GetWarningDiagnose()
        {
            // Both a null list and a list with zero entries trigger a fresh request.
            if(WarningDiagnose==null || (WarningDiagnose?.Count ??0) == 0)
            {
                try
                {
                    // The service returns the rows as a gzip-compressed string, which is
                    // decompressed into JSON text before parsing.
                    var results = await Renneza.Service.Client.ServiceRequestV2.Post("CustomService/AreaCommanDiagnoseData").RequestAsync("",true,1);
                    var strjson = RenneZa.His.Common.Util.GzipUtils.DecompressString(results.Data.ToString(),"");
                    var list = new List<Object>();
                    // Each row becomes an ExpandoObject so its fields are read dynamically; JSON
                    // "null" deserializes to null and is replaced by an empty list, which leaves
                    // the cache empty and causes a refetch next time.
                    var rows = JsonConvert.DeserializeObject<List<ExpandoObject>>(strjson) ?? new List<ExpandoObject>();
                    foreach(var row in rows)
                    {
                        list.Add(row);
                    }
                    WarningDiagnose = list;
                }catch(Exception)
                {
                }
            }
            // If the request, decompression or parsing threw, the exception is ignored and the
            // previous cache value, possibly null, is returned.
            return WarningDiagnose;
        }

        /// <summary>
        /// 居民基础信息档案接口
        /// </summary>
        /// <param name="idCardNo"></param>
        /// <returns></returns>
        public static BelviVexZPHPersonalHealthDocResponse HealthInfo(string idCardNo)
        {
            // Init runs first so the client below uses current connection fields; when the feature
            // is off, a failed response is returned without any remote call.
            var flag = Init();
            if(!flag)
            {
                BelviVexZPHPersonalHealthDocResponse response = new BelviVexZPHPersonalHealthDocResponse();
                response.State = false;
                response.Message = "病历模块未设置区域协同";
                return response;
            }
            // The ID number is validated locally before the remote lookup and rejected with a
            // failed response.
            if (HisUtils.CheckIdentityCardNumber(idCardNo).IsSuccess == false)
            {
                BelviVexZPHPersonalHealthDocResponse belviVexZPHPersonalHealthDocResponse = new BelviVexZPHPersonalHealthDocResponse();
                belviVexZPHPersonalHealthDocResponse.State = false;
                belviVexZPHPersonalHealthDocResponse.Message = "身份证号不符合实名要求";
                return belviVexZPHPersonalHealthDocResponse;
            }
            IEltaLia client1 = new DefaultWdZPHClient(RequestUrl, AccountNo, Password, CountyCode);
            BelviVexZPHPersonalHealthDocRequest request = new BelviVexZPHPersonalHealthDocRequest();
            request.Sfzh = idCardNo;
            request.Type = "1";

            // Its Dah value is what UploadToAreaComman stores as the resident's health record
            // number.
            var response1 = client1.Execute<BelviVexZPHPersonalHealthDocResponse>(request);
            return response1;
        }

        /// <summary>
        /// 首诊测量录入接口
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static bool FirstBloodPressure(BelviVexZPHAddFirstWatchBloodPressureRequest request,bool isAlter =true)
        {
            var isEnabled = Init();
            if(!isEnabled)
            {
                return false;
            }
            IEltaLia client = new DefaultWdZPHClient(RequestUrl, AccountNo, Password, CountyCode);
            // The organisation code and account are written into the caller's request object
            // before sending, so the caller sees these values afterwards.
            request.Jgbm = OrgCode;
            request.Gh = AccountNo;

            var response = client.Execute<BelviVexZPHAddFirstWatchBloodPressureResponse>(request);
            // On error the message is shown only when isAlter is true and false is returned;
            // otherwise the result is true.
            if(response.IsError)
            {
                if (isAlter) RenneZa.His.Common.WdWinUtils.Alert(response.Message, "区域协同");
                return false;
            }else
            {
                return !response.IsError;
            }
            
        }

        /// <summary>
        /// 重点人群预警评估接口
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static bool EarlyWarning(BelviVexZPHFocusGroupsWarningRequest request, bool isAlter = true)
        {
            var isEnabled = Init();
            if (!isEnabled)
            {
                return false;
            }
            IEltaLia client = new DefaultWdZPHClient(RequestUrl, AccountNo, Password, CountyCode);
            // Only the organisation code is filled in here; the remaining request content comes
            // from the caller.
            request.HealthUnitNo = OrgCode;

            var response = client.Execute<BelviVexZPHFocusGroupsWarningResponse>(request);
            if (response.IsError)
            {
                if (isAlter) RenneZa.His.Common.WdWinUtils.Alert(response.Message, "区域协同");
                return false;
            }
            else
            {
                return !response.IsError;
            }
        }

        /// <summary>
        /// 初诊建档接口
        /// </summary>
        public static bool CreateTempHistory(BelviVexZPHResidentInfoAddToDocRequest request, bool isAlter = true)
        {
            var isEnabled = Init();
            if (!isEnabled)
            {
                return false;
            }
            IEltaLia client = new DefaultWdZPHClient(RequestUrl, AccountNo, Password, CountyCode);
            // The organisation code goes into JGBM before sending; alert and return handling match
            // the other submit methods.
            request.JGBM = OrgCode;

            var response = client.Execute<BelviVexZPHResidentInfoAddToDocResponse>(request);
            if (response.IsError)
            {
                if (isAlter) RenneZa.His.Common.WdWinUtils.Alert(response.Message, "区域协同");
                return false;
            }
            else
            {
                return !response.IsError;
            }

        }

        /// <summary>
        /// 门诊数据上传至区域协同
        /// </summary>
        /// <param name="flowCode"></param>
        public async static void UploadMzToService(string flowCode,bool isShowResult=true)
        {
            // As an async void method it cannot be awaited, so callers continue at once;
            // exceptions are handled inside UploadToAreaComman.
            await UploadToAreaComman(flowCode, isShowResult, true);
        }

        /// <summary>
        /// 住院数据上传至区域协同
        /// </summary>
        public async static void UploadZyToService(string patientCode, bool isShowResult = true)
        {
            await UploadToAreaComman(patientCode, isShowResult,false);
        }

        /// <summary>
        /// Steps run in order: Init, fetch the base record, resolve the health record number, add
        /// advices, lab and imaging results, then submit; any failure before submission ends the
        /// upload.
        /// </summary>
        private async static Task UploadToAreaComman(string code, bool isShowResult, bool isMz=true)
        {
            try
            {
                var flag = Init();
                if (!flag)
                {
                    return;
                }
                // typeCode selects the outpatient or inpatient endpoint family, and arg1 is the
                // Type argument passed to the lab and imaging queries.
                var typeCode = isMz?"AreaComman_Mz" :"AreaComman_Zy";
                var arg1 = isMz ? "1" : "Zy";

                var r1 = Renneza.Service.Client.ServiceRequestV2.Post("CustomService/" + typeCode + "_GetUploadData");
                if (isMz)
                {
                    // Outpatient data is keyed by FlowCode and inpatient data by RegCode, both
                    // taken from the code argument.
                    r1.Add("FlowCode", code, false);
                }
                else
                {
                    r1.Add("RegCode", code, false);
                }
                var request = await r1.RequestOne<BelviVexZPHAddReceptionRecordRequest>("");
                // With no record returned, the upload stops; the alert appears only when
                // isShowResult is true.
                if(request == null)
                {
                    if(isShowResult) WdWinUtils.Alert("获取上传数据失败", "区域协同");
                    return;
                }

                // HealthInfo runs Init again and validates the ID number, so a disabled setting or
                // invalid ID number also ends the upload here.
                var response = AreaCommanUtil.HealthInfo(request.PatIDCode);
                if (response.IsError)
                {
                    if (isShowResult) RenneZa.His.Common.WdWinUtils.Alert(response.Message, "区域协同");
                    return;                    
                }else
                {
                    // The looked-up record number, hospital, user, account and organisation code
                    // are filled in before the remaining data is attached.
                    request.PatHealthNo = response.Dah;
                    request.Hospital = His.Common.His.his.HospitalName;
                    request.EmpName = His.Common.His.his.UserName;
                    request.EmpID = AccountNo;
                    request.HealthUnitNo =OrgCode;

                    var r2 = Renneza.Service.Client.ServiceRequestV2.Post("CustomService/" + typeCode + "_GetAdvice");
                    // Outpatient advice lookups send both FlowCode and RegCode, while inpatient
                    // lookups send only RegCode taken from PatMarkNo.
                    if (isMz) r2.Arg("FlowCode", code);
                    r2.Arg("RegCode", request.PatMarkNo);
                    request.PatAdvices = await r2.RequestList<PatientAdvicesModel>("");


                    // The registration key differs by type: outpatient uses request.RegCode and
                    // inpatient uses PatMarkNo.
                    request.PatientLisResult = await Renneza.Service.Client.ServiceRequestV2.Post("CustomService/LIS_GetResultData")
                        .Arg("Type", arg1)
                        .Arg("RegCode", isMz ? request.RegCode : request.PatMarkNo)
                        .RequestList<PatientLisResult>("");

                    request.PatientPacsResult = await Renneza.Service.Client.ServiceRequestV2.Post("CustomService/PACS_GetResultData")
                        .Arg("Type", arg1)
                        .Arg("RegCode", isMz ? request.RegCode : request.PatMarkNo)
                        .RequestList<PatientPacsResult>("");

                    // A new client is built from the fields Init set, and the fully assembled
                    // request is submitted.
                    var response2 = ((IEltaLia)new DefaultWdZPHClient(RequestUrl, AccountNo, Password, CountyCode)).Execute<BelviVexZPHAddReceptionRecordResponse>(request);
                    // The submission result is shown only when isShowResult is true.
                    if (isShowResult)
                    {
                        if (response2.IsError)
                        {
                            RenneZa.His.Common.WdWinUtils.Alert(response2.Message, "区域协同");
                        }
                        else
                        {
                            RenneZa.His.Common.WdWinUtils.Alert("数据提交成功", "区域协同");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions anywhere in the upload are always shown, even when isShowResult is
                // false.
                RenneZa.His.Common.WdWinUtils.Alert(ex.Message, "区域协同");
            }
        }

    }
}
