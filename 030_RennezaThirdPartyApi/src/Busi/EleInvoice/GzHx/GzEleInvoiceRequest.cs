/*
 * Sends requests to a remote electronic-invoice service and decrypts its replies. InitParam must
 * run first: it decrypts one configuration string into the static URL, client id, secret and
 * terminal number that every later call reads. Each request serializes its arguments to JSON and
 * SM4-ECB encrypts them with a key derived by MD5 from the secret. It then posts the ciphertext
 * with a base64 client id, an interface code and a uid, and decrypts the returned Data the same
 * way. Replies are deserialized and, for most calls, checked against the "0000" return code.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Models.Model.Third.GzHx;
using RenneZa.His.Models.Model.Third.GzHx.Req;
using RenneZa.His.Models.Model.Third.GzHx.Res;
using Renneza.Service.Client;
using Renneza.Service.Client.Network;
using RenneZa.Common.Util;

namespace RenneZa.ThirdParty.Api.Busi.EleInvoice.GzHx
{
    /// <summary>
    /// GzEleInvoiceRequest
    /// </summary>
    public class GzEleInvoiceRequest : ServiceRequestV2
    {
        #region 变量与初始化

        /// <summary>
        /// Shared process-wide state, empty until InitParam fills it. Every request reads these
        /// fields, so a later InitParam call changes the target for all callers.
        /// </summary>
        public static string RequestUrl = "";
        public static string ClientId = "";
        public static string SecretCode = "";

        /// <summary>
        /// 销方纳税人识别号【非必填】
        /// </summary>
        public static string SaleTIN = "000000000000000000";
        /// <summary>
        /// 销方纳税人名称【非必填】
        /// </summary>
        public static string SaleTaxpayerName = "演示企业集团";
        /// <summary>
        /// Sent as TerminalNumber in the SMS and login-authorization requests. Invoicing and Query
        /// do not send it.
        /// </summary>
        public static string TerminalNumber = "";
        /// <summary>
        /// AuthResult of a completed login (QRCodeScanResult, LoginStatus).
        /// </summary>
        public const string Success = "0";

        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="invoiceInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitParam(string invoiceInfo)
        {
            // The locals start empty so that the finally block always has a value to assign, even
            // when decoding fails before any field is parsed.
            var reqUrl = "";
            var clientId = "";
            var secretCode = "";
            var terminalNumber = "";
            try
            {
                var pass = DeEncryption.DecodeDES(invoiceInfo, "DES_KEY_PLACEHOLDER");
                // The decrypted text must hold at least four '|'-separated parts in the order URL,
                // client id, secret, terminal number. With fewer parts, indexing throws and the
                // catch reports a configuration error.
                var passInfo = pass.Split('|');
                reqUrl = passInfo[0];
                clientId = passInfo[1];
                secretCode = passInfo[2];
                terminalNumber = passInfo[3];
            }
            catch (Exception)
            {
                // The original exception is replaced, so callers see only this message and not
                // whether decryption or splitting failed.
                throw new Exception("开票参数配置错误，请联系管理员！");
            }
            finally
            {
                // This runs on success and on failure alike. After a failure the static fields
                // hold empty strings, or the parts parsed before the error.
                RequestUrl = reqUrl;
                ClientId = clientId;
                SecretCode = secretCode;
                TerminalNumber = terminalNumber;
            }

        }
        #endregion

        #region 广州税务接口

        /// <summary>
        /// 广州数电发票开票
        /// </summary>
        /// <param name="json"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static InvoicingResponse Invoicing(string json, string uid)
        {
            var InterfaceType = "D0101034";
            // The MD5 of SecretCode is the SM4 key for both the request and the reply, so both
            // directions must use the same secret.
            var md5 = NetUtils.Md5(SecretCode);
            //广州国税的国密规范
            var jsonContEx = GzHxECB(md5, json);
            // This repeats HxRequest, but it keeps the caller's uid and also reads JsonContPdf
            // from the response.
            var req = new GzEleInvoiceRequest();
            req.Api("api/third/gzhx/datamsg2");
            req.Json().
                Arg("ClientId", Convert.ToBase64String(Encoding.UTF8.GetBytes(ClientId))).
                Arg("InterfaceType", InterfaceType).
                Arg("Uid", uid).
                Add("JsonContEx", jsonContEx, false);
            // RequestUrl comes from InitParam; the api path set above is combined with it by the
            // base request class.
            var response = req.Request(RequestUrl);
            // Data carries the hex ciphertext that GzHxECB decrypts below.
            var jsonCont = (string)response.ResponseEntity.Data;
            //解密
            var jsonContReq = GzHxECB(md5, jsonCont, false);
            //版式文件
            var jsonContPdf = response.ResponseEntity.One<string>("JsonContPdf");
            var resP = JsonConvert.DeserializeObject<InvoicingResponse>(jsonContReq);
            // Any return code other than "0000" becomes an exception carrying the service's own
            // message.
            if (!"0000".Equals(resP.ReturnCode))
            {
                throw new Exception(resP.ReturnMessage);
            }
            resP.PdfData = jsonContPdf;
            return resP;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<InvoicingResponse> InvoicingAsync(string json, string uid)
        {
            // This moves the blocking call onto the thread pool. Exceptions from Invoicing surface
            // when the task is awaited.
            return await Task.Run(() => Invoicing(json, uid));
        }
        /// <summary>
        /// 广州数电发票开票结果查询
        /// </summary>
        /// <param name="uids"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static InvoicingResponse Query(params string[] uids)
        {
            // Each uid becomes an object, so uids "a","b" serialize to [{"Uid":"a"},{"Uid":"b"}].
            var contents = new List<object>();
            foreach (var item in uids)
            {
                dynamic v = new ExpandoObject();
                v.Uid = item;
                contents.Add(v);
            }
            var json = JsonConvert.SerializeObject(contents);
            var result = HxRequest(json, "D0101033");
            // The reply is parsed as a list, but only its first element is checked and returned.
            var resP = JsonConvert.DeserializeObject<List<InvoicingResponse>>(result)[0];
            if (!"0000".Equals(resP.ReturnCode))
            {
                throw new Exception(resP.ReturnMessage);
            }
            return resP;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<InvoicingResponse> QueryAsync(params string[] uids)
        {
            return await Task.Run(() => Query(uids));
        }
        /// <summary>
        /// 短信验证码缺失申请
        /// </summary>
        /// <param name="relateType"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SmsCodeResponse SmsCode(string relateType)
        {
            // ExpandoObject lets the payload's property names be set ad hoc. Json.NET serializes
            // it as a plain JSON object.
            dynamic data = new ExpandoObject();
            data.TerminalNumber = TerminalNumber;
            data.RelateType = relateType;
            data.SmsCodeManageType = "fw";

            var result = HxRequest(JsonConvert.SerializeObject(data), "CB020009");
            var resP = JsonConvert.DeserializeObject<SmsCodeResponse>(result);
            if (!"0000".Equals(resP.ReturnCode))
            {
                throw new Exception(resP.ReturnMessage);
            }
            return resP;
        }
        /// <summary>
        ///广州数电发票填写手机验证码缺失校验
        /// </summary>
        /// <param name="smsCode"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SmsCodeCheck(string smsCode)
        {
            dynamic data = new ExpandoObject();
            data.TerminalNumber = TerminalNumber;
            data.SmsCode = smsCode;
            // The method returns true only when the code is "0000" and throws otherwise, so it
            // never returns false.
            var result = HxRequest(JsonConvert.SerializeObject(data), "CB020006");
            var resP = JsonConvert.DeserializeObject<SmsCodeResponse>(result);
            if (!"0000".Equals(resP.ReturnCode))
            {
                throw new Exception(resP.ReturnMessage);
            }
            return true;
        }
        /// <summary>
        ///广州数电发票缺失授权登录
        /// </summary>
        /// <param name="optType"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AuthQRCodeResponse AuthQRCode(string optType)
        {
            dynamic data = new ExpandoObject();
            data.TerminalNumber = TerminalNumber;
            data.OptType = optType;
            // Unlike the other calls, no ReturnCode check is made here, so the caller must inspect
            // the response.
            return JsonConvert.DeserializeObject<AuthQRCodeResponse>(HxRequest(JsonConvert.SerializeObject(data), "CB020005"));
        }
        /// <summary>
        /// 广州b数电发票通过光广州云平台API获取二维码扫描的结果
        /// 前端需要定时轮询（状态已失效的情况下，依旧可以扫码，并且重新获取扫码结果） 允许循环调用10分钟
        /// </summary>
        /// <param name="optType"></param>
        /// <param name="authId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string QRCodeScanResult(string optType, string authId)
        {
            dynamic data = new ExpandoObject();
            data.TerminalNumber = TerminalNumber;
            data.OptType = optType;
            data.AuthId = authId;
            // Only the AuthResult field is returned. A completed login is reported as the Success
            // constant's value.
            return JsonConvert.DeserializeObject<JToken>(HxRequest(JsonConvert.SerializeObject(data), "CB020007")).Value<string>("AuthResult");
        }
        /// <summary>
        /// 广州数电发票获取登录状态
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string LoginStatus()
        {
            dynamic data = new ExpandoObject();
            data.TerminalNumber = TerminalNumber;
            // Like QRCodeScanResult, this returns AuthResult unchecked; it is null if the field is
            // absent.
            return JsonConvert.DeserializeObject<JToken>(HxRequest(JsonConvert.SerializeObject(data), "CB020001")).Value<string>("AuthResult");
        }

        #region 私有方法

        /// <summary>
        /// 加密请求并解密返回结果
        /// </summary>
        /// <param name="json"></param>
        /// <param name="interfaceType"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string HxRequest(string json, string interfaceType, string uid = "")
        {
            // This is the shared path for every call except Invoicing: encrypt, post, decrypt.
            var md5 = NetUtils.Md5(SecretCode);
            var jsonContEx = GzHxECB(md5, json);
            var req = new GzEleInvoiceRequest();
            req.Api("api/third/gzhx/datamsg2");
            req.Json().
                Arg("ClientId", Convert.ToBase64String(Encoding.UTF8.GetBytes(ClientId))).
                Arg("InterfaceType", interfaceType).
                Arg("Uid", string.IsNullOrWhiteSpace(uid) ? Guid.NewGuid().ToString().Replace("-", "") : uid).
                Add("JsonContEx", jsonContEx, false);
            var response = req.Request(RequestUrl);
            var jsonCont = (string)response.ResponseEntity.Data;
            //解密
            return GzHxECB(md5, jsonCont, false);
        }
        /// <summary>
        /// ECB模式下对sm4方式加解密
        /// </summary>
        /// <param name="key">秘钥</param>
        /// <param name="content">需要加解密值(不是密文和明文进行区分)</param>
        /// <param name="isEncrypt">是否需要加密</param>
        /// <param name="keyLength">秘钥长度类型</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GzHxECB(string key, string content, bool isEncrypt = true, int keyLength = 32)
        {
            // Both checks run before any conversion, so a bad key fails with a readable message
            // instead of an error from the hex parser.
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new Exception("秘钥不能为空！");
            }
            // The key is a hex string whose length must be a multiple of keyLength. With the
            // default of 32, a 32-character key becomes 16 bytes, the SM4 key size.
            if (key.Length % keyLength != 0)
            {
                throw new Exception("秘钥长度有误！");
            }
            var keyByte = ByteUtil.HexStrToBytes(key);
            byte[] InputData;
            // The direction decides the encoding. Plaintext goes in as UTF-8 bytes and ciphertext
            // as hex, mirroring the output below, so an encrypted value round-trips when passed
            // back with isEncrypt false.
            if (isEncrypt)
            {
                InputData = Encoding.UTF8.GetBytes(content);
            }
            else
            {
                InputData = ByteUtil.HexStrToBytes(content);
            }
            var OutputData = SM4Util.EncDecECB(keyByte, InputData, isEncrypt);
            // Encryption returns hex text that is safe to embed in JSON, and decryption returns
            // the UTF-8 string.
            return isEncrypt ? ByteUtil.ByteToHexString(OutputData, false) : System.Text.Encoding.UTF8.GetString(OutputData);
        }
        #endregion
        #endregion
    }
}
