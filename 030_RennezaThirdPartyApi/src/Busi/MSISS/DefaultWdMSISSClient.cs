/*
 * Sends validated requests to an HTTP JSON service and turns its replies into typed responses. The
 * constructor checks serverUrl and reqHeader and sets up one HttpClient with a JSON Accept header,
 * UTF-8 encoding and an api_key header, which every later call reuses. Execute builds a JSON
 * envelope from the header fields plus serviceName, msgId, signNo, an SM3 digest of the serialized
 * params and the params themselves. It posts the envelope, logs the request and reply, and then
 * either keeps the raw text or deserializes it and lets the response parse its "output".
 * Validation, login and transport failures come back as error responses from createErrorResponse
 * instead of exceptions.
 */
using EasyHttp.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using RenneZa.Common.Encrypt.SM;
using RenneZa.ThirdParty.Api.Busi.MSISS.Domain;
using RenneZa.ThirdParty.Api.Busi.MSISS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MSISS.Response;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.MSISS
{
    public class DefaultWdMSISSClient : EltaLiaBase
    {
        private ReqHeader reqHeader;

        private string serverUrl;

        private string signNo;

        private HttpClient httpClient;

        public DefaultWdMSISSClient(string serverUrl, string apiKey, ReqHeader reqHeader, string signNo = "")
        {
            this.signNo = signNo;
            this.serverUrl = serverUrl;
            this.reqHeader = reqHeader;
            RequestValidator.ValidateRequired("serverUrl", this.serverUrl);
            RequestValidator.ValidateRequired("reqHeader", this.reqHeader);
            this.reqHeader.Validate();

            httpClient = new HttpClient();
            httpClient.Request.Accept = HttpContentTypes.ApplicationJson;
            httpClient.Request.ContentEncoding = HttpContentTypes.Utf8;
            httpClient.Request.RawHeaders.Add("api_key", apiKey);
        }

        public override T Execute<T>(IWdRequest<T> request)
        {
            try
            {
                request.Validate();
                // Requests whose MustLogin is true need a non-blank signNo. The check sits inside
                // the try so that a missing signNo returns a "-3" error response.
                if (request is MSISSBaseRequest<T> baseRequest && baseRequest.MustLogin())
                {
                    if (string.IsNullOrWhiteSpace(this.signNo))
                    {
                        throw new WdException("-3", "此接口需要登录, signNo 不能为空");
                    }
                }
            }
            catch (WdException ex)
            {
                return createErrorResponse<T>(ex.ErrorCode, ex.ErrorMsg);
            }

            var timer = new Random();
            var jsonData = JObject.Parse(JsonConvert.SerializeObject(this.reqHeader));
            //设置 serviceName
            jsonData.Add("serviceName", request.ServiceName);
            //设置 msgId
            jsonData.Add("msgId", string.Format("MSG{0}000000{1}{2}", this.reqHeader.FixmedinsCode, DateTime.Now.ToString("yyyyMMddHHmmss"), timer.Next(1000, 9999)));

            //设置 登录标志
            jsonData.Add("signNo", signNo);

            //设置 params
            var parames = JsonConvert.SerializeObject(request.BuildParams(), Formatting.None);
            // The digest covers the same compact string that is parsed into "input" next, so the
            // signed text and the sent payload come from one serialization.
            jsonData.Add("datasign", Sm3Crypto.ToSM3byte(parames));

            //设置 input 参数
            jsonData.Add("input", JObject.Parse(parames));

            //处理签到情况
            if (request.ServiceName == "UploadUserInfo.uploadUserInfo")
            {
                // Only this service name gets an empty extradata field.
                jsonData.Add("extradata", ""); //签到的时候extradata需要特殊处理
            }

            //转换数据
            var jsonReqStr = jsonData.ToString();
            string result = "";
            try
            {
                //请求数据
                HttpResponse response = this.httpClient.Post(serverUrl, jsonReqStr, HttpContentTypes.ApplicationJson, null);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    result = response.RawText;
                }
                else
                {
                    // A status other than 200 is thrown so the catch below turns it into a "-2"
                    // error response whose message carries the body.
                    throw new Exception("返回状态码非[200]. body:" + response.RawText);
                }
            }
            catch (Exception ex)
            {
                return createErrorResponse<T>("-2", ex.Message);
            }
            finally
            {
                // The log runs even after a failure; result is still "" in that case.
                GetLogger().Info(string.Format("ServiceName:[{0}]\r\nserverUrl[{1}]\r\n请求:[{2}]\r\n返回:[{3}]", request.ServiceName, serverUrl, jsonData, result));
            }

            //解析返回结果
            T rep = default(T);
            // With parsing disabled, the raw reply is stored in ResBody and AnalysisData is never
            // called.
            if (this.IsDisableParser)
            {
                rep = new T();
                rep.ResBody = result;
            }
            else
            {
                rep = JsonConvert.DeserializeObject<T>(result);
                //处理业务详细数据
                if (rep is WdMSISSReponse respRep && respRep.Success)
                {
                    // The reply text is parsed a second time to pass the "output" token, and only
                    // when Success is true.
                    respRep.AnalysisData(JObject.Parse(result).GetValue("output"));
                }
            }

            //追加上报文
            if (!IsDisableTrace && rep != null)
            {
                rep.ReqUrl = serverUrl;
                rep.ReqBody = JsonNewtonsoft.ToJSON(jsonData);
                if (rep.IsError)
                {
                    GetLogger().Warn(rep.ReqUrl + " - " + rep.ReqBody);
                }
            }
            return rep;
        }

        protected override T createErrorResponse<T>(string errCode, string errMsg)
        {
            T errorResponse = new T();
            if (errorResponse is WdMSISSReponse abstractResponse)
            {
                // errCode must be numeric text; for example "-2" becomes InfCode -2. A T that does
                // not derive from WdMSISSReponse comes back with default values only.
                abstractResponse.InfCode = short.Parse(errCode);
                abstractResponse.ErrMsg = errMsg;
            }
            return errorResponse;
        }
    }
}
