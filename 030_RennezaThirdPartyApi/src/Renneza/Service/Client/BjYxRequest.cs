/*
 * Wraps a remote certificate and signing service whose JSON requests go through the
 * ServiceRequestV2 base class to YxRequestUrl. The static settings (URL, client id, secret) must
 * be filled in first, because CheckSign blocks YxRequest and YxSign while any of them is blank.
 * Each public static method creates a new instance, picks the API name, and builds ExpandoObject
 * payloads. Most payloads have an action block holding the credentials and a reqInfo block holding
 * the caller's data. GenToken stores a token that YxRequest adds to later action blocks, and
 * StaticBody must be set before logout or before signing with signType 0.
 */
using EasyHttp.Http;
using log4net;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Net.Http;
using RenneZa.His.Common;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using RenneZa.His.Models.Model;

using System.Dynamic;

namespace Renneza.Service.Client
{
    public class BjYxRequest : ServiceRequestV2
    {
        /// <summary>
        /// Together with YxClientId and YxAppSecret, this must be non-whitespace for CheckSign to
        /// pass; otherwise YxRequest and YxSign return null without sending anything.
        /// </summary>
        public static string YxRequestUrl = "";

        public static string YxClientId = "";

        public static string YxAppSecret = "";
        /// <summary>
        /// When null, YxSysLoginout sends nothing; the sign methods read its certPassword as the
        /// OpenId for signType 0.
        /// </summary>
        public static dynamic StaticBody = null;     //void YxSysLoginout

        /// <summary>
        /// Sent as systemTag inside reqInfo by YxRequest and inside the action block by both sign
        /// methods.
        /// </summary>
        static readonly string SysTag = "W1002WD01";

        /// <summary>
        /// Access token of the scan-login service got by GenToken; sent in the action block of the
        /// following requests.
        /// </summary>
        public static string YxToken = "";

