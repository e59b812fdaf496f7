/*
 * Sends medical-insurance service requests over HTTP as JSON and turns each reply into an output
 * string or a YBException. Upload looks up the display name for a service code and calls
 * CallService with the plug's own context. CallService wraps the caller's data in a common
 * envelope, posts it to the base address plus the path from ServiceMap, and logs the request and
 * reply under ID. The context carries a call counter that the constructor sets to zero, and every
 * message id is built from it.
 */
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using HisApp = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public class FenlaZoPlug
    {
        /// <summary>
        /// Context key of the call counter. CallService casts the stored value to int, so the entry
        /// must already hold an int, as the constructor ensures.
        /// </summary>
        private static readonly string CONTEXT_CALL_INDEX = "count";
        protected static readonly string DateFormat = "yyyyMMdd";
        protected static readonly string DateTimeFormat = "yyyyMMddHHmmss";
        /// <summary>
        /// Key under which the constructor registers the logger and under which CallService writes
        /// every request record.
        /// </summary>
        public static readonly int ID = 5299;

        private static string URL = "http://203.0.113.16:8090/hbsv/hospitalinterface/common/";
        /// <summary>
        /// Maps each service code to the path appended to the base address, and the two codes with
        /// an empty path post to the base address itself. A code missing here makes CallService hit
        /// KeyNotFoundException, which comes back as a returned YBException.
        /// </summary>
        public static readonly Dictionary<object, object> ServiceMap = new Dictionary<object, object>
        {
            {"304002301218", "receive/dataReceive.do" },
            {"304002301219", "receive/dataDownload.do" },
            {"304002301200", "receive/dataReceive.do" },
            {"304002301201", "receive/dataReceive.do" },
            {"304002301202", "receive/dataReceive.do" },
            {"304002301203", "receive/dataReceive.do" },
            {"304002301204", "receive/dataReceive.do" },
            {"304002301205", "receive/dataReceive.do" },
            {"304002301206", "receive/dataReceive.do" },
            {"304002301207", "receive/dataReceive.do" },
            {"304002301208", "receive/dataReceive.do" },
            {"304002301209", "receive/dataReceive.do" },
            {"304002301210", "receive/dataReceive.do" },
            {"304002301211", "receive/dataReceive.do" },
            {"304002301212", "receive/dataReceive.do" },
            {"304002301213", "receive/dataReceive.do" },
            {"304002301214", "receive/dataReceive.do" },
            {"304002301215", "receive/dataReceive.do" },
            {"304002301216", "receive/dataReceive.do" },
            {"304002301217", "receive/dataReceive.do" },

            {"200100901205", ""},
            {"200100901208", ""}
        };
        /// <summary>
        /// Display names per service code, used for the log heading. Upload indexes it directly, so
        /// an unknown ServiceId fails before any request is sent and is rethrown as a YBException.
        /// </summary>
        public static readonly Dictionary<object, object> ServiceNameMap = new Dictionary<object, object>
        {
            {"304002301218", "医保外诊转诊推送"},
            {"304002301219", "接收医保外诊转诊失败返回"},
            {"304002301200", "医保门诊结算"},
            {"304002301201", "医保挂号"},
            {"304002301202", "医保住院登记"},
            {"304002301203", "医保特殊病备案/收费"},
            {"304002301204", "医保住院费用上传"},
            {"304002301205", "医保结算清单业务申请"},
            {"304002301206", "医保住院结算"},
            {"304002301207", "医保取消挂号"},
            {"304002301208", "医保冲红正结算"},
            {"304002301209", "医保协同处方打印记录"},
            {"304002301210", "医保协同医保备案处方"},
            {"304002301211", "普通门诊结算撤销"},
            {"304002301212", "特殊病门诊结算撤销"},
            {"304002301213", "医保住院登记撤销"},
            {"304002301214", "特殊病备案"},
            {"304002301215", "住院费用上传撤销"},
            {"304002301216", "医保住院结算撤销"},
            {"304002301217", "自费患者转医保患者"},

            {"200100901205", "医保转外诊转诊接收"},
            {"200100901208", "接收外保转诊外诊失败返回"}
        };
        /// <summary>
        /// Shared by every Upload call on this instance, so the call counter and the last recorded
        /// exception carry over from call to call.
        /// </summary>
        private YBContext context;

        public FenlaZoPlug()
        {
            YBLogger.RegisterLog(FenlaZoPlug.ID, LogManager.GetLogger("GuiZhouYBLog"));//日志名

            context = new YBContext();
            // Starts the counter so that the first message id ends in 0001.
            context[FenlaZoPlug.CONTEXT_CALL_INDEX] = 0;
        }

        private void Init()
        {
        }

        public string Upload(object patient, RenneZa.His.Models.Db.YbGyPriberixUpload up, Dictionary<string, object> data)
        {
            try
            {
                RenneZa.His.YiBao.Exceptions.YBException ex = null;
                string result = null;
                string infno = up.ServiceId;
                // CallService reports service and transport failures by returning the exception
                // instead of throwing it, so the result must be checked here.
                ex = CallService(context, infno, ServiceNameMap[up.ServiceId].ToString(), data, ref result);
                if (ex != null)
                {
                    throw ex;
                }

                // On success the reply output placed in result is discarded, and a newly generated
                // id is returned instead.
                return SnowflakeTool.NextId().ToString();
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException)
            {
                // Rethrown unchanged so that an exception which already carries the context is not
                // wrapped a second time.
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        public static YBException CallService(YBContext context, string infno, string infoName, IDictionary<string, object> input, ref string result, string insuplc_admdvs = "", bool isDownloadFile = false, string mdtrtarea_admvs = "", bool isVerifyPass = false)
        {
            result = "";
            string requestLog = "";
            string recordLog = "";
            try
            {

                string intput = JsonConvert.SerializeObject(input);
                // The counter is incremented before the envelope is built, so calls that fail
                // later still use up a number.
                context[FenlaZoPlug.CONTEXT_CALL_INDEX] = (int)context[FenlaZoPlug.CONTEXT_CALL_INDEX] + 1;
                //拼接基本参数
                Dictionary<string, object> requestdata = new Dictionary<string, object>();
                requestdata["infno"] = infno;
                // Built from the hospital code, the yyyyMMdd date and the counter padded to four
                // digits. A counter of 7 gives the suffix 0007, while 12345 stays 12345 because
                // PadLeft never truncates. The counter is not reset when the date changes.
                var messageid = HisApp.his.YBHospitalCode + DateTime.Now.ToString("yyyyMMdd") + (context[FenlaZoPlug.CONTEXT_CALL_INDEX].ToString()).PadLeft(4, '0');
                requestdata["msgid"] = messageid;
                requestdata["mdtrt_cert_type"] = HisApp.his.YBCenterCode;
                requestdata["mdtrt_cert_no"] = "";
                requestdata["card_sn"] = "0";
                requestdata["ecc_ver"] = "";
                requestdata["cainfo"] = "";
                requestdata["signtype"] = "";
                requestdata["sigeninfo"] = "";
                requestdata["infver"] = "4.0.31";
                requestdata["opter_type"] = "1";
                // The operator is the user's insurance code, or the user id when that code is
                // blank.
                requestdata["opter"] = string.IsNullOrWhiteSpace(HisApp.his.UserYbCode) ? HisApp.his.UserId.ToString() : HisApp.his.UserYbCode;
                requestdata["opter_name"] = HisApp.his.UserName;
                requestdata["opttime"] = DateTime.Now.ToString(DateTimeFormat);
                requestdata["fixmedins_code"] = HisApp.his.PointOrgCode;//就医机构编码
                requestdata["fixmedins_name"] = HisApp.his.PointOrgName;//就医机构名称
                requestdata["sign_no"] = "";
                requestdata["cainfoocsp"] = "";
                requestdata["signinfoocsp"] = "";

                // The caller's dictionary is nested as it is and serialized again inside the
                // envelope, separately from the copy kept for the log.
                requestdata["data"] = input;//请求参数
                var url = URL + ServiceMap[infno];
                string strJson = JsonConvert.SerializeObject(requestdata);
                requestLog = "[reqUrl]:" + url + "[input]:" + intput + "[requestdata]:" + strJson;
                var requestContent = new ByteArrayContent(Encoding.UTF8.GetBytes(strJson));
                requestContent.Headers.ContentType =
                new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");

                // A new client is created for each call. When the 120-second timeout expires, the
                // resulting cancellation ends up in the general catch below.
                using (HttpClient reqClient = new HttpClient())
                {
                    reqClient.Timeout = TimeSpan.FromSeconds(120);
                    var response = new Uri(url);
                    // Blocking on .Result wraps HTTP failures in AggregateException, and
                    // FindInnerException later digs down to the innermost one.
                    string responseBody = reqClient.PostAsync(response, requestContent).Result.Content.ReadAsStringAsync().Result;
                    recordLog = recordLog + "[result]:" + responseBody;
                    // Json.NET turns nested objects in the reply into token objects, and a numeric
                    // infcode becomes a long.
                    Dictionary<string, object> tmp = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseBody);
                    if (!tmp.ContainsKey("infcode"))
                    {
                        throw new YBException($"{tmp["respInfo"]}:{tmp["infcode"]}", context);
                    }
                    // These keys are read with the indexer, so a reply without respInfo, infname
                    // or opttime raises KeyNotFoundException, which the general catch returns as a
                    // YBException.
                    var respcode = tmp["infcode"];
                    var message = tmp["respInfo"];
                    var infoname = tmp["infname"];
                    var date = tmp["opttime"];
                    // A call succeeds only when infcode renders as the text 0, which both a
                    // numeric 0 and the string "0" do.
                    if ("0".Equals(respcode != null ? respcode.ToString() : null))
                    {
                        if (tmp.ContainsKey("output"))
                        {
                            if (tmp["output"] is string)
                            {
                                result = tmp["output"] as string;
                            }
                            else
                            {
                                // A non-string output, such as a JSON object, is stored as its
                                // Json.NET text form, and a null output leaves result null.
                                result = tmp["output"]?.ToString();
                            }
                        }
                        recordLog = recordLog + "[output]:" + result;
                    }
                    else
                    {
                        // The error text comes from "message"; a reply without that key uses
                        // "respInfo" instead.
                        return new YBException((tmp.ContainsKey("message") ? tmp["message"]?.ToString() : message?.ToString()) ?? "", context);
                    }
                }
                return null;
            }
            catch (RenneZa.His.YiBao.Exceptions.YBException e)
            {
                // A YBException raised inside the try is thrown, not returned, so callers must
                // handle both the thrown and the returned path.
                recordLog = recordLog + "[Exception]:" + e.Message;
                throw;
            }
            catch (Exception oe)
            {
                // When oe has no inner exception this yields null, and oe itself is recorded in
                // the context.
                var innerException = FindInnerException(oe.InnerException);
                string errorMsg = null;
                // Only when the innermost exception is a SocketException is the network hint
                // placed in front of its message.
                if (innerException != null && innerException is SocketException se)
                {
                    errorMsg = "请检查网络配置是否不正确，或服务端是否正在维护。" + se.Message;
                }

                context.Exception = innerException ?? oe;
                recordLog = recordLog + "[Exception]:" + (errorMsg ?? oe.Message);
                return new YBException(errorMsg ?? oe.Message, context);
            }
            finally
            {
                // Runs on every exit, early returns included. requestLog stays empty if the
                // failure happened before the envelope was serialized.
                YBLogger.Log(ID, "指定：" + infno + "-->" + infoName, requestLog, recordLog);
            }
        }

        /// <summary>
        /// Follows InnerException down the chain and returns its last non-null link, or null when
        /// given null.
        /// </summary>
        private static Exception FindInnerException(Exception ex)
        {
            if (ex?.InnerException != null)
            {
                return FindInnerException(ex.InnerException);
            }
            return ex;
        }
    }
}
