/*
 * Fetches a report URL for an outpatient visit from an external service. Init must run first: it
 * reads a semicolon-separated system parameter that turns the feature on and can override the
 * endpoint, AES key and organisation key held in static fields. GetHealthUrl then builds a JSON
 * request from the visit and its first diagnosis, AES-encrypts it and posts it wrapped in a "d"
 * field. It returns the response's path value when the code is "200", and null otherwise. Requests
 * and failures are logged through BiiLogger.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Common.Util;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.ThirdParty.Interface.IDRS.Api;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace RenneZa.ThirdParty.Interface.JKSys
{
    public class JKSysPlug
    {
        //模块ID
        static int ID = -1;
        /// <summary>
        /// Stays false until Init sees the enabling flag; while false, GetHealthUrl returns null
        /// without any network call.
        /// </summary>
        static bool IsUse = false;

        static string baseUrl = "http://203.0.113.10/zy/opencare/third/getReportByJgCode";
        static string AESKey = "YOUR_AES_KEY";

        static string rsaPublicKey = "YOUR_RSA_KEY";

        static string rsaPrivateKey = "YOUR_RSA_KEY";

        static string orgKey = "YOUR_ORG_KEY";

        public static void Init()
        {
            // Expected layout is "flag;url;aesKey;orgKey". For example "1;U;K;O" enables the
            // feature and sets baseUrl to U, AESKey to K and orgKey to O, while "1;U" changes only
            // baseUrl.
            var his = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100363, "", false);
            // A missing or blank parameter leaves the feature disabled and keeps the field
            // defaults.
            if (string.IsNullOrWhiteSpace(his))
            {
                return;
            }
            string[] arrays = his.Split(';');
            // Only an exact "1" enables the feature; any other flag means the remaining fields are
            // ignored.
            if (string.Equals(arrays[0], "1"))
            {
                IsUse = true;

                if (arrays.Length > 1)
                {
                    baseUrl = arrays[1];
                }

                if (arrays.Length > 2)
                {
                    AESKey = arrays[2];
                }

                if (arrays.Length > 3)
                {
                    orgKey = arrays[3];
                }
            }
        }

        /// <summary>
        /// 获取全息报告
        /// </summary>
        public static async Task<string> GetHealthUrl(MzJzRec jzInfo, List<MzDiagRecord> digList)
        {
            string resultUrl = null;

            if (!IsUse)
            {
                return null;
            }

            // The endpoint path is appended to whatever baseUrl Init left in place.
            string url = baseUrl + "/third/getReportByJgCode";

            JKSysResponse pResponse = new JKSysResponse();

            string inputMessage = "";
            string outputMessage = "";

            //设置默认公钥
            rsaPublicKey =  "YOUR_AES_KEY";

            try
            {
                Dictionary<string, object> paramDic = new Dictionary<string, object>();
                paramDic["orgKey"] = orgKey;
                paramDic["patientName"] = jzInfo.SickName;
                paramDic["idCard"] = jzInfo.IdentifyCode; 
                // Only the first diagnosis is sent. An empty list throws here, and the general
                // catch below turns that into a logged null result.
                paramDic["diseaseCode"] = digList[0].IcdCountry;
                paramDic["doctorId"] = jzInfo.JzDoctorId;
                paramDic["doctorName"] = HisUtils.FindDoctorNameById(jzInfo.JzDoctorId.ToString(), "");
                paramDic["outpatientNo"] = His.Common.His.his.PointOrgCode;

                var jsonStr = JsonConvert.SerializeObject(paramDic);

                // The plaintext JSON is encrypted with AESKey, and the resulting string becomes
                // the value of the "d" field in the posted body.
                var aesParam = AesUtil.EncryptToHex(jsonStr, AESKey);

                inputMessage = "URL：" + url + "，请求：" + jsonStr;

                //获取URL
                Dictionary<string, object> pramsJson = new Dictionary<string, object>();
                pramsJson["d"] = aesParam;
                string json = JsonConvert.SerializeObject(pramsJson);
                HttpContent httpContent = new ByteArrayContent(Encoding.UTF8.GetBytes(json));
               
                httpContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                using (HttpClient client = new HttpClient())
                {
                    // A request that passes 120 seconds raises an exception, which is handled by
                    // the general catch.
                    client.Timeout = TimeSpan.FromSeconds(120);
                    var response = await client.PostAsync(new Uri(url), httpContent);
                    var result = await response.Content.ReadAsStringAsync();

                    outputMessage += "，响应：" + result;

                    // Code is compared as the string "200". Any other code falls through to the
                    // null return after the using block.
                    pResponse = JsonConvert.DeserializeObject<JKSysResponse>(result);

                    if (pResponse.Code == "200")
                    {
                        resultUrl = pResponse.Data;
                        return resultUrl;
                    }
                }
                return null;
            }
            catch (IDRSException)
            {
                return null;
            }
            catch (Exception ex)
            {
                // Walks to the deepest inner exception so a socket failure's own message is logged
                // instead of the outer wrapper's.
                var innerException = FindInnerException(ex.InnerException);
                string ournerMessage = null;
                if (innerException != null)
                {
                    var socketException = innerException as System.Net.Sockets.SocketException;
                    if (socketException != null)
                    {
                        ournerMessage = "socket异常：" + socketException.Message;
                    }
                }
                outputMessage += "，异常：" + (ournerMessage ?? ex.Message);

                BiiLogger.Log(ID, "JKSysPlug 请求" + url + "下载附件失败", inputMessage, outputMessage);
                return null;
            }
            finally
            {
                // Runs on every exit, including successful returns and the IDRSException path, so
                // each call writes at least one log entry.
                BiiLogger.Log(ID, "JKSysPlug 请求" + url + "下载附件失败", inputMessage, outputMessage);
            }
        }

        /// <summary>
        /// Recurses down the InnerException chain and returns the innermost exception, or null when
        /// given null.
        /// </summary>
        static Exception FindInnerException(Exception ex)
        {
            if (ex?.InnerException != null)
            {
                return FindInnerException(ex.InnerException);
            }
            return ex;
        }
    }


    /// <summary>
    /// Deserialization target for the service reply. Data is bound to the JSON "path" property,
    /// which holds the returned report URL.
    /// </summary>
    class JKSysResponse
    {
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("path")]
        public string Data { get; set; }
        
        [JsonProperty("error")]
        public string Error { get; set; }
    }
}
