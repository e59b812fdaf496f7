using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Net.Http;
using System.Threading;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Interface;
using Renneza.Service.Client;
using RenneZa.Controls;
using System.Security.Cryptography;
using System.IO;
using Newtonsoft.Json;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        ///     构造函数
        /// </summary>
        public GzOrgYbPlug()
        {
            YBLogger.RegisterLog(ID, log4net.LogManager.GetLogger("YbDebugger"));
        }

        /// <summary>
        ///     通用调用
        /// </summary>
        public static YBException CallService(YBContext context, string infno, string infoName,
            IDictionary<string, object> input, ref string result, string insuplc_admdvs = "", bool isDownloadFile = false, string mdtrtarea_admvs = "", bool isVerifyPass = false)
        {
            result = "";
            string inputLog = "";
            string outputLog = "";
            try
            {
                bool __isGongJi = false;
                if (infno.Contains(GONG_JI_FLAG))
                {
                    __isGongJi = true;
                    infno = infno.Replace(GONG_JI_FLAG, "");
                }
                context[CONTEXT_CALL_INDEX] = (int)context[CONTEXT_CALL_INDEX] + 1;
                string originalStr = JsonConvert.SerializeObject(input);
                Dictionary<string, object> dic_p1_head = new Dictionary<string, object>();
                dic_p1_head.Add("infno", infno);
                string msgid = HisApi.GetBiz().YBHospitalCode + DateTime.Now.ToString("yyyyMMddhhmmss")
                    + context[CONTEXT_CALL_INDEX].ToString().PadLeft(4, '0');
                dic_p1_head.Add("msgid", msgid);

                if (string.IsNullOrEmpty(mdtrtarea_admvs))
                {
                    if (AREA_CODE_Map.Count > 0)
                    {
                        if (insuplc_admdvs?.Length > 4)
                        {
                            string _code = AREA_CODE_Map.Find(code => code == insuplc_admdvs);
                            if (!string.IsNullOrEmpty(_code))
                            {
                                mdtrtarea_admvs = _code;
                            }
                        }
                    }
                    dic_p1_head.Add("mdtrtarea_admvs", string.IsNullOrEmpty(mdtrtarea_admvs) ? AREA_CODE : mdtrtarea_admvs);
                    dic_p1_head.Add("insuplc_admdvs", string.IsNullOrEmpty(insuplc_admdvs) ? (string.IsNullOrEmpty(mdtrtarea_admvs) ? AREA_CODE : mdtrtarea_admvs) : insuplc_admdvs);
                }
                else
                {
                    dic_p1_head.Add("mdtrtarea_admvs", mdtrtarea_admvs);
                    dic_p1_head.Add("insuplc_admdvs", string.IsNullOrEmpty(insuplc_admdvs) ? AREA_CODE : insuplc_admdvs);
                }

                dic_p1_head.Add("fixmedins_code", HisApi.GetBiz().HospitalCode);
                dic_p1_head.Add("fixmedins_name", "");
                dic_p1_head.Add("servicewindow_code", "");
                dic_p1_head.Add("servicewindow_name", "");
                dic_p1_head.Add("exp_content", "");

                dic_p1_head.Add("transver", CONTEXT_VERSION);
                dic_p1_head.Add("transcode", "0000");

                dic_p1_head.Add("opter_no", string.IsNullOrWhiteSpace(HisApi.GetBiz().UserYbCode) ? HisApi.GetBiz().UserId.ToString() : HisApi.GetBiz().UserYbCode);
                dic_p1_head.Add("opter_name", HisApi.GetBiz().UserName);
                dic_p1_head.Add("opt_time", DateTime.Now.ToString(DateTimeFormat));
                dic_p1_head.Add("opter_ip", HisApi.GetBiz().PointOrgCode);
                dic_p1_head.Add("mac_addr", HisApi.GetBiz().PointOrgName);
                dic_p1_head.Add("sign_no", SIGN_NO);

                dic_p1_head.Add("respinfo", "");

                dic_p1_head.Add("opter_type", ENCRYPTION_CODES.Contains(infno) ? "1" : "");
                dic_p1_head.Add("input", input);

                dic_p1_head.Add("warn_info", "");
                //内部记录日志信息
                context[$"{CONTEXT_CALL_INDEX}.{(__isGongJi ? GONG_JI_FLAG : "")}{infno}{CONTEXT_VERSION}"] = msgid;
                if (isVerifyPass)
                {
                    string _URL = URL;
                    //判定是否是省中医保
                    if (!string.IsNullOrWhiteSpace(SZ_URL) && CurrAreaType != 0)
                    {
                        _URL = SZ_URL;
                    }
                    if (AREA_YD_CODE.Equals("430700") && string.IsNullOrWhiteSpace(SZ_URL) && CurrAreaType != 0)
                    {
                        _URL = "http://10.10.26.5:3101/api/yihao/zhijie";
                    }
                    dic_p1_head.Add("interName", _URL+"/api/"+API_KEY);
                    string p1_json = JsonConvert.SerializeObject(dic_p1_head);
                    inputLog = $"URL：{_URL}，参数集合{"{p1_head:" + (string.IsNullOrEmpty(API_KEY) ? p1_json : p1_json.Replace(API_KEY, "******")) + "}" }";

                    var sendByte = new byte[1024 * 1024];
                    int returnCode = 0;
                    try
                    {
                        returnCode = yh_baselinecall(Encoding.UTF8.GetBytes(p1_json), sendByte);
                    }
                    catch
                    {
                        throw new YBException("调用医保服务发生错误,医保异常：动态库未找到！", context);
                    }
                    var resJson = Encoding.UTF8.GetString(sendByte);
                    resJson = resJson.Replace("\0", string.Empty);

                    if (returnCode < 0)
                    {
                        throw new YBException(resJson, context);
                    }
                    outputLog = $"\r\n返回值：{resJson}";
                    var resContent_p1 = JsonConvert.DeserializeObject<Dictionary<string, object>>(resJson);
                    if (!resContent_p1.ContainsKey("respinfo"))
                    {
                        throw new YBException($"{resContent_p1["exp_content"]}\r\n{resContent_p1["msgid"]}", context);
                    }

                    var errorInfo = resContent_p1["respinfo"];
                    var transInfo = resContent_p1["transcode"];
                    var outmsgid = resContent_p1["msgid"];
                    var sign_string = resContent_p1["sign_string"];
                    if ("000".Equals(errorInfo?.ToString()))
                    {
                        result = resContent_p1["output"] is string output ? (!string.IsNullOrEmpty(PRIVATE_KEY_SM4) ? output.DecryptSM4(PRIVATE_KEY_SM4) : output) : resContent_p1["output"]?.ToString();

                        outputLog = $"{outputLog}\r\n业务数据：{result}";
                        return null;
                    }
                    return new YBException(resContent_p1["exp_content"]?.ToString(), context);
                }
                else
                {
                    string p1_json = JsonConvert.SerializeObject(dic_p1_head);
                    inputLog = $"URL：{URL}，参数集合{"{p1_head:" + originalStr + ",p2:" + originalStr + ",p3:" + p1_json + "}" }";

                    HttpContent p1_content = new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(p1_json));
                    p1_content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                    p1_content.Headers.Add("APIKEY", API_KEY);

                    using (var p1_hc = new HttpClient())
                    {
                        p1_hc.Timeout = TimeSpan.FromSeconds(120);
                        var p1_response = p1_hc.PostAsync(new Uri(URL), p1_content).Result;
                        p1_response.EnsureSuccessStatusCode();

                        if (isDownloadFile)
                        {
                            byte[] arr = p1_response.Content.ReadAsByteArrayAsync().Result;
                            var saveDir = AppDomain.CurrentDomain.BaseDirectory + "Down";
                            if (!System.IO.Directory.Exists(saveDir))
                            {
                                System.IO.Directory.CreateDirectory(saveDir);
                            }
                            saveDir = string.Format(@"{0}\{1}", saveDir, ((IDictionary<string, object>)input["interface"])["saveName"]);
                            outputLog = $"保存路径：{saveDir}";
                            File.WriteAllBytes(saveDir, arr);
                            result = saveDir;
                            return null;
                        }

                        var p1_resContent = p1_response.Content.ReadAsStringAsync().Result;
                        outputLog = $"\r\n返回值：{p1_resContent}";
                        var resContent_p1 = JsonConvert.DeserializeObject<Dictionary<string, object>>(p1_resContent);
                        if (!resContent_p1.ContainsKey("respinfo"))
                        {
                            throw new YBException($"{resContent_p1["exp_content"]}\r\n{resContent_p1["msgid"]}", context);
                        }

                        var errorInfo = resContent_p1["respinfo"];
                        var errorCode = resContent_p1["transcode"];
                        var outmsgid = resContent_p1["msgid"];
                        var sign_string = resContent_p1["sign_string"];
                        if ("000".Equals(errorInfo?.ToString()))
                        {
                            result = resContent_p1["output"] is string output ? (!string.IsNullOrEmpty(PRIVATE_KEY_SM4) ? output.DecryptSM4(PRIVATE_KEY_SM4) : output) : resContent_p1["output"]?.ToString();
                            outputLog = $"{outputLog}\r\n业务数据：{result}";
                            return null;
                        }
                        else
                        {
                            var errorMsg = resContent_p1["exp_content"]?.ToString() ?? "";
                            var limit = FindInputParamsFields(errorMsg);
                            if (!string.IsNullOrEmpty(limit))
                            {
                                errorMsg = $"【{limit}】{errorMsg}";
                            }
                            return new YBException(errorMsg, context);
                        }
                    }
                }
            }
            catch (YBException ex)
            {
                outputLog = outputLog + "\r\n医保异常：" + ex.Message;
                throw;
            }
            catch (HttpRequestException ex)
            {
                outputLog = outputLog + "\r\n医保通讯异常：" + ex.Message;
                throw;
            }
            catch (Exception ex)
            {
                Exception innerException = FindInnerException(ex.InnerException);
                string extraMsg = null;
                if (innerException != null)
                {
                    if (innerException is System.Net.Sockets.SocketException sockExp)
                    {
                        extraMsg = $"医保通讯异常：{sockExp.Message}";
                    }
                }
                context.Exception = innerException ?? ex;
                outputLog = outputLog + "\r\n医保异常：" + (extraMsg ?? ex.Message);
                return new YBException(extraMsg ?? ex.Message, context);
            }
            finally
            {
                YBLogger.Log(ID, $"{infno}:{infoName}", inputLog, outputLog);
                if ("2310,2307".Contains(infno))
                {
                    //统一鉴权（上架次数统计）
                    YbTyOpLogApi.AddLogBackgroud(new Models.Db.YbTyOpLog
                    {
                        Id = RenneZa.Common.Util.SnowflakeTool.NextId(),
                        HospCode = HisApi.GetBiz().HospitalCode,
                        UserId = HisApi.GetBiz().UserId,
                        UserName = HisApi.GetBiz().UserName,
                        OpDate = DateTime.Now,
                        YbId = ID,
                        ServiceCode = infno,
                        ServiceName = infoName,
                        InputData = inputLog,
                        OutputData = outputLog,
                    });
                }
            }
        }
    }
}
