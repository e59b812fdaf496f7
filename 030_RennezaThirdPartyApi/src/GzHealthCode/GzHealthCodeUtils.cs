/*
 * Sends patient registration, identity verification, verify-link, verify-result, update and cancel
 * requests for the Guangzhou health code through a native DLL, and copies some results to a local
 * service. Each public method builds a header with RequestHead from the static configuration
 * fields and one clock reading. It stamps a fresh hyphen-free id, and in most cases a formatted
 * date, on the payload. It then serializes header plus payload to JSON and passes it to
 * VirtualCardTrans, which writes the JSON reply into a StringBuilder. Registration, verification,
 * update and cancel throw unless both the native return string and the reply code match fixed
 * values; registration and verification then post the reply, and update posts its request, to the
 * service.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Api.GzHealthCode.Request;
using RenneZa.ThirdParty.Api.GzHealthCode.Response;
using RenneZa.ThirdParty.Api.Util;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Api.GzHealthCode
{
    /// <summary>
    /// 广州健康码工具类
    /// </summary>
    public class GzHealthCodeUtils
    {
        /// <summary>
        /// 应用ID
        /// </summary>
        public static string APP_ID = string.Empty;

        /// <summary>
        /// 秘钥
        /// </summary>
        public static string PASSWORD_KEY = string.Empty;

        /// <summary>
        /// 应用终端ID
        /// </summary>
        public static string TERM_ID = string.Empty;

        /// <summary>
        /// 接口版本
        /// </summary>
        public static string VERSION = string.Empty;

        /// <summary>
        /// 请求地址
        /// </summary>
        public static string REQUEST_URL = string.Empty;

        /// <summary>
        /// 校验电子卡VirtualCardChk.dll文件，调用相应方法返回结果
        /// </summary>
        /// <param name="requestUrl"></param>
        /// <param name="inputData"></param>
        /// <param name="outData"></param>
        /// <returns></returns>
        [DllImport("Libs/VirtualCardChk.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private extern static IntPtr VirtualCardTrans(string requestUrl, string inputData, System.Text.StringBuilder outData);

        /// <summary>
        /// 公共请求头部信息
        /// </summary>
        /// <param name="requestMethod"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static GzRequestHead RequestHead(string requestMethod, DateTime dateTime)
        {
            // Reads the static fields at call time, so they must be assigned before the first
            // request; while unset they go out as empty strings. DigestType and EncryptionType are
            // fixed to "1" and "2" for every method.
            return new GzRequestHead
            {
                Method = requestMethod,
                AppId = APP_ID,
                PwdKey = PASSWORD_KEY,
                TermId = TERM_ID,
                Version = VERSION,
                //时间戳，广州健康码使用13位精确到毫秒的时间戳 
                TimeStamp = DateTimeUtil.DateTimeToLongTimeStamp(dateTime).ToString(),
                DigestType = "1",
                EncryptionType = "2"
            };
        }

        /// <summary>
        /// 就诊人注册
        /// </summary>
        /// <param name="register"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static async Task<RegisterResponse> PatientRegiest(RegisterRequest register)
        {
            // One clock reading feeds both the header timestamp and the payload's date string, so
            // the two always describe the same instant.
            DateTime dateTime = DateTimeUtil.GetNowDate();
            GzRequestHead request = RequestHead("PatientRegiest", dateTime);
            // These three codes overwrite whatever the caller set, so every registration goes out
            // with the same authorization, application and ID-type values.
            register.AuthType = "1";//授权方式
            register.ApplyType = "0"; //申办方式
            register.IdType = "1";//证件类型
            // Hyphens are stripped from the new id's text, so the request carries it as one
            // unbroken token; each call generates a fresh id.
            register.Uuid = UuidHelper.NewUuid().ToString().Replace("-", "");
            register.CreateDate = DateTimeUtil.DateFormatString(dateTime, DateTimeUtil.DateFormatLong);
            request.RequestContent = register;

            // The payload sits in the header's RequestContent, so the serialized JSON nests it
            // inside the header object.
            var reqResultJson = JsonConvert.SerializeObject(request);
            // The marshaler hands the DLL a buffer sized to this capacity of 1024 characters for
            // its reply, and copies the written text back into outData after the call.
            var outData = new StringBuilder(1024);
            // The returned pointer is read as an ANSI string and used only as the call's status;
            // the reply JSON itself comes from outData.
            string reqRusult = Marshal.PtrToStringAnsi(VirtualCardTrans(REQUEST_URL, reqResultJson, outData));
            var reqResult = JsonConvert.DeserializeObject<RegisterResponse>(outData.ToString());
            // Both checks must pass: a native status other than "-100" or a reply Code other than
            // "200" throws with the reply's Message, and nothing is saved. If outData is empty,
            // deserialization yields null and reading Code throws a NullReferenceException
            // instead.
            if (!"-100".Equals(reqRusult) || !"200".Equals(reqResult.Code)) { throw new Exception(reqResult.Message); }

            //保存申请记录
            await SaveGzHealthCodeVerifyInfo(reqResult);

            // Reached only after both checks pass and the save to the service finishes; a failed
            // save surfaces as an exception instead.
            return reqResult;
        }

        /// <summary>
        /// 就诊人身份核验
        /// </summary>
        /// <param name="verify"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static async Task<HealthCodeVerifyResponse> HealthCodeVerify(HealthCodeVerifyRequest verify)
        {
            DateTime dateTime = DateTimeUtil.GetNowDate();
            GzRequestHead request = RequestHead("HealthCodeVerify", dateTime);
            verify.Uuid = UuidHelper.NewUuid().ToString().Replace("-", "");
            verify.CreateDate = DateTimeUtil.DateFormatString(dateTime, DateTimeUtil.DateFormatLong);
            // Unlike registration, the caller's verification fields are sent unchanged apart from
            // the id and date.
            request.RequestContent = verify;

            var reqResultJson = JsonConvert.SerializeObject(request);
            var outData = new StringBuilder(1024);
            string reqRusult = Marshal.PtrToStringAnsi(VirtualCardTrans(REQUEST_URL, reqResultJson, outData));
            var reqResult = JsonConvert.DeserializeObject<HealthCodeVerifyResponse>(outData.ToString());
            // Same double check as registration; on success the reply, not the request, is saved,
            // so its fields must match the names SaveGzHealthCodeVerifyInfo reads.
            if (!"-100".Equals(reqRusult) || !"200".Equals(reqResult.Code)) { throw new Exception(reqResult.Message); }

            //保存申请记录
            await SaveGzHealthCodeVerifyInfo(reqResult);

            return reqResult;
        }

        /// <summary>
        /// 创建三要素核验链接
        /// </summary>
        /// <param name="verify"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static AuthVerifyLinkResponse CreateAuthVerifyLink(AuthVerifyLinkRequest verify)
        {
            DateTime dateTime = DateTimeUtil.GetNowDate();
            GzRequestHead request = RequestHead("CreateAuthorizationCodeVerifyLink", dateTime);
            verify.Uuid = UuidHelper.NewUuid().ToString().Replace("-", "");
            verify.CreateDate = DateTimeUtil.DateFormatString(dateTime, DateTimeUtil.DateFormatLong);
            request.RequestContent = verify;

            var reqResultJson = JsonConvert.SerializeObject(request);
            var outData = new StringBuilder(1024);
            // The native status string is not read here, and the parsed reply is returned without
            // checking its Code, so callers must inspect it themselves; nothing is saved locally.
            VirtualCardTrans(REQUEST_URL, reqResultJson, outData);
            return JsonConvert.DeserializeObject<AuthVerifyLinkResponse>(outData.ToString());
        }

        /// <summary>
        /// 三要素核验结果查询
        /// </summary>
        /// <param name="subUrl"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static AuthVerifyLinkResponse AuthVerifyReuslt(string subUrl)
        {
            DateTime dateTime = DateTimeUtil.GetNowDate();
            GzRequestHead request = RequestHead("GetHealthCodeVerifyResult", dateTime);
            // The request carries only the new id and no date; the lookup target comes from
            // subUrl, which is appended directly to REQUEST_URL, so it must include any separator
            // it needs.
            AuthVerifyResultRequest verify = new AuthVerifyResultRequest();
            verify.Uuid = UuidHelper.NewUuid().ToString().Replace("-", "");
            request.RequestContent = verify;

            var reqResultJson = JsonConvert.SerializeObject(request);
            var outData = new StringBuilder(1024);
            string reqRusult = Marshal.PtrToStringAnsi(VirtualCardTrans($"{REQUEST_URL}{subUrl}", reqResultJson, outData));
            // The reply is parsed as AuthVerifyLinkResponse, the same shape as the link reply, and
            // returned without checking reqRusult or its Code.
            return JsonConvert.DeserializeObject<AuthVerifyLinkResponse>(outData.ToString());
        }

        /// <summary>
        /// 修改就诊人信息
        /// </summary>
        /// <param name="update"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static async Task<bool> UpdatePatientHealthInfo(UpdateRegisterRequest update)
        {
            DateTime dateTime = DateTimeUtil.GetNowDate();
            GzRequestHead request = RequestHead("UpdatePatientRegiest", dateTime);
            update.Uuid = UuidHelper.NewUuid().ToString().Replace("-", "");
            // Update and cancel stamp UpdateDate rather than CreateDate.
            update.UpdateDate = DateTimeUtil.DateFormatString(dateTime, DateTimeUtil.DateFormatLong);
            request.RequestContent = update;

            var reqResultJson = JsonConvert.SerializeObject(request);
            var outData = new StringBuilder(1024);
            string reqRusult = Marshal.PtrToStringAnsi(VirtualCardTrans(REQUEST_URL, reqResultJson, outData));
            var reqResult = JsonConvert.DeserializeObject<UpdateRegisterResponse>(outData.ToString());
            // Once both checks pass, the local record is updated from the request values the
            // caller sent; the reply is used only for its status.
            if (!"-100".Equals(reqRusult) || !"200".Equals(reqResult.Code)) { throw new Exception(reqResult.Message); }

            //修改就诊人信息
            await UpdateGzHealthCodeInfo(update);

            // true is the only value returned; every failure path throws instead.
            return true;
        }

        /// <summary>
        /// 注销就诊人
        /// </summary>
        /// <param name="update"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static bool CanclePatientRegister(CancleRegisterRequest update)
        {
            DateTime dateTime = DateTimeUtil.GetNowDate();
            GzRequestHead request = RequestHead("CancleRegisterInfo", dateTime);
            update.Uuid = UuidHelper.NewUuid().ToString().Replace("-", "");
            update.UpdateDate = DateTimeUtil.DateFormatString(dateTime, DateTimeUtil.DateFormatLong);
            request.RequestContent = update;

            var reqResultJson = JsonConvert.SerializeObject(request);
            var outData = new StringBuilder(1024);
            string reqRusult = Marshal.PtrToStringAnsi(VirtualCardTrans(REQUEST_URL, reqResultJson, outData));
            // The generic Response type is enough because only Code and Message are read, and no
            // local record changes after cancellation.
            var reqResult = JsonConvert.DeserializeObject<Response.Response>(outData.ToString());
            if (!"-100".Equals(reqRusult) || !"200".Equals(reqResult.Code)) { throw new Exception(reqResult.Message); }
            return true;
        }

        /// <summary>
        /// 保存广州健康码核验结果
        /// </summary>
        /// <param name="reqResult"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static async Task SaveGzHealthCodeVerifyInfo(dynamic reqResult)
        {
            try
            {
                // reqResult is dynamic, so each property below is resolved at run time on
                // whichever reply type was passed; a reply lacking one throws, and the catch
                // rewraps that error. The keys are the field names the service endpoint receives.
                Dictionary<object, object> demo = new Dictionary<object, object>();
                demo["GzCodeID"] = reqResult.PatientId;
                // IdCard fills both PersonID and CertificateNo.
                demo["PersonID"] = reqResult.IdCard;
                demo["NameText"] = reqResult.Name;
                demo["SexID"] = reqResult.Sex;
                demo["CertTypeID"] = reqResult.IdType;
                demo["CertificateNo"] = reqResult.IdCard;
                demo["TelText"] = reqResult.Mobilephone;
                demo["NationID"] = reqResult.Nation;
                demo["BirthYear"] = reqResult.Birthday;
                demo["AddressText"] = reqResult.Address;
                demo["JobText"] = reqResult.WorkUnit;

                // The dictionary is posted as JSON; awaiting the post lets a network or service
                // failure reach the catch below.
                await ServiceRequestV2.Post("Api/VisitCard/TakeGzHealthCodeChk").Json()
                    .AddDataValues(demo).RequestAsync();
            }
            catch (Exception ex)
            {
                // The new exception carries only the prefixed message text and does not set the
                // original as InnerException.
                throw new Exception($"保存广州健康码核验结果失败:{ex.Message}");
            }
        }

        /// <summary>
        /// 保存就诊人信息
        /// </summary>
        /// <param name="reqResult"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static async Task UpdateGzHealthCodeInfo(UpdateRegisterRequest reqResult)
        {
            try
            {
                // Only the editable fields are sent, matched by GzCodeID, which the caller must
                // set on the request; name and ID number are not part of the update.
                Dictionary<object, object> demo = new Dictionary<object, object>();
                demo["GzCodeID"] = reqResult.GzCodeID;
                demo["SexID"] = reqResult.Sex;
                demo["TelText"] = reqResult.Mobilephone;
                demo["NationID"] = reqResult.Nation;
                demo["BirthYear"] = reqResult.Birthday;
                demo["AddressText"] = reqResult.Address;
                demo["JobText"] = reqResult.WorkUnit;
                await ServiceRequestV2.Post("Api/VisitCard/UpdateGzCodeInfo").Json()
                    .AddDataValues(demo).RequestAsync();
            }
            catch (Exception ex)
            {
                // Same rewrapping as the save path, with its own prefix.
                throw new Exception($"更新广州健康码信息失败:{ex.Message}");
            }
        }
    }
}
