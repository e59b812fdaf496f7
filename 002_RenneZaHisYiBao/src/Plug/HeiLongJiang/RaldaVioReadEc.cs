/*
 * Sends electronic medical-insurance credential requests through the native NationEcTrans export
 * and turns the JSON reply into a YBEcBaseInfo. The static constructor fixes the endpoint before
 * first use. EcQuery builds a request envelope and a handlerInfo dictionary, serializes them, and
 * passes them with a 2048-capacity output buffer to the native call. Every call must return code
 * "0" and a reply whose infcode is "0". The face-scan flow makes two calls in a fixed order,
 * because the second needs the certno from the first reply; the plain flow makes one. GetEcErrMsg
 * turns face-scan infcodes into readable messages from a lazily built table.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using RenneZa.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using static RenneZa.His.YiBao.Plug.HeiLongJiang.RaldaVioYbPlug;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang {
    /// <summary>
    /// 医保对接插件
    /// </summary>
    public class RaldaVioReadEc {

        /// <summary>
        /// Endpoint passed to every native call; it is public and static, so other code can change
        /// it after the static constructor has run.
        /// </summary>
        public static string REQUEST_URL;

        /// <summary>
        /// Runs once, before the class is first used: the looked-up default is replaced only by a
        /// configured value that is not blank, so an empty or whitespace-only parameter keeps the
        /// default.
        /// </summary>
        static RaldaVioReadEc() {
            REQUEST_URL = StringTable.StringLookup.Lookup(238392);
            var workUrl = HisModule.HisParam(0, HisSysParam.SYS_PA_100273, "", false);
            if (!string.IsNullOrWhiteSpace(workUrl)) {
                REQUEST_URL = workUrl;
            }
        }

        /// <summary>
        /// 扫码医保二维码
        /// </summary>
        public static YBEcBaseInfo EcQuery(bool isFaceScan = false) {
            // Receives the fields read from handlerInfo in the last reply; isFaceScan picks the
            // two-call or the one-call flow, and any failure is thrown as Exception instead of
            // returning a partial result.
            YBEcBaseInfo qecr = new YBEcBaseInfo();

            // Shared request envelope: invokeInfCode starts as "ecQuery" and is overwritten in the
            // face-scan flow, requestTime uses local time to the second, and effectiveEnv
            // serializes as JSON null.
            var jsonParams = new Dictionary<string, object>() {
                {"medInsOrgCode", RenneZa.His.Common.His.his.YBHospitalCode },
                {"requestType", "query" },
                {"requestMethod", "invokeMedIns" },
                {"invokeInfCode", "ecQuery" },
                {"insBizCode", "1" },
                {"invokeParam", "" },
                {"requestTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                {"effectiveEnv", null}
            };

            // Holds operator and department fields from the current session; in the face-scan flow
            // the same dictionary is reused, so keys set for the first call stay in place unless
            // overwritten.
            var handlerInfo = new Dictionary<string, object>();
            if (isFaceScan) {
                handlerInfo["medInsOrgCode"] = RenneZa.His.Common.His.his.YBHospitalCode;
                // Each call gets a new sequence ID from SnowflakeTool, so the two face-scan calls
                // never share one.
                handlerInfo["operSeq"] = SnowflakeTool.NextId().ToString();
                handlerInfo["czbh"] = "149985";
                handlerInfo["czmc"] = "";
                handlerInfo["czybh"] = RenneZa.His.Common.His.his.UserId.ToString();
                handlerInfo["czyxm"] = RenneZa.His.Common.His.his.UserName;
                handlerInfo["czksmc"] = RenneZa.His.Common.His.his.DepartmentName;
                handlerInfo["czksbh"] = RenneZa.His.Common.His.his.DepartmentId;
                // The first face-scan step uses an interface code read from the string table in
                // place of "ecQuery".
                jsonParams["invokeInfCode"] = StringTable.StringLookup.Lookup(239826);
                jsonParams["handlerInfo"] = handlerInfo;

                var jsonParam = JsonConvert.SerializeObject(jsonParams);

                // The native side writes its JSON reply into this buffer, and PtrToStringAnsi
                // reads the returned pointer as an ANSI return-code string.
                StringBuilder outputData = new StringBuilder(2048);
                var returnCode = Marshal.PtrToStringAnsi(NationEcTrans(REQUEST_URL, jsonParam, outputData));

                // The reply is parsed before the return code is checked, so output that is not
                // JSON raises a parse exception instead of the mapped message.
                var resultJson = JObject.Parse(outputData.ToString());
                // Both checks must pass. For example, infcode "1014" throws the message telling
                // the user to fetch a new QR code, and an unlisted infcode throws the generic
                // unknown-error text.
                if (!"0".Equals(returnCode) || !"0".Equals(resultJson.Value<string>("infcode"))) {
                    throw new Exception(GetEcErrMsg(resultJson.Value<string>("infcode")));
                }

                var ps = resultJson.Value<JObject>("handlerInfo");
                // The certificate number from the first reply is what links the second,
                // facial-check call to the same person.
                string idNo = ps.Value<string>("certno");

                // Refills the reused dictionary with a fresh operSeq and adds certno; the
                // interface code switches to the fixed facial-check code below.
                handlerInfo["medInsOrgCode"] = RenneZa.His.Common.His.his.YBHospitalCode;
                handlerInfo["operSeq"] = SnowflakeTool.NextId().ToString();
                handlerInfo["certno"] = idNo;
                handlerInfo["czbh"] = "149985";
                handlerInfo["czmc"] = "";
                handlerInfo["czybh"] = RenneZa.His.Common.His.his.UserId.ToString();
                handlerInfo["czyxm"] = RenneZa.His.Common.His.his.UserName;
                handlerInfo["czksmc"] = RenneZa.His.Common.His.his.DepartmentName;
                handlerInfo["czksbh"] = RenneZa.His.Common.His.his.DepartmentId;
                jsonParams["invokeInfCode"] = "ecSignUpBeginFacialCheck";
                jsonParams["handlerInfo"] = handlerInfo;
                jsonParam = JsonConvert.SerializeObject(jsonParams);

                // A new buffer ensures the second reply is never read back over text left from the
                // first.
                outputData = new StringBuilder(2048);
                // Input, return code and raw reply are logged around the call, so a failed step
                // can be traced from the log.
                YBLogger.Log(ID, "CloseTrade", "", "传入参数：" + jsonParam);
                returnCode = Marshal.PtrToStringAnsi(NationEcTrans(REQUEST_URL, jsonParam, outputData));
                YBLogger.Log(ID, "CloseTrade", "", "传出代码：" + returnCode);
                resultJson = JObject.Parse(outputData.ToString());
                YBLogger.Log(ID, "CloseTrade", "", "传出结果：" + outputData.ToString());
                if (!"0".Equals(returnCode) || !"0".Equals(resultJson.Value<string>("infcode"))) {
                    throw new Exception(GetEcErrMsg(resultJson.Value<string>("infcode")));
                }
                // Missing keys give null fields; EcToken comes from trans_no, EcQrCode from
                // faceAuthQrcode and InsuOrg from med_type.
                ps = resultJson.Value<JObject>("handlerInfo");
                qecr.EcToken = ps.Value<string>("trans_no");
                qecr.UserName = ps.Value<string>("psn_name");
                qecr.IdNo = ps.Value<string>("certno");
                qecr.IdType = ps.Value<string>("certtype");
                qecr.EcQrCode = ps.Value<string>("faceAuthQrcode");
                qecr.InsuOrg = ps.Value<string>("med_type");
                qecr.IsFaceScan = true;
            } else {
                // The plain flow sends no operSeq or certno and keeps invokeInfCode as "ecQuery".
                handlerInfo["medInsOrgCode"] = RenneZa.His.Common.His.his.YBHospitalCode;
                handlerInfo["czbh"] = "149985";
                handlerInfo["czmc"] = "";
                handlerInfo["czybh"] = RenneZa.His.Common.His.his.UserId.ToString();
                handlerInfo["czyxm"] = RenneZa.His.Common.His.his.UserName;
                handlerInfo["czksmc"] = RenneZa.His.Common.His.his.DepartmentName;
                handlerInfo["czksbh"] = RenneZa.His.Common.His.his.DepartmentId;
                jsonParams["handlerInfo"] = handlerInfo;

                var jsonParam = JsonConvert.SerializeObject(jsonParams);

                StringBuilder outputData = new StringBuilder(2048);
                YBLogger.Log(ID, "ecQuery", "", "传入参数：" + jsonParam);
                var returnCode = Marshal.PtrToStringAnsi(NationEcTrans(REQUEST_URL, jsonParam, outputData));
                YBLogger.Log(ID, "ecQuery", "", "传出代码：" + returnCode);
                var resultJson = JObject.Parse(outputData.ToString());
                YBLogger.Log(ID, "ecQuery", "", "传出结果：" + outputData.ToString());
                if (!"0".Equals(returnCode) || !"0".Equals(resultJson.Value<string>("infcode"))) {
                    // Unlike the face-scan flow, the message comes straight from the reply's
                    // err_msg and not from the code table.
                    throw new Exception(resultJson.Value<string>("err_msg"));
                }

                var ps = resultJson.Value<JObject>("handlerInfo");
                qecr.EcToken = ps.Value<string>("trans_no");
                qecr.UserName = ps.Value<string>("psn_name");
                qecr.IdNo = ps.Value<string>("certno");
                qecr.IdType = ps.Value<string>("certtype");
                qecr.EcQrCode = ps.Value<string>("faceAuthQrcode");
                qecr.InsuOrg = ps.Value<string>("med_type");
                // Records which flow filled the result so callers can tell a face-scan result
                // apart.
                qecr.IsFaceScan = false;
            }

            return qecr;
        }

        /// <summary>
        /// Cache filled on the first GetEcErrMsg call and kept for the life of the process.
        /// </summary>
        private static Dictionary<string, string> EcErrDict;
        private static string GetEcErrMsg(string code) {
            if (EcErrDict == null) {
                EcErrDict = new Dictionary<string, string>() {
                            {"0", "请求成功"},
                            {"1000", "系统出错，请联系开发商"},
                            {"1001", "系统出错，请联系开发商"},
                            {"1002", "系统出错，请联系开发商"},
                            {"1003", "系统出错，请联系开发商"},
                            {"1004", "系统出错，请联系开发商"},
                            {"1005", "医疗机构编码格式错误，请联系开发商"},
                            {"1006", "医疗机构不存在，请联系开发商"},
                            {"1007", "医疗机构未开通该功能，请联系开发商"},
                            {"1008", "调用方法错误（参数错误等），请联系开发商"},
                            {"1009", "规则未维护，请联系开发商"},
                            {"1010", "未登录"},
                            {"1011", "调用编码错误，请联系开发商"},
                            {"1012", "网络异常，请稍后重试或联系开发商"},
                            {"1013", "调用超时，请联系开发商"},
                            {"1014", "请重新获取二维码，再进行扫码"},
                            {"1015", "人员信息不一致"},
                            {"1016", "交易不存在，请重新获取二维码"},
                            {"1017", "已取消的交易不能再进行结算，请重新获取二维码"},
                            {"1018", "医保业务主键验证错误，请联系开发商"},
                            {"1019", "交易结果错误，请联系开发商"},
                            {"1020", "该医疗机构当日没有结算交易记录，请联系开发商"},
                            {"1021", "接口未维护，请联系开发商"},
                            {"1022", "接口驱动错误，请联系开发商"},
                            {"1023", "接口终端验证错误，请联系开发商"},
                            {"1024", "疑似操作交易，请联系开发商"},
                            {"1025", "模拟数据文件缺失"},
                            {"1026", "模拟交易交易结果错误"},
                            {"1027", "交易重复请求，请勿重复操作"},
                            {"1028", "具体异常请联系开发商"},
                            {"1029", "无该时间段交易记录"},
                            {"1030", "该医疗机构付款码功能未启用"},
                            {"1031", "参数错误"},
                            {"1032", "该收单机构未配置账单路径"},
                            {"1033", "具体异常请联系开发商"},
                            {"1034", "挂号信息为无效"},
                            {"1035", "就诊信息为无效"},
                            {"1036", "该医疗机构没有待结算的交易记录，请联系开发商"},
                            {"1037", "业务操作错误，具体提供返回信息联系开发商"},
                            {"1038", "业务操作错误，具体提供返回信息联系开发商"},
                            {"1039", "平台请求错误，具体提供返回信息联系开发商"},
                            {"1040", "业务操作错误，具体提供返回信息联系开发商"},
                            {"1041", "业务操作错误，请联系开发商"},
                            {"1042", "标识已使用"},
                            {"1043", "标识已使用"},
                            {"1044", "标识已使用"},
                            {"1045", "标识已使用"},
                            {"1046", "操作员姓名视同"},
                            {"1047", "操作员ID已存在"},
                            {"1048", "操作员姓名已存在"},
                            {"1049", "病区编码不存在"},
                            {"1050", "操作员编码不存在"},
                            {"1051", "操作员编码/操作员名称/科室名称/科室编码为一组,置业为空"},
                            {"1052", "操作员编码/操作员名称/科室名称/科室编码为一组,不能部分为空"},
                            {"1053", "身份属性不能为空"},
                           };
            }
            // Codes missing from the table, such as "2000", return the generic unknown-call-error
            // text instead of throwing KeyNotFoundException.
            if (!EcErrDict.ContainsKey(code)) {
                return "未知调用错误";
            }
            return EcErrDict[code];
        }

        /// <summary>
        /// Loaded from the Libs folder by relative path with StdCall and ANSI strings; the reply is
        /// written into outData, whose capacity the caller sets before the call (2048 here).
        /// </summary>
        [DllImport("Libs/NationECCode.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr NationEcTrans(string requestUrl, [In, MarshalAs(UnmanagedType.LPStr)]string inputData, [Out] StringBuilder outData);
    }
}

#pragma warning restore 1591
