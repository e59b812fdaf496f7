/*
 * Sends electronic medical-insurance voucher queries as JSON through a native transaction library
 * and maps the reply into a YBEcBaseInfo. EcQuery builds a shared request envelope plus a function
 * payload, serializes it, and passes it with the service address to NationEcTrans. The native call
 * returns a status string and fills a buffer with the JSON reply. A call succeeds only when the
 * status equals YBConstant.SUCCESS and the reply's code is "200"; otherwise GetEcErrMsg turns the
 * code into the exception text. Face-scan lookups chain two transactions, passing the authNo from
 * the first into the second.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// Stateless apart from the two static fields, so every query reads the address chosen once
    /// when the type is first used.
    /// </summary>
    public class GzOrgReadEc
    {
        //DLL调用地址
        public static string REQUEST_URL;

        /// <summary>
        /// Built lazily on the first failed call and reused for later ones.
        /// </summary>
        private static Dictionary<string, string> EcErrDict;

        /// <summary>
        /// Runs once per process before the first use of REQUEST_URL or EcQuery, so changes to the
        /// system parameter after that point are not picked up.
        /// </summary>
        static GzOrgReadEc()
        {
            REQUEST_URL = "http://127.0.0.1:60000/TRANS/";
            // A blank or whitespace-only parameter keeps the local default, and any other value
            // replaces it as given.
            string requestUrl = HisModule.HisParam(0, HisSysParam.SYS_PA_100273);
            if (!string.IsNullOrWhiteSpace(requestUrl))
            {
                REQUEST_URL = requestUrl;
            }
        }

        /// <summary>
        /// 医保电子凭证查询 2.2
        /// </summary>
        /// <param name="isFaceScan">是否是人脸识别 false: 不是扫脸挂号, true: 是扫脸挂号</param>
        /// <returns></returns>
        public static YBEcBaseInfo EcQuery(bool isFaceScan = false)
        {
            //上传参数
            Dictionary<string, object> inputDict = new Dictionary<string, object>();
            inputDict["hosId"] = His.his.YBHospitalCode;
            inputDict["transType"] = "EC";
            inputDict["funcName"] = "电子凭证基础信息查询";
            inputDict["funcId"] = "2.2";
            inputDict["version"] = "1.0";
            inputDict["cltMacAddr"] = "";
            // Fourteen digits from year down to second, in local time.
            inputDict["cltDateTime"] = DateTime.Now.ToString("yyyyMMddHHmmss");
            inputDict["bizRequestNo"] = null; // 调用查询功能点时无需填写

            Dictionary<string, object> funcInput = new Dictionary<string, object>();
            // With a face scan the payload carries faceFlag "1" and a fresh business sequence. The
            // plain path sends faceFlag "0" and no sequence.
            if (isFaceScan)
            {
                funcInput["hosId"] = His.his.YBHospitalCode;
                funcInput["busniessSeq"] = SnowflakeTool.NextId().ToString();
                funcInput["faceFlag"] = "1";
                funcInput["cardSecret"] = "";
                funcInput["opter"] = His.his.UserId.ToString();
                funcInput["opterName"] = His.his.UserName;
                funcInput["treDeptCode"] = His.his.DepartmentId;
                funcInput["treDeptName"] = His.his.DepartmentName;
                // Overrides the "2.2" set in the envelope, so this first face-scan request goes
                // out as function 9.4.
                inputDict["funcId"] = "9.4";

                inputDict["data"] = funcInput;
                string inputData = JsonConvert.SerializeObject(inputDict);

                //输出参数
                StringBuilder outData = new StringBuilder(2048);
                // outData has capacity 2048 for the native side to fill. The returned pointer is
                // read as an ANSI string and compared with YBConstant.SUCCESS below.
                string ret = Marshal.PtrToStringAnsi(NationEcTrans(REQUEST_URL, inputData, outData));

                JObject outDict = (JObject)JsonConvert.DeserializeObject(outData.ToString());

                //接口调用成功且 code == 200
                if (!string.Equals(YBConstant.SUCCESS, ret) || !"200".Equals(outDict.Value<string>("code")))
                {
                    // Both checks must pass. If the status is not SUCCESS while the reply still
                    // says "200", the exception text is the message mapped to "200". An unlisted
                    // code gives an exception with an empty message.
                    throw new Exception(GetEcErrMsg(outDict.Value<string>("code")));
                }
                // The authNo from this 9.4 reply is the only value carried into the second
                // request.
                JObject faceData = outDict.Value<JObject>("data");
                string authNo = faceData.Value<string>("authNo");

                // Reuses the same payload dictionary, overwriting earlier keys and adding authNo.
                // A new sequence is drawn, so the two requests never share one.
                funcInput["hosId"] = His.his.YBHospitalCode;
                funcInput["busniessSeq"] = SnowflakeTool.NextId().ToString();
                funcInput["authNo"] = authNo;
                funcInput["faceFlag"] = "1";
                funcInput["cardSecret"] = "";
                funcInput["opter"] = His.his.UserId.ToString();
                funcInput["opterName"] = His.his.UserName;
                funcInput["treDeptCode"] = His.his.DepartmentId;
                funcInput["treDeptName"] = His.his.DepartmentName;
                // The envelope is reused too, so only funcId and data differ from the first
                // request.
                inputDict["funcId"] = "5.2";
                inputDict["data"] = funcInput;

                inputData = JsonConvert.SerializeObject(inputDict);
                outData = new StringBuilder(2048);
                YBLogger.Log(GzOrgYbPlug.ID, "电子凭证扫脸查询:请求参数", "", "请求数据 " + inputData);
                // A fresh 2048 buffer is passed so that nothing left from the 9.4 reply can be
                // read back. Only this second exchange is logged, not the 9.4 call.
                ret = Marshal.PtrToStringAnsi(NationEcTrans(REQUEST_URL, inputData, outData));
                YBLogger.Log(GzOrgYbPlug.ID, "电子凭证扫脸查询:请求参数", "", "返回数据 " + ret);

                outDict = (JObject)JsonConvert.DeserializeObject(outData.ToString());
                YBLogger.Log(GzOrgYbPlug.ID, "电子凭证扫脸查询:请求参数", "", "返回结果 " + outData.ToString());

                //接口调用成功且 code == 200
                if (!string.Equals(YBConstant.SUCCESS, ret) || !"200".Equals(outDict.Value<string>("code")))
                {
                    throw new Exception(GetEcErrMsg(outDict.Value<string>("code")));
                }
                //电子凭证信息
                YBEcBaseInfo faceInfo = new YBEcBaseInfo();
                // The token fields come from the 5.2 reply, not the 9.4 one.
                faceData = outDict.Value<JObject>("data");
                faceInfo.EcToken = faceData.Value<string>("ecToken");
                faceInfo.UserName = faceData.Value<string>("userName");
                faceInfo.IdNo = faceData.Value<string>("idNo");
                faceInfo.IdType = faceData.Value<string>("idType");
                faceInfo.EcQrCode = faceData.Value<string>("ecQrCode");
                faceInfo.InsuOrg = faceData.Value<string>("insuOrg");
                return faceInfo;
            }

            // funcId stays "2.2" from the envelope. This payload has no busniessSeq or authNo.
            funcInput["hosId"] = His.his.YBHospitalCode;
            funcInput["faceFlag"] = "0";
            funcInput["cardSecret"] = "";
            funcInput["opter"] = His.his.UserId.ToString();
            funcInput["opterName"] = His.his.UserName;
            funcInput["treDeptCode"] = His.his.DepartmentId;
            funcInput["treDeptName"] = His.his.DepartmentName;

            inputDict["data"] = funcInput;
            // bizRequestNo is serialized with its null value still in the JSON.
            string inputData2 = JsonConvert.SerializeObject(inputDict);
            StringBuilder outData2 = new StringBuilder(2048);
            YBLogger.Log(GzOrgYbPlug.ID, "2.2电子凭证详细查询:请求参数", "", "请求数据 " + inputData2);
            // The exchange is logged in three steps: the request, the status string, then the raw
            // reply.
            string ret2 = Marshal.PtrToStringAnsi(NationEcTrans(REQUEST_URL, inputData2, outData2));
            YBLogger.Log(GzOrgYbPlug.ID, "2.2电子凭证详细查询:请求参数", "", "返回数据 " + ret2);

            JObject outDict2 = (JObject)JsonConvert.DeserializeObject(outData2.ToString());
            YBLogger.Log(GzOrgYbPlug.ID, "2.2电子凭证详细查询:请求参数", "", "返回结果 " + outData2.ToString());

            //接口调用成功且 code == 200
            if (!string.Equals(YBConstant.SUCCESS, ret2) || !"200".Equals(outDict2.Value<string>("code")))
            {
                // Same rule as the face-scan steps: the native status and the reply code "200"
                // must both hold.
                throw new Exception(GetEcErrMsg(outDict2.Value<string>("code")));
            }
            //电子凭证信息
            YBEcBaseInfo info = new YBEcBaseInfo();
            // If the reply lacks "ecToken" or any other of these fields, that property is left
            // null.
            JObject data = outDict2.Value<JObject>("data");
            info.EcToken = data.Value<string>("ecToken");
            info.UserName = data.Value<string>("userName");
            info.IdNo = data.Value<string>("idNo");
            info.IdType = data.Value<string>("idType");
            info.EcQrCode = data.Value<string>("ecQrCode");
            info.InsuOrg = data.Value<string>("insuOrg");
            return info;
        }

        /// <summary>
        /// 获取错误信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private static string GetEcErrMsg(string code)
        {
            // The table is created on first use only. After that the same instance serves every
            // lookup.
            if (EcErrDict == null)
            {
                EcErrDict = new Dictionary<string, string>()
                {
                    { "200", "业务逻辑限制,该功能需二次确认后通过!"},
                    { "54114","电子凭证码已被使用!"},
                    { "54504","电子凭证码账户不存在！"},
                    { "110007","电子凭证账户不存在!" },
                    { "345008","对方账户不存在!" },
                    { "344008","个人账户不存在!" },
                    { "54302","电子凭证码格式不正确!" },
                    { "107010","密码错误!" },
                    { "107011","密码错误次数达到上限，请锁定!" },
                    { "109007","个人账户不存在!" },
                    { "107007","个人账户不存在!" },
                    { "44205","身份证已存在,不能激活!" },
                    { "44005","身份证号码和姓名与个人账户不一致!" },
                    { "44301","使用条款未确认!" },
                    { "44007","查询参保人不存在!" },
                    { "44206","身份证无效:验证不合法!" },
                    { "107005","个人账号已失效!" },
                    { "330001","二维码无效!" },
                    { "383302","查询人员与就诊人不一致!" },
                    { "383303","就诊凭证已被重新申请，请使用最新申请的就诊凭证!" },
                    { "111631","挂失失败，不存在有效电子凭证账户!" },
                    { "111636","挂失失败,账户余额或者金额异动!" },
                    { "111638","取消挂失失败，不存在有效电子凭证账户!" },
                    { "108111","冻结失败，不存在有效电子凭证账户!" },
                    { "108116","冻结失败，账户有余额或者金额异动!" },
                    { "108118","解冻失败，不存在有效电子凭证账户!" },
                    { "110140","密码锁定失败，不存在有效电子凭证账户!" },
                    { "108331","注销失败，账户有余额或者资金异动!" },
                    { "108339","注销失败，不存在有效电子凭证账户!" },
                    { "108102","更新账户信息失败，电子凭证账户无更新权限!" },
                    { "39998","未知错误，系统异常或外网请求被第三方防火墙拦截!" },
                    { "ERR_CODE_32","电子凭证交易失败!" },
                    { "ERR_CODE_33","电子凭证交易失败!" },
                    { "ERR_CODE_34","电子凭证交易失败!" },
                    { "ERR_CODE_35","电子凭证交易失败!" },
                    { "ERR_CODE_36","电子凭证交易失败!" },
                    { "ERR_CODE_37","电子凭证交易失败!" },
                    { "ERR_CODE_38","电子凭证交易失败!" },
                    { "ERR_CODE_39","电子凭证交易失败!" },
                    { "ERR_CODE_40","电子凭证交易失败!" },
                    { "ERR_CODE_41","电子凭证交易失败!" },
                    { "ERR_CODE_42","电子凭证交易失败!" },
                    { "ERR_CODE_43","电子凭证交易失败!" },
                    { "ERR_CODE_44","电子凭证交易失败!" },
                    { "ERR_CODE_45","电子凭证交易失败!" },
                    { "ERR_CODE_46","电子凭证交易失败!" },
                    { "ERR_CODE_47","电子凭证交易失败!" },
                    { "ERR_CODE_48","电子凭证交易失败!" },
                    { "ERR_CODE_49","电子凭证交易失败!" },
                    { "ERR_CODE_50","电子凭证交易失败!" },
                    { "ERR_CODE_51","电子凭证交易失败!" },
                    { "ERR_CODE_52","电子凭证交易失败!" },
                    { "ERR_CODE_53","电子凭证交易失败!" },
                    { "ERR_CODE_54","电子凭证交易失败!" },
                    { "ERR_CODE_55","电子凭证交易失败!" },
                };
            }
            // Codes that are not in the table return an empty string, so callers get an exception
            // with no message instead of a lookup failure.
            if (!EcErrDict.ContainsKey(code))
                return "";
            return EcErrDict[code];
        }

        /// <summary>
        /// The library path is relative to the process's DLL search location. Strings are
        /// marshalled as ANSI with StdCall, and the IntPtr result is the status text that callers
        /// convert with PtrToStringAnsi.
        /// </summary>
        [DllImport("Libs/NationECCode.dll", EntryPoint = "NationEcTrans", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        static extern IntPtr NationEcTrans(string requestUrl, string inputData, StringBuilder outData);
    }
}
