/*
 * Fetches report URLs from an external report service. Init reads a semicolon-separated system
 * parameter into static settings; GetJWReportUrl relies on them, so Init must run first. It adds
 * the organisation id to the caller's parameters, sends them AES-encrypted as hex text, and copies
 * the JSON reply into a dynamic object with JwUrl, Code, Message and Error.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.IDRS.Api;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.JWSys
{
    public class JWSysPlug
    {
        static bool IsUse = false;
        static string baseUrl = "";
        static string AESKey = "";
        static int ID = -1;
        static string orgId = "";
        public static void Init()
        {
            string strVal = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100362);
            if (string.IsNullOrWhiteSpace(strVal))
            {
                return;
            }
            // When the first field is "1", at least four fields are read: the flag, the base URL,
            // the AES key and the organisation id. Any other first field leaves every setting at
            // its default.
            string[] parms = strVal.Split(';');
            if (string.Equals(parms[0], "1"))
            {
                IsUse = true;
                baseUrl = parms[1];
                AESKey = parms[2];
                orgId = parms[3];
            }
        }

        public async static Task<object> GetJWReportUrl(Dictionary<string, object> _params, bool isBatch = false)
        {
            dynamic reObj = new System.Dynamic.ExpandoObject();
            reObj.JwUrl = null;
            // The endpoint path is appended straight onto baseUrl with no separator added.
            string fullUrl = baseUrl + (isBatch ? "data/lr_report_batch" : "data/lr_report");

            reObj.Code = "JwSys";
            string strObj = "";
            string strResponse = "";
            if (_params == null || _params.Count == 0)
            {
                reObj.Error = "参数为空";
                return reObj;
            }
            try
            {
                // Dictionary.Add throws if the caller already supplied inst_id, and the general
                // catch below then handles it. The caller's own dictionary is changed by this
                // call.
                _params.Add("inst_id", orgId);
                // object.Equals against the string "1" matches only a string value: an integer 1
                // keeps the lr_report path.
                if (_params.ContainsKey("report_type") && _params["report_type"].Equals("1"))
                {
                    fullUrl = baseUrl + "retros/index.action?disableClose=1";
                }
                string json = JsonConvert.SerializeObject(_params);
                // The request body is the hex text of the encrypted JSON, while strObj keeps the
                // plain JSON for the log.
                string encryptdat = RenneZa.His.Common.Util.AesUtil.EncryptToHex(json, AESKey);
                strObj = "url:" + fullUrl + " data:" + json;
                var content = new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(encryptdat));
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                using (var httpClient = new System.Net.Http.HttpClient())
                {
                    httpClient.Timeout = System.TimeSpan.FromSeconds(120);

                    var response = await httpClient.PostAsync(new Uri(fullUrl), content);
                    string strResult = await response.Content.ReadAsStringAsync();
                    strResponse = "return:" + strResult;
                    JWSysResponse jwSysResponse = JsonConvert.DeserializeObject<JWSysResponse>(strResult);
                    reObj.JwUrl = jwSysResponse.Data;
                    reObj.Code = jwSysResponse.Code;
                    reObj.Message = jwSysResponse.Message;
                    reObj.Error = jwSysResponse.Error;
                    // Code is dynamic here, so this is a string comparison against the reply's
                    // code field.
                    if (reObj.Code != "200")
                        BiiLogger.Log(ID, "调用接口" + fullUrl + "失败", strObj, strResponse);
                }
            }
            catch (IDRSException)
            {
                reObj.Error = "";
            }
            catch (Exception ex)
            {
                // Only a SocketException at the bottom of the chain fills Error. For example, a
                // SocketException wrapped in another exception yields " socket message:…". Any
                // other failure leaves Error null, and its message goes only to the log.
                Exception innerException = FindInnerException(ex.InnerException);

                string innerMsg = null;
                if (innerException is System.Net.Sockets.SocketException socketEx)
                {
                    innerMsg = " socket message:" + socketEx.Message;
                }

                strResponse = strResponse + "\r\n" + (innerMsg ?? ex.Message);
                BiiLogger.Log(ID, "调用接口" + fullUrl + "失败", strObj, strResponse);
                reObj.Error = innerMsg;
            }
            finally
            {
                BiiLogger.Log(ID, "调用接口" + fullUrl + "失败", strObj, strResponse);
            }
            return reObj;
        }

        /// <summary>
        /// Follows InnerException links to the deepest exception and returns it, or returns null
        /// when given null.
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
}