        /// <summary>
        /// Gets the scan-login service's access token for this user and device and keeps it in
        /// YxToken (empty when the service gives none or the settings are blank).
        /// </summary>
        public static Task GenToken(string account, dynamic yxUserId, dynamic deviceId, dynamic openId)
        {
            dynamic body = new ExpandoObject();
            body.account = account;
            body.user_id = yxUserId;
            body.deviceid = deviceId;
            body.openId = openId;
            return Task.Run(() =>
            {
                // Cleared first so YxRequest leaves any stale token out of this token request's
                // action block, and so a failed call leaves the token empty.
                YxToken = "";
                BjYxRequest tokenReqObj = new BjYxRequest();
                tokenReqObj.Api("GenToken");
                ResponseEntityV2 result = tokenReqObj.YxRequest(body);
                // The result is null when CheckSign fails, so YxToken then stays empty.
                YxToken = result?.One<string>("token", true) ?? "";
            });
        }
        public static void YxSysLoginout()
        {
            // Any exception from the request is caught and discarded, so callers of logout are
            // never interrupted.
            try
            {
                if (StaticBody == null)
                {
                    return;
                }
                BjYxRequest OptReqObj = new BjYxRequest();
                OptReqObj.Api("YxSysLoginout");
                OptReqObj.YxRequest(StaticBody);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Returns the userSealCert from a QueryCert lookup by ID card number. The openId is sent
        /// as certPassword. The call throws when the returned name differs from the given name or
        /// the status is not 2.
        /// </summary>
        public static async Task<string> CheckOptUser(string name, string idNo, string phone, string openId = "")
        {
            dynamic tmpOpt = new ExpandoObject();
            tmpOpt.certPassword = openId;
            tmpOpt.cardNo = idNo;
            // Card type code of the resident ID card ("01", as in ComLib CardTypeEnum.IdCard).
            tmpOpt.cardType = "01";
            BjYxRequest OptReqObj = new BjYxRequest();
            OptReqObj.Api("QueryCert");
            ResponseEntityV2 result = await OptReqObj.YxRequestAsync(tmpOpt);
            // Equals is an exact, case-sensitive comparison, so "Li" and "li" do not match.
            if (!result.One<string>("name", true).Equals(name))
            {
                throw new Exception("名称不匹配");
            }
            if (result.One<int>("status", true) != 2)
            {
                throw new Exception("证书不是有效状态");
            }
            return result.One<string>("userSealCert", true);
        }

        /// <summary>
        /// Runs the synchronous YxRequest on the thread pool; the base request state belongs to
        /// this one instance.
        /// </summary>
        public Task<ResponseEntityV2> YxRequestAsync(object body)
        {
            return Task.Run<ResponseEntityV2>(() =>
            {
                return YxRequest(body);
            });
        }
        /// <summary>
        /// Always asks for SHA512; the digest is computed remotely, not locally.
        /// </summary>
        public static Task<string> ComputeHashAsync(string originData)
        {
            return Task.Run<string>(() =>
            {
                return ComputeDigestForAlg(originData, "SHA512");
            });
        }
        /// <summary>
        /// Posts only data and type, with no action block and no CheckSign gate, and returns the
        /// service's signed_data field.
        /// </summary>
        static string ComputeDigestForAlg(string originData, string hashAlg)
        {
            BjYxRequest digestReqObj = new BjYxRequest();
            digestReqObj.Api("ComputeHash");
            dynamic inputParam = new ExpandoObject();
            inputParam.data = originData;
            inputParam.type = hashAlg;
            digestReqObj.Json().AddDataValues(inputParam, true);
            return digestReqObj.Request(YxRequestUrl).ResponseEntity.One<string>("signed_data", true); ;
        }

        /// <summary>
        /// Builds {action: {clientId, appsecret, token if set}, reqInfo: body}. Returns null before
        /// sending anything when the settings are blank.
        /// </summary>
        private ResponseEntityV2 YxRequest(dynamic body)
        {
            if (!CheckSign())
            {
                return null;
            }
            dynamic inputParam = new ExpandoObject();
            dynamic get11301 = new ExpandoObject();
            inputParam.action = get11301;
            inputParam.reqInfo = body;
            get11301.clientId = YxClientId;
            get11301.appsecret = YxAppSecret;
            if (!string.IsNullOrEmpty(YxToken))
                get11301.token = YxToken;
            // Changes the caller's body object itself. Because reqInfo refers to that same object,
            // the systemTag added here still appears in the serialized payload.
            body.systemTag = SysTag;
            base.Json();
            base.AddDataValues((object)inputParam, true);
            return base.Request(YxRequestUrl).ResponseEntity;
        }


        /// <summary>
        /// First hashes originData through ComputeDigestForAlg and writes the type and value into
        /// body. It then sets OpenId from signType and wraps everything in downloadAttachments with
        /// an action block. Finally it sends the request and copies originData, UrId and the
        /// template name into the response.
        /// </summary>
        public static Task<YxSignResponse> YxSignEleCaseAsync(string originData, YxSignRequest body, TemplateEnum template, int signType = 0)
        {
            return Task.Run<YxSignResponse>(() =>
            {
                #region 算出签名值
                string sha512 = "SHA512";      //SHA512 
                string originDataHash = BjYxRequest.ComputeDigestForAlg(originData, sha512);
                #endregion

                #region 拼 Json参数
                body.HashType = sha512;
                body.HashValue = originDataHash;
                BjYxRequest signReqObj = new BjYxRequest();
                signReqObj.Api("sign11402");
                //签名方式。取值含义：0：普通签字；4：授权签字
                if (signType == 0)
                {
                    body.OpenId = StaticBody.certPassword;
                }
                else if (signType == 4)
                {
                    body.OpenId = "";
                }

                dynamic inputParam = new ExpandoObject();
                dynamic signData = new ExpandoObject();
                dynamic get11402 = new ExpandoObject();
                signData.action = get11402;
                signData.reqInfo = body;
                get11402.clientId = YxClientId;
                get11402.appsecret = YxAppSecret;
                // The enum member name lowercased, for example a member named AbcDef becomes
                // "abcdef"; it is also returned as OriginType.
                get11402.useInfo = template.ToString().ToLower();     //模版名称
                get11402.systemTag = SysTag;
                inputParam.signType = signType;     //签名方式。取值含义：0：普通签字；4：授权签字
                inputParam.downloadAttachments = signData;
                #endregion

                #region 发起请求拿结果返回
                YxSignResponse yxRspInfo = signReqObj.YxSign(inputParam);
                yxRspInfo.OriginData = originData;      //这个是数据的原始值
                yxRspInfo.UrId = body.UrId;
                //最终返回数据
                yxRspInfo.OriginType = get11402.useInfo;   //原文类型不是json整体摘要
                #endregion
                return yxRspInfo;
            });
        }
        /// <summary>
        /// Sends reqInfo as given, with no extra wrapping, and parses resultData. On any exception
        /// it uses an empty YxSignResponse instead. In both cases it records the serialized request
        /// in RequestJson.
        /// </summary>
        private YxSignResponse YxSign(object reqInfo)
        {
            if (!CheckSign())
            {
                return null;
            }
            base.Json();
            base.AddDataValues(reqInfo, true);
            YxSignResponse yxRspInfo;
            try
            {
                 yxRspInfo = base.Request(YxRequestUrl).ResponseEntity.One<YxSignResponse>("resultData", true);
            }
            catch (Exception ex) {
                yxRspInfo=new YxSignResponse();
            }

           
            yxRspInfo.RequestJson = JsonConvert.SerializeObject(reqInfo);
            return yxRspInfo;
        }

        /// <summary>
        /// Follows the same path as YxSignEleCaseAsync but does no hashing; useInfo is fixed to
        /// "pdf" and OriginData is left unset.
        /// </summary>
        public static Task<YxSignResponse> YxSignPdfAsync(YxSignRequestPdf body, int signType = 0)
        {
            return Task.Run<YxSignResponse>(() =>
            {
                #region 拼 Json参数
                BjYxRequest signReqObj = new BjYxRequest();
                signReqObj.Api("sign11402");
                //签名方式。取值含义：0：普通签字；4：授权签字
                if (signType == 0)
                {
                    body.OpenId = StaticBody.certPassword;
                }
                else if (signType == 4)
                {
                    body.OpenId = "";
                }

                dynamic inputParam = new ExpandoObject();
                dynamic signData = new ExpandoObject();
                dynamic get11402 = new ExpandoObject();
                signData.action = get11402;
                signData.reqInfo = body;
                get11402.clientId = YxClientId;
                get11402.appsecret = YxAppSecret;
                get11402.useInfo = "pdf";
                get11402.systemTag = SysTag;
                inputParam.signType = signType;     //签名方式。取值含义：0：普通签字；4：授权签字
                inputParam.downloadAttachments = signData;
                #endregion

                #region 发起请求拿结果返回
                YxSignResponse yxRspInfo = signReqObj.YxSign(inputParam);
                yxRspInfo.UrId = body.UrId;
                yxRspInfo.OriginType = get11402.useInfo;   //原文类型不是json整体摘要
                #endregion
                return yxRspInfo;
            });
        }

        /// <summary>
        /// Whitespace-only values count as missing, as well as null or empty ones.
        /// </summary>
        private static bool CheckSign()
        {
            if (string.IsNullOrWhiteSpace(YxClientId) || string.IsNullOrWhiteSpace(YxRequestUrl) || string.IsNullOrWhiteSpace(YxAppSecret))
            {
                return false;
            }
            return true;
        }
    }
 
}
