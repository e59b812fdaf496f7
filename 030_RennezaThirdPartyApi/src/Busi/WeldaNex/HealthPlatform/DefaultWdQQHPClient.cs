/*
 * Calls a remote service method through a Connection and MethodCommand, and turns the result into
 * a typed response. Execute validates the request and copies its parameters. It then adds a signed
 * company block and two empty verification entries, and runs the query. The result code is read
 * from the parameter slot just past the inputs. The XML body either goes raw into ResBody or
 * through WdHPXmlParser. Any failure, including a validation failure, becomes a response from
 * createErrorResponse instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Core.WebServiceDataProvider;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform
{
    public class DefaultWdQQHPClient : EltaLiaBase
    {
        private string serverUrl;
        private string appKey;
        private string compId;
        private string callAccount;
        private string format;

        /// <summary>
        /// The format is fixed to XML here, so the XML parser branch is the one used whenever
        /// parsing is enabled.
        /// </summary>
        public DefaultWdQQHPClient(string serverUrl, string appKey, string compId, string callAccount)
        {
            this.format = Constant.BelviVexFormat.XML;
            this.serverUrl = serverUrl;
            this.appKey = appKey;
            this.compId = compId;
            this.callAccount = callAccount;
        }
        public override T Execute<T>(IWdRequest<T> request)
        {
            try
            {
                request.Validate();
            }
            catch (WdException e)
            {
                return createErrorResponse<T>(e.ErrorCode, e.ErrorMsg);
            }

            try
            {
                #region 1.获取注入对象
                Connection conn = new Connection(this.serverUrl, true);
                MethodCommand cmd = conn.GetMethodCommand(request.ServiceName, ApiMethodImp._006);
                #endregion

                #region 2.获取传入的参数
                Dictionary<string, object> para = request.BuildParams();
                #endregion

                #region 3.组装请求
                // The signature text is compId|callAccount|local date as yyyyMMdd. It is
                // AES-encrypted to Base64 with appKey passed for both key arguments, so it changes
                // at local midnight.
                string compSignData = BelviVexUtils.AesEncryptToBase64(new StringBuilder().Append(this.compId).Append("|").Append(this.callAccount).Append("|").Append(DateTime.Now.ToString("yyyyMMdd")).ToString(), this.appKey, this.appKey);
                Newtonsoft.Json.Linq.JObject jObject = new Newtonsoft.Json.Linq.JObject();
                jObject.Add("comp_id", this.compId);
                jObject.Add("comp_signdata", compSignData);
                if (para.ContainsKey("opera_user"))
                {
                    //将operaUser重置为callAccount
                    para["opera_user"] = this.callAccount;
                }
                string requestBody = jObject.ToString();

                // Dictionary.Add throws if BuildParams already returned comp_data, verify_methods
                // or verify_params; the outer catch then turns that into an UNKNOW_ERROR response.
                para.Add("comp_data", requestBody);

                para.Add("verify_methods", "");
                para.Add("verify_params", "");

                foreach (var kv in para)
                {
                    cmd[kv.Key] = kv.Value;
                }

                object obj = cmd.Query();
                // The result code sits right after the inputs. With three built parameters, para
                // holds six entries and the code is ParameterValues[6]. A null value there throws
                // and ends in the outer catch.
                string resCode = cmd.ParameterValues[para.Count].ToString();
                // When the query returns null or empty text, the body is taken from the last
                // parameter value instead.
                string resDataXml = String.IsNullOrEmpty(obj?.ToString()) ? cmd.ParameterValues[cmd.ParameterValues.Length - 1]?.ToString() : obj.ToString();
                #endregion

                #region 4.解析返回值
                T rsp = default(T);
                WdHPResponse hpRes = rsp as WdHPResponse;
                if (hpRes != null)
                {
                    hpRes.ResultCode = resCode;
                }
                // With parsing disabled, the caller gets a fresh T holding only the raw body text.
                if (IsDisableParser)
                {
                    rsp = new T();
                    rsp.ResBody = resDataXml;
                }
                else if (Constant.BelviVexFormat.XML.Equals(this.format))
                {
                    rsp = new Parser.WdHPXmlParser<T>(resCode).Parse(resDataXml);//解析返回数据
                }
                #endregion

                #region 5.存储请求
                if (!IsDisableTrace && rsp != null)
                {
                    rsp.ReqUrl = this.serverUrl + ApiMethodImp._006;
                    rsp.ReqBody = Newtonsoft.Json.JsonConvert.SerializeObject(para, Newtonsoft.Json.Formatting.Indented);
                    if (rsp.IsError)
                    {
                        GetLogger().Warn(rsp.ReqUrl + "\r\n" + rsp.ReqBody);
                    }
                }
                #endregion

                return rsp;
            }
            catch (Exception e)
            {
                return createErrorResponse<T>(Constant.EltaLiaErrorCode.UNKNOW_ERROR, e.Message);
            }
        }
        /// <summary>
        /// For WdHPResponse types the code and message are stored, so IsError is true unless
        /// errCode is "0".
        /// </summary>
        protected override T createErrorResponse<T>(string errCode, string errMsg)
        {
            T obj = new T();
            WdHPResponse hpRes = obj as WdHPResponse;
            if (hpRes != null)
            {
                hpRes.ResultCode = errCode;
                hpRes.Message = errMsg;
            }
            return obj;
        }

    }
}
