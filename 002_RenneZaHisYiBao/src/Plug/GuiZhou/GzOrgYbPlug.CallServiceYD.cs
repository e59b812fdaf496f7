/*
 * Builds, sends and logs insurance-centre transactions, and loads the connection settings they
 * use. Init reads the stored parameter row for ID into the local address, an optional three-entry
 * remote address table, an optional upload-centre address, keys and area codes; it resets the
 * context's call counter and signs in. InitBuss later switches URL between the local and
 * upload-centre address and signs in again when it changes. CallServiceYD wraps the caller's input
 * in a JSON envelope numbered from the shared call counter and sends it either through
 * yh_baselinecall or by HTTP POST to a YD_URL_ARR address. It then unpacks the reply into result
 * and logs the exchange in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Data;
using System.Windows;
using System.Xml.Serialization;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Util;
using RenneZa.Controls;
using System.IO.Compression;
using RenneZa.Common;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Models.Db;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using RenneZa.Common.Util;
using Newtonsoft.Json;
using System.Net.Http;
using Renneza.Service.Client.Network;

namespace RenneZa.His.YiBao.Plug.GuiZhou

{
    using His = RenneZa.His.Common.His;
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// 医保中心调用服务方式
        /// </summary>
        /// <param name="context">贵州医保对应的接口相关参数</param>
        /// <param name="infno">交易编号,即6位的医保内部交易编号</param>
        /// <param name="input_xml">交易输入参数</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static YBException CallServiceYD(YBContext context, string infno, string infoName, string input_xml, ref string result, string insuplc_admdvs = "", bool isDownloadFile = false, string mdtrtarea_admvs = "", bool isVerifyPass = false, IDictionary<string, object> headerDict = null)
        {
            // Cleared first so that a failed call leaves result empty rather than holding the
            // caller's old value.
            result = "";
            // Declared outside the try so the finally block can log whatever request and reply
            // text was built before a failure.
            string input = ""; //医保中心入参
            string output = ""; //医保中心输出

            try
            {
                // The flag is stripped before infno is used anywhere else; isGonJi later prefixes
                // the context keys written on the HTTP path so flagged and unflagged calls store
                // their values apart.
                bool isGonJi = false;
                if(infno.Contains(GONG_JI_FLAG))
                {
                    isGonJi = true;
                    infno = infno.Replace(GONG_JI_FLAG, "");
                }
                // The cast needs the int that Init stores here; each call increments it, so
                // consecutive calls in one context get distinct message numbers.
                context[CONTEXT_CALL_INDEX] = ((int)context[CONTEXT_CALL_INDEX]) + 1;
                Dictionary<string, string> inputMap = new Dictionary<string, string>();
                inputMap["api_ver"] = "1.0.0";
                inputMap["app_id"] = AREA_YD_CODE;
                inputMap["app_nm"] = His.his.PointOrgName;
                // Blank insuplc_admdvs falls back to AREA_CODE. The first two characters plus "02"
                // form recer_sys_code, e.g. "520100" gives "5202".
                var strInsuplc_admdvs = string.IsNullOrWhiteSpace(insuplc_admdvs) ? AREA_CODE : insuplc_admdvs;
                var m_strInsuplc_admdvs = strInsuplc_admdvs.Substring(0, 2);
                inputMap["mdtrt_area_admvs"] = strInsuplc_admdvs;
                inputMap["recer_sys_code"] = m_strInsuplc_admdvs + "02";
                inputMap["dev_no"] = His.his.PointOrgCode;
                // Taken from headerDict only when the dictionary exists and holds that key;
                // otherwise sent empty.
                inputMap["dev_safe_info"] = headerDict?.ContainsKey("dev_safe_info") == true ? headerDict["dev_safe_info"].ToString() : "";
                inputMap["cainfo"] = infno;
                inputMap["signtype"] = "SM2";
                // Message id is AREA_YD_CODE, the current time as yyMMddHHmm, and the counter
                // padded to ten digits, so counter 7 ends in "0000000007".
                inputMap["infno"] = AREA_YD_CODE + DateTime.Now.ToString("yyMMddHHmm") + context[CONTEXT_CALL_INDEX].ToString().PadLeft(10, '0');
                // Only the SERVER_SIGN_AUTH transaction reads cert_sign and enc_key from
                // headerDict, which must then hold both keys; other transactions send them empty.
                inputMap["cert_sign"] = YBConst.SERVER_SIGN_AUTH.Equals(infno) ? headerDict["cert_sign"].ToString() : "";
                inputMap["encryptkey"] = YBConst.SERVER_SIGN_AUTH.Equals(infno) ? headerDict["enc_key"].ToString() : "";
                inputMap["input"] = input_xml;
                inputMap["cert_info"] = "";
                inputMap["signature"] = "";

                //获取统一的[医保服务器]请求入参（String格式）
                String ybInputStr = Newtonsoft.Json.JsonConvert.SerializeObject(inputMap);

                // True sends through the local yh_baselinecall routine; false posts over HTTP to
                // one of the remote addresses.
                if (isVerifyPass)
                {  //[医保系统]接口在[医院机构或零售药店]客户端的[本地策略文件]中进行验签

                    // input is only the text written to the log; this branch passes ybInputStr
                    // itself to the routine.
                    input = URL + "&input=" + ybInputStr;

                    // The reply is read back from a fixed 1 MB buffer. Unused bytes decode as
                    // '\0' and are trimmed below.
                    byte[] strbtye = new byte[1024 * 1024];
                    int count = 0;
                    try
                    {
                        // Any exception from the routine is replaced by one fixed DLL-loading
                        // message, so the original error text is not kept.
                        count = yh_baselinecall(Encoding.UTF8.GetBytes(ybInputStr), strbtye);
                    }
                    catch
                    {
                        throw new YBException("医保接口DLL库加载异常", context);
                    }


                    String ybRtnOutputStr = Encoding.UTF8.GetString(strbtye);
                    ybRtnOutputStr = ybRtnOutputStr.Replace("\0", string.Empty);

                    // A negative count marks failure, and the decoded buffer text becomes the
                    // exception message.
                    if (count < 0)
                    {
                        throw new YBException(ybRtnOutputStr, context);
                    }

                    //调用[医保服务器]接口,返回原厂[医保服务器]原生态[返回结果]
                    output = "\r\n 医保返回值: " + ybRtnOutputStr; //医保中心输出

                    //继续封装【医保系统】请求[医保服务器]接口的输出结果输出到【医院】客户端中

                    //注意: 此介入版的[错误]输出结果在 output_obj 这一级

                    Dictionary<string, object> output_obj = JsonConvert.DeserializeObject<Dictionary<string, object>>(ybRtnOutputStr.ToString());

                    // A reply without "output" is thrown as a failure whose message joins err_msg
                    // and infcode.
                    if (!output_obj.ContainsKey("output"))
                    {
                        throw new YBException(output_obj["err_msg"]?.ToString() + "(" + output_obj["infcode"]?.ToString(), context);
                    }
                    else
                    {
                        var output_output = output_obj["output"];
                        var errmsg = output_obj["err_msg"];
                        var infcode = output_obj["infcode"];
                        var infdate = output_obj["infdate"];
                        // "0" means success. A string returndata is SM4-decrypted when
                        // PRIVATE_KEY_SM4 is set, else used as is; a non-string value becomes its
                        // JSON text with no decryption.
                        if ("0".Equals(output_output?.ToString()))
                        {
                            var res = output_obj["returndata"] as string;
                            if (res != null)
                            {
                                result = string.IsNullOrEmpty(PRIVATE_KEY_SM4) ? res : YbSmUtil.DecryptSM4(res, PRIVATE_KEY_SM4);
                            }
                            else
                            {
                                result = output_obj["returndata"]?.ToString();
                            }
                            output += "\r\n 医院客户端接口返回值:" + result;
                        }
                        else
                        {
                            // Any other output value is a business failure: field details found in
                            // err_msg are put in front of the message, and the exception is
                            // returned rather than thrown, so callers must check the return value.
                            var errMsg = output_obj["err_msg"]?.ToString() ?? "";
                            var errdetail = FindInputParamsFields(errMsg);
                            if (!string.IsNullOrEmpty(errdetail))
                            {
                                errMsg = "错误字段:" + errdetail + "; " + errMsg;
                            }
                            return new YBException(errMsg, context);
                        }
                    }
                }
                else
                {  //[医保系统]接口在[医保服务器]客户端的[远端策略文件]中进行验签

                    // Init fills YD_URL_ARR only when the second parameter segment has four '|'
                    // parts.
                    if (YD_URL_ARR == null)
                    {
                        throw new YBException("未设置异地医保连接地址", context);
                    }
                    string url = "";
                    // One address serves every transaction. With three, 9206 and 9221 use the
                    // first, codes in the long list use the second, and all others use the third;
                    // any other length is refused.
                    if (YD_URL_ARR.Length == 1)
                    {
                        url = YD_URL_ARR[0];
                    }
                    else if (YD_URL_ARR.Length == 3)
                    {
                        // Codes match whole after splitting, which is why GONG_JI_FLAG had to be
                        // stripped from infno first.
                        if ("9206,9221".Split(',').Contains(infno))
                        {
                            url = YD_URL_ARR[0];
                        }
                        else if ("9201,9202,9203,9207,9208,9209,9210,k9211,9212,9213,9214,9215,9216,9222,9224,9227,9228,9229,9230,9231,9235,9245,9257,9260,9261,9504,9505,9609,9510,9516,9517,9212,9605,9001,9606,9002,9003,9971,9004,9005,9006,9007,9008,9009,9010,9101,9102,9103,9104,9105,9106,9107,9108,9114,9119,9207,9209,9211,9213,9214,9218,9219,9238,9242,8819,8818,8820,9019,9500,9501,9506,9518,9602,8854,8824,8854,7801,8854,8827,8802,9208,9208,9861,9867,9260".Split(',').Contains(infno))
                        {
                            url = YD_URL_ARR[1];
                        }
                        else
                        {
                            url = YD_URL_ARR[2];
                        }
                    }
                    else
                    {
                        throw new YBException("未设置异地医保连接地址", context);
                    }
                    input = URL + "&input=" + ybInputStr;

                    //用http调用网关主服务器接口
                    StringBuilder sb = new StringBuilder();
                    // The body is "Api-Key:" plus the key, then "&input=" and the raw JSON;
                    // API_KEY is also sent as a header.
                    sb.Append("Api-Key:" + API_KEY);
                    sb.Append("&input=").Append(ybInputStr);
                    var hc = new StringContent(sb.ToString(), Encoding.UTF8);//设置内容和编码
                    hc.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded"); //设置内容类型
                    hc.Headers.Add("Api-Key", API_KEY);
                    using (HttpClient client = new HttpClient())
                    {
                        // The .Result calls block this thread for up to 120 seconds; timeouts and
                        // transport errors reach the generic catch.
                        client.Timeout = TimeSpan.FromSeconds(120);

                        string response = client.PostAsync(url, hc).Result.Content.ReadAsStringAsync().Result;
                        output = response;  //医保中心输出 			

                        // Stored before the reply is checked, so the transaction code and message
                        // id are in the context even when the service reports an error.
                        context[(isGonJi ? GONG_JI_FLAG : "") + YBConst.ContextKey.V_MDTRT_CERTNO] = inputMap["cainfo"];
                        context[(isGonJi ? GONG_JI_FLAG : "") + YBConst.ContextKey.INFO_REF] = inputMap["infno"];

                        output = "\r\n 医保服务器返回值:" + output;
                        // This reply format differs from the local routine's: success is
                        // returncode "200", the payload sits in data with no decryption, and a
                        // non-string data leaves result null.
                        Dictionary<string, object> output_obj = JsonConvert.DeserializeObject<Dictionary<string, object>>(response.ToString());
                        //注意: 此介入版的[错误]输出结果在 root.output_obj 这一级
                        if (!output_obj.ContainsKey("returncode"))
                        {
                            // A reply with no returncode is thrown, with err_msg or an empty
                            // message.
                            throw new YBException(output_obj["err_msg"]?.ToString() ?? "", context);
                        }
                        else
                        {
                            var outstatus = output_obj["returncode"];
                            if ("200".Equals(outstatus?.ToString()))
                            {
                                result = output_obj["data"] as string;
                                output += "\r\n 医院客户端输出(returndata):" + result;
                            }
                            else
                            {
                                // A non-200 code is returned, not thrown, like the business
                                // failure on the other path.
                                return new YBException(output_obj["err_msg"]?.ToString(), context);
                            }
                        }
                    }
                }
            }
            catch (YBException ybException)
            {
                // The reason is appended so the finally block logs it, and the same exception is
                // rethrown.
                output += "\r\n 医保相关异常原因:" + ybException.Message;
                throw;
            }
            catch (System.Exception e)
            {
                // Other exceptions become a returned YBException. When FindInnerException yields a
                // SocketException the message names the communication failure; context.Exception
                // keeps that inner exception or e itself.
                var innerE = FindInnerException(e.InnerException);
                String errm = null;
                if (innerE != null)
                {
                    if (innerE is SocketException sock)
                    {
                        errm = "与医保服务器通信失败: " + sock.Message;
                    }
                }
                context.Exception = (innerE ?? e);
                output += "\r\n 医院客户端相关异常原因:" + (errm ?? e.Message);
                return new YBException((errm ?? e.Message), context);
            }
            finally
            {
                // Runs on success, return and throw alike. Codes 9206 and 9221 skip the text log;
                // 1101 and 9302 are also written to the database log in the background with the
                // current user and hospital.
                if (!"9206,9221".Split(',').Contains(infno))
                {

                    YBLogger.Log(ID, "医保服务号:" + infno + ";" + infoName, input, output);

                }

                if ("1101,9302".Split(',').Contains(infno))
                {
                    //文本日志再加一个数据库日志
                    YbTyOpLogApi.AddLogBackgroud(new YbTyOpLog
                    {
                        Id = SnowflakeTool.NextId(),
                        HospCode = His.his.HospitalCode,
                        UserId = His.his.UserId,
                        UserName = His.his.UserName,
                        OpDate = DateTime.Now,
                        YbId = ID,
                        ServiceCode = infno,
                        ServiceName = infoName,
                        InputData = input,
                        OutputData = output
                    });
                }
            }
            // Null means success, with the payload in result.
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int Id()
        {
            return ID;
        }

        /// <summary>
        /// 初始化业务参数，具体的语义跟实现相关
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void InitBuss(int areaType, dynamic patient = null)
        {
            // Keeps the old URL so SignIn runs only when the address actually changes. A nonzero
            // areaType picks SZ_URL when configured; zero, or no SZ_URL, restores the local
            // address. If SignIn throws, CurrAreaType stays unchanged.
            string local_url = URL;
            if (areaType != 0 && !string.IsNullOrWhiteSpace(SZ_URL))
            {  // 0不是上传中心 1.上传中心
                URL = SZ_URL;
            }
            else
            {  // 0不是上传中心 1.上传中心
                URL = Local_URL;
            }
            if (!string.Equals(local_url, URL)) { SignIn(); }
            CurrAreaType = areaType;
        }


        /// <summary>
        /// 初始化贵州版医保
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Init(YBContext context)
        {
            // Resetting the counter to 0 makes CallServiceYD's message numbers for this context
            // start at 1.
            this.context = context;
            this.context[CONTEXT_CALL_INDEX] = 0;  //自增序列编号


            try
            {
                // The row needs at least nine entries. Entry 0 is semicolon-separated: local URL,
                // then an optional host|a|b|c remote table, then an optional upload-centre URL.
                String[] param = YBCommUtil.GetYbParam(ID);
                if (param == null || string.IsNullOrWhiteSpace(param[0]))
                {
                    throw new Exception("贵州医保参数未配置或为空");
                }

                string YB_PARAM = param[0];

                // For maintenance organisations on the listed host with no local address starting
                // "14.", a one-second probe is made to the second host; if it does not throw, that
                // host replaces the first in the parameters. A failed probe is only printed to the
                // console.
                if (His.IsWeiHuOrg)
                {
                    dynamic addressRow = NetUtils.AddressRowByCurrentUrl();
                    string addressName = addressRow?.Name ?? "";
                    if (addressName.Contains("203.0.113.10:9031") && NetworkUtil.LocalIPAddress("14.").Count==0)
                    {
                        try
                        {
                            var req = Renneza.Service.Client.ServiceRequestV2.Get("")
                            .SetTimeout(1)
                            .IgnoreTimeCheck();
                            var str = req.Request("http://203.0.113.20:9031/ybus/gz/main/?&input=", true, 1);
                            YB_PARAM = YB_PARAM.Replace("203.0.113.10:9031", "203.0.113.20:9031");
                        }catch(Exception e)
                        {
                            Console.WriteLine(e.Message);
                        }
                    }
                }

                string[] YB_PARAM_ARRY = YB_PARAM.Split(';');
                Local_URL = YB_PARAM_ARRY[0];
                if (YB_PARAM_ARRY.Length >= 2 && !string.IsNullOrWhiteSpace(YB_PARAM_ARRY[1]))
                {
                    // host|a|b|c gives "host/a", "host/b" and "host/c"; any other part count
                    // leaves YD_URL_ARR unassigned here.
                    var ybhost = YB_PARAM_ARRY[1].Split('|');
                    if (ybhost.Length == 4)
                    {
                        YD_URL_ARR = new string[3];
                        YD_URL_ARR[0] = ybhost[0] + "/" + ybhost[1];
                        YD_URL_ARR[1] = ybhost[0] + "/" + ybhost[2];
                        YD_URL_ARR[2] = ybhost[0] + "/" + ybhost[3];
                    }
                }
                // Read only when there are exactly three segments.
                if (YB_PARAM_ARRY.Length == 3 && !string.IsNullOrWhiteSpace(YB_PARAM_ARRY[2]))
                {
                    SZ_URL = YB_PARAM_ARRY[2];
                }
                URL = Local_URL;

                CONTEXT_VERSION = param[1];    //API_VERSION           => ApiVersion
                PRIVATE_KEY_SM4 = param[2];    //PRIVATE_KEY           => ApiKey
                PRIVATE_KEY = param[3];       //PRIVATE_KEY            => ApiSecret
                USER = param[4];              //医保中心登录名         => UserName 
                KEY = param[5];               //医保中心密钥  不需要   => Pwd
                AREA_CODE = param[6];          //AreaCode              => HospInfo
                READ_CAR_NET_CODE = param[7];    //ReadNetCode => YbXbh

                // A semicolon list keeps every code in AREA_CODE_Map and uses the first as
                // AREA_CODE; an empty value falls back to the hospital's centre code.
                if (!string.IsNullOrWhiteSpace(AREA_CODE))
                {
                    if (AREA_CODE.Contains(";"))
                    {
                        var areaArray = AREA_CODE.Split(';');
                        AREA_CODE_Map = new List<string>(areaArray);
                        AREA_CODE = areaArray[0];
                    }
                }
                else
                {
                    AREA_CODE = His.his.YBCenterCode;
                }
                // With a remote segment present, "A;B" gives AREA_CODE "A" and AREA_YD_CODE "B"; a
                // single code serves both.
                if (YB_PARAM_ARRY.Length >= 2)
                {
                    AREA_YD_CODE = AREA_CODE_Map.Count >= 2 ? AREA_CODE_Map[1] : AREA_CODE;
                }
                if (string.IsNullOrWhiteSpace(READ_CAR_NET_CODE)) READ_CAR_NET_CODE = "G25XB0001";
                API_KEY = param[8];

                //执行医保签到
                SignIn();


            }
            catch (Exception ex)
            {
                // Missing parameters and sign-in failures are kept in context.Exception and
                // reported as false instead of being thrown.
                context.Exception = ex; return false;
            }
            return true;
        }


        /// <summary>
        /// 返回【医保】专属上下文环境变量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBContext GetContext()
        {
            // Returns the context Init stored, including the call counter and the keys
            // CallServiceYD writes.
            return context;
        }
    }

}
