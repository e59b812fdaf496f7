/*
 * Wraps calls to a remote insurance service behind one partial plug-in class. Each public call
 * builds a dictionary payload nested under a "data" key and sends it through CallService with the
 * shared context. CallService returns an exception instead of throwing, and fills the reply text
 * through a ref parameter, which is then parsed with Newtonsoft into a JObject. The catalogue
 * query also turns empty-string fields into JSON null in several reply sections, and stores the
 * item-info section in one of six args lists chosen by the interface code. Any failure that is not
 * already a YBException is recorded on the context and rethrown as a YBException, so callers get
 * one exception type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BribeFen.TDataDriver;
using RenneZa.Api.V2;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.His.YiBao.Service;
using Exception = System.Exception;
using File = System.IO.File;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// 东软医保接口
    /// </summary>
    public partial class RaldaVioYbPlug : YBBase
    {
        #region 医保接口

        /// <summary>
        /// 查询项目目录
        /// </summary>
        public void CallMuLuApi(CallMuLuArgs args)
        {
            // Everything from payload building to result handling sits inside this try, so even a
            // bad argument or a malformed reply ends as a YBException.
            try
            {
                //参数
                var data = new Dictionary<string, object>
                {
                    {"med_list_codg", args.med_list_codg},
                    {"fee_ocur_time", args.fee_ocur_time?.ToString("yyyyMMddHHmmss")}, //必须为该格式,增加限价项目，带销后金额
                };

                // The fee time is formatted through a null-conditional call, so a missing
                // fee_ocur_time is sent as a null value rather than failing here.
                var input = new Dictionary<string, object> {{"data", data}};

                Exception exception = null;
                string output = null;
                var newUrl = args.MuLuApi;
                // Keeps the first four characters of AREA_CODE and appends "00", so "123456"
                // becomes "123400"; a code shorter than four characters throws, and the catch
                // below wraps that in a YBException.
                var area_code = AREA_CODE.Substring(0, 4) + "00";

                // The interface code and its display name both come from the caller's args, and
                // the derived area code is passed in two separate argument positions; output stays
                // null unless the call fills it.
                exception = CallService(context, newUrl, args.MuLuApiName, input, ref output, area_code, false, area_code);

                if (exception != null)
                {
                    // A returned YBException passes unchanged through the first catch; any other
                    // type gets recorded on the context and wrapped.
                    throw exception;
                }

                // A null or non-object reply makes this parse fail, and that failure surfaces
                // through the catch below.
                var job = JsonConvert.DeserializeObject<JObject>(output);
                // Value<JArray> yields null when the key is absent, which is why the next two
                // lines use null-conditional calls.
                var jarray = job.Value<JArray>("lmtpric_list"); // 限价数组:[{"max_amt":0,"pric":0,"limit_flag":"0","begndate":"2016-01-01 00:00:00.0","pric_uplmt_amt":0,"enddate":"2016-01-01 00:00:00.0"}]
                // Converting to List<object> turns each array element into a JSON object token,
                // which the dynamic lambda below can index and assign.
                args.lmtpric_list = jarray?.ToObject<List<object>>();
                // For each limit-price entry, the fields limit_begndate, limit_enddate and caty
                // are set to JSON null when their value is an empty string; absent keys stay
                // absent and non-empty values are kept, so {"caty":""} becomes {"caty":null} while
                // {"caty":"A"} is unchanged.
                args.lmtpric_list?.ForEach((dynamic o) =>
                {
                    // 不区分大小写!
                    if (o["limit_begndate"] != null)
                    {
                        // The literal comes first, so a null text value compares as false instead
                        // of throwing.
                        if ("".Equals(o.Value<string>("limit_begndate")))
                        {
                            o["limit_begndate"] = null;
                        }
                    }
                    if (o["limit_enddate"] != null)
                    {
                        if ("".Equals(o.Value<string>("limit_enddate")))
                        {
                            o["limit_enddate"] = null;
                        }
                    }
                    if (o["caty"] != null)
                    {
                        if ("".Equals(o.Value<string>("caty")))
                        {
                            o["caty"] = null;
                        }
                    }
                });

                // Unlike the limit-price list, the self-pay list falls back to an empty list, so
                // args.selfpay_array is never null after this line and its ForEach needs no null
                // check.
                var selfPayArray = job.Value<JArray>("selfpay_array"); // 自费子项目表:[{"deic_bchmk_name":"24小时静脉推注泵","label_name":"","notllt_day_clac_flag":"","deccCodg":"呼-6","bchmk_ecod":"1904","bchmk_name":"24小时静脉推注泵","pric":0}]
                args.selfpay_array = selfPayArray?.ToObject<List<object>>() ?? new List<object>();
                // Only protYn and lmt_used_flag are normalised here, with the same
                // empty-string-to-null rule.
                args.selfpay_array.ForEach((dynamic o) =>
                {
                    // 不区分大小写!
                    if (o["protYn"] != null)
                    {
                        if ("".Equals(o.Value<string>("protYn")))
                        {
                            o["protYn"] = null;
                        }
                    }
                    if (o["lmt_used_flag"] != null)
                    {
                        if ("".Equals(o.Value<string>("lmt_used_flag")))
                        {
                            o["lmt_used_flag"] = null;
                        }
                    }
                });

                // The history section is read as an object, not an array.
                var historyList = job.Value<JObject>("lmtpric_list_hi_list"); // 医保历史数组
                // Reset to an empty list first, so a reply without the history node leaves
                // hilist_list empty rather than holding a previous result.
                args.hilist_list = new List<object>();
                if (historyList != null)
                {
                    // The history node is a single object, not an array, so this list holds just
                    // that object.
                    var historyListJson = new List<object> { historyList };
                    // Normalises five fields: the three date and category fields used for limit
                    // prices, plus inscp_scp_amt and list_sp_item_bnfr_type.
                    historyListJson?.ForEach((dynamic o) =>
                    {
                        // 不区分大小写!
                        if (o["limit_begndate"] != null)
                        {
                            if ("".Equals(o.Value<string>("limit_begndate")))
                            {
                                o["limit_begndate"] = null;
                            }
                        }
                        if (o["limit_enddate"] != null)
                        {
                            if ("".Equals(o.Value<string>("limit_enddate")))
                            {
                                o["limit_enddate"] = null;
                            }
                        }
                        if (o["caty"] != null)
                        {
                            if ("".Equals(o.Value<string>("caty")))
                            {
                                o["caty"] = null;
                            }
                        }
                        if (o["inscp_scp_amt"] != null)
                        {
                            if ("".Equals(o.Value<string>("inscp_scp_amt")))
                            {
                                o["inscp_scp_amt"] = null;
                            }
                        }
                        if (o["list_sp_item_bnfr_type"] != null)
                        {
                            if ("".Equals(o.Value<string>("list_sp_item_bnfr_type")))
                            {
                                o["list_sp_item_bnfr_type"] = null;
                            }
                        }
                    });
                    // Replaces the empty list with the one-element list only when the history node
                    // was present.
                    args.hilist_list = historyListJson;
                }

                // Holds the item-info node picked by interface code, or null when the code has no
                // case below.
                JObject list;

                // Each known interface code reads its item info from a different reply key, for
                // example "20220327" reads med_list_codg_iteminfo_2022; any other code leaves list
                // null.
                switch (args.MuLuApi)
                {
                    case "20111119":
                        list = job.Value<JObject>("med_list_codg_iteminfo");
                        break;
                    case "20220327":
                        list = job.Value<JObject>("med_list_codg_iteminfo_2022");
                        break;
                    case "20220929":
                        list = job.Value<JObject>("med_list_codg_iteminfo_2200");
                        break;
                    case "10100527":
                        list = job.Value<JObject>("med_list_codg_iteminfo_2100");
                        break;
                    case "10240418":
                        list = job.Value<JObject>("med_list_codg_iteminfo_1900");
                        break;
                    case "20191112":
                        list = job.Value<JObject>("med_list_codg_iteminfo_1900_XC"); // 自创的医保目录(特藏)
                        break;
                    default:
                        list = null;
                        break;
                }

                // Starts empty, so a known code whose node is missing still stores an empty list
                // in its slot, for example "20220327" with no med_list_codg_iteminfo_2022 sets
                // list11302 to an empty list.
                var ls = new List<object>();

                if (null != list)
                {
                    // Same single-object wrapping as the history node: one item-info entry.
                    ls = new List<object> { list };
                    // Seven item-info fields get the empty-string-to-null rule; the set differs
                    // from the history and limit-price sets and includes flx_med_prpotn, fpric and
                    // acutype_exp_set_code.
                    ls?.ForEach((dynamic o) =>
                    {
                        // 不区分大小写
                        if (o["limit_begndate"] != null)
                        {
                            if ("".Equals(o.Value<string>("limit_begndate")))
                            {
                                o["limit_begndate"] = null;
                            }
                        }
                        if (o["limit_enddate"] != null)
                        {
                            if ("".Equals(o.Value<string>("limit_enddate")))
                            {
                                o["limit_enddate"] = null;
                            }
                        }
                        if (o["flx_med_prpotn"] != null)
                        {
                            if ("".Equals(o.Value<string>("flx_med_prpotn")))
                            {
                                o["flx_med_prpotn"] = null;
                            }
                        }
                        if (o["notlt_used_expset"] != null)
                        {
                            if ("".Equals(o.Value<string>("notlt_used_expset")))
                            {
                                o["notlt_used_expset"] = null;
                            }
                        }
                        if (o["fpric"] != null)
                        {
                            if ("".Equals(o.Value<string>("fpric")))
                            {
                                o["fpric"] = null;
                            }
                        }
                        if (o["tisode"] != null)
                        {
                            if ("".Equals(o.Value<string>("tisode")))
                            {
                                o["tisode"] = null;
                            }
                        }
                        if (o["acutype_exp_set_code"] != null)
                        {
                            if ("".Equals(o.Value<string>("acutype_exp_set_code")))
                            {
                                o["acutype_exp_set_code"] = null;
                            }
                        }
                    });
                }
                // Must list the same codes as the first switch, because each case here stores ls
                // in its own args property; a code added to only one switch either never finds its
                // node or has its parsed list dropped, and an unknown code changes none of the six
                // lists.
                switch (args.MuLuApi)
                {
                    case "20111119": args.list_11301 = ls; break;
                    case "20220327": args.list11302 = ls; break;
                    case "20220929": args.list11303 = ls; break;
                    case "10100527": args.list11304 = ls; break;
                    case "10240418": args.list11305 = ls; break;
                    case "20191112": args.list11306 = ls; break;
                }
            }
            catch (YBException)
            {
                // Rethrows without touching the context, so a YBException built by CallService
                // keeps its own details.
                throw;
            }
            catch (Exception e)
            {
                // Keeps the original exception on the shared context before wrapping, so the
                // wrapper carries only its message while the full exception stays reachable
                // through context.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }

        }

        /// <summary>
        /// 现场信息查询
        /// </summary>
        public void Call13203(Call13203Args args)
        {
            // Queries on-site records from a start date, then adds readable names to every
            // returned row.
            try
            {
                //参数
                var data = new Dictionary<string, object>
                {
                    {"begndate",args.begndate}, //就诊开始日期
                };

                var input = new Dictionary<string, object> { { "data", data } };

                Exception exception = null;
                string output = null;
                // The interface code is fixed here, and both area-code arguments are passed as
                // empty strings, unlike the catalogue query.
                var newUrl = "13203";

                exception = CallService(context, newUrl, "现场信息", input, ref output, "", false, "");

                if (exception != null)
                {
                    throw exception;
                }

                var job = JsonConvert.DeserializeObject<JObject>(output);
                var data1 = job.Value<JArray>("data");
                // A reply without a data array makes this loop fail, and that ends in the catch
                // below as a YBException.
                foreach (var item in data1)
                {
                    // Each row gains four name fields looked up from its code fields through
                    // GetFieldValueByKey with the dictionary keys "4001", "1040", "pres_type" and
                    // "1122"; the section name is read from the fxhSubd field.
                    item["ybmsg"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("4001", item.Value<string>("rslt_code")));
                    item["med_type_name"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("1040", item.Value<string>("med_type")));
                    item["pres_type_name"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("pres_type", item.Value<string>("pres_type")));
                    item["opsptorg_sect_name"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("1122", item.Value<string>("fxhSubd")));
                }

                // The caller receives the same array whose rows were extended above.
                args.data = data1;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        #region 医保上传

        [System.Runtime.CompilerServices.MethodImpl(
        System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCommand3101(YBCommandParameter parameter)
        {
            // One fragment instance serves both the view handler and the dialog, so whatever the
            // work sends to its view shows up in the dialog the user sees.
            var fgm = new EditWork3101Fgm();
            var manager = new WorkDriverManager();
            // The resource name must match the embedded file's full manifest name; if it does not,
            // the stream is null and the StreamReader below fails.
            using (var stream = Assembly.GetAssembly(typeof(RaldaVioYbPlug)).GetManifestResourceStream("RenneZa.His.YiBao.Plug.HeiLongJiang.WorkflowXmls.ybWork3101.xml"))
            {
                using (var sr = new StreamReader(stream, Encoding.UTF8))
                {
                    // The XML has to be loaded before GetWork, which looks up the work by name
                    // among those the manager has loaded.
                    manager.LoadWork(sr.ReadToEnd());
                }
            }

            var work = manager.GetWork("ybWork3101");
            // The program's work driver builds its data drivers itself; the plug-in attaches its
            // node hook and places the work's message view in the dialog.
            work.InitDataDriver(new DelegateCache().OnDataNode);
            work.OnViewEvent += new ContentNodeHandler { EditFragment = fgm }.ApplyContentView;
            // ShowDialog returns a nullable bool, so only an explicit true runs the work; closing
            // the dialog or cancelling gives false or null and skips it.
            var dialog = new FragmentDialogWindow(fgm, null);
            var result = dialog.ShowDialog();
            if (result == true)
            {
                // 执行初始化方法
                work.ExcuteWork(true);
            }
        }

        /// <summary>
        /// 2507病情诊断查询
        /// </summary>
        public string Call2507(Call2507Args args)
        {
            // Sends the caller's Data object as the payload under "data" and returns the hashcode
            // string from the reply, or null when the reply has no such key.
            try
            {
                //参数
                Exception exception = null;
                string output = null;
                string dataapi = "2507";
                var data = new Dictionary<string, object>
                {
                    {"data",args.Data},
                };

                // No infcode check is made here, so a reply that reports an error but has no
                // hashcode simply returns null.
                exception = CallService(context, dataapi,"2507病情诊断查询", data, ref output, "", false, "");

                if (exception != null)
                {
                    throw exception;
                }

                var job = JsonConvert.DeserializeObject<JObject>(output);
                return job.Value<string>("hashcode");
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// 3601 费用额度统计查询
        /// </summary>
        public JArray Call3601(object data)
        {
            // Returns the reply's data array unchanged, or null when the reply has no data key.
            try
            {
                Exception exception = null;
                string output = null;
                string dataapi = "3601";
                //参数
                var input = new Dictionary<string, object> { { "data", data } };

                exception = CallService(context, dataapi, "费用额度统计查询", input, ref output, "", false, "");
                

                if (exception != null)
                {
                    throw exception;
                }

                var job = JsonConvert.DeserializeObject<JObject>(output);
                var jarray = job.Value<JArray>("data");

                return jarray;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// 3602 结算费用删除接口
        /// </summary>
        public void Call3602(object data)
        {
            // Unlike the query calls, this delete call checks the reply status and fails unless
            // infcode is "0".
            try
            {
                Exception exception = null;
                string output = null;
                string dataapi = "3602";
                //参数
                var input = new Dictionary<string, object> { { "data", data } };

                exception = CallService(context, dataapi, "结算费用删除接口", input, ref output, "", false, "");


                if (exception != null)
                {
                    throw exception;
                }

                var job = JsonConvert.DeserializeObject<JObject>(output);
                var code = job.Value<string>("infcode");

                // Any infcode other than "0", including a missing one, counts as failure; for
                // example {"infcode":"-1","err_msg":"x"} becomes a YBException with message "x"
                // through the catch below.
                if (!"0".Equals(code))
                {
                    var message = job.Value<string>("err_msg");

                    throw new Exception(message);
                }
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }


        /// <summary>
        /// 3603 取消结算
        /// </summary>
        public void Call3603(object data)
        {
            // Follows the same status rule as 3602: only infcode "0" counts as success, and
            // err_msg becomes the exception message.
            try
            {
                Exception exception = null;
                string output = null;
                string dataapi = "3603";
                //参数
                var input = new Dictionary<string, object> { { "data", data } };

                exception = CallService(context, dataapi, "取消结算", input, ref output, "", false, "");


                if (exception != null)
                {
                    throw exception;
                }

                var job = JsonConvert.DeserializeObject<JObject>(output);
                var code = job.Value<string>("infcode");

                if (!"0".Equals(code))
                {
                    var message = job.Value<string>("err_msg");

                    throw new Exception(message);
                }
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// 3604 结算费用检查
        /// </summary>
        public JObject Call3604(object data)
        {
            // Returns the whole parsed reply, infcode included, with no status check here, so the
            // caller must inspect the result itself.
            try
            {
                Exception exception = null;
                string output = null;
                string dataapi = "3604";
                //参数
                var input = new Dictionary<string, object> { { "data", data } };

                exception = CallService(context, dataapi, "结算费用检查", input, ref output, "", false, "");
                

                if (exception != null)
                {
                    throw exception;
                }

                var job = JsonConvert.DeserializeObject<JObject>(output);
                return job;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }



        /// <summary>
        /// 3605 结算费用结果查询
        /// </summary>
        public JObject Call3605(object data)
        {
            // Also hands the complete reply object to the caller without checking infcode.
            try
            {
                Exception exception = null;
                string output = null;
                string dataapi = "3605";
                //参数
                var input = new Dictionary<string, object> { { "data", data } };

                exception = CallService(context, dataapi, "结算费用结果查询", input, ref output, "", false, "");


                if (exception != null)
                {
                    throw exception;
                }

                var job = JsonConvert.DeserializeObject<JObject>(output);
                return job;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// 4104 转出结算查询
        /// </summary>
        public JObject Call4104(object data)
        {
            // Sends the caller's object as the payload and returns the complete reply, like the
            // other query calls without a status check.
            try
            {
                Exception exception = null;
                string output = null;
                string dataapi = "4104";
                //参数
                var input = new Dictionary<string, object> { { "data", data } };

                exception = CallService(context, dataapi, "转出结算查询", input, ref output, "", false, "");


                if (exception != null)
                {
                    throw exception;
                }

                var job = JsonConvert.DeserializeObject<JObject>(output);
                return job;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// 3607 超时限制结算处理
        /// </summary>
        public JObject Call3607(object data)
        {
            // Returns the complete parsed reply; an error status inside it does not throw here.
            try
            {
                Exception exception = null;
                string output = null;
                string dataapi = "3607";
                //参数
                var input = new Dictionary<string, object> { { "data", data } };

                exception = CallService(context, dataapi, "超时限制结算处理", input, ref output, "", false, "");


                if (exception != null)
                {
                    throw exception;
                }

                var job = JsonConvert.DeserializeObject<JObject>(output);
                return job;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }


        /// <summary>
        /// 9101 文件上传服务
        /// </summary>
        public JObject Call9101(string file)
        {
            // Reads the whole file into memory as a byte array for file_id; a missing or
            // unreadable file throws here and is wrapped as a YBException.
            try
            {
                // Only the file name without its directory is sent, together with the organisation
                // code held in Common.His.his.PointOrgCode.
                var data = new Dictionary<string, object> { { "file_id", File.ReadAllBytes(file) }, { "filename", new FileInfo(file).Name }, { "org_code", Common.His.his.PointOrgCode } };
                var input = new Dictionary<string, object> { { "data", data } };
                
                Exception exception = null;
                string output = null;
                var result = CallService(context, "9101", "文件上传服务", input, ref output, "", false, "");
                if (result != null)
                {
                    throw result;
                }
                var job = JsonConvert.DeserializeObject<JObject>(output);
                return job;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }


        /// <summary>
        /// 9102 文件下载服务
        /// </summary>
        public void Call9102(string file_qury_no, string filename)
        {
            // Sends the query number, the file name and the same organisation code as the upload
            // call.
            try
            {
                var data = new Dictionary<string, object> { { "file_qury_no", file_qury_no }, { "filename", filename }, { "org_code", Common.His.his.PointOrgCode } };
                var input = new Dictionary<string, object> { { "data", data } };
                
                Exception exception = null;
                string output = null;
                // Success means only that CallService returned no exception; the reply text is not
                // parsed or returned by this method.
                var result = CallService(context, "9102", "文件下载服务", input, ref output, "", false, "");
                if (result != null)
                {
                    throw result;
                }
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
        #endregion

        #endregion

        #region 政策类型对账

        /// <summary>
        /// 对账模型
        /// </summary>
        private YBDuiZhangVMBase DuiZhangViewModel
        {
            // Another name for the base-class ReconcileModel property; reading or writing it
            // changes that property directly.
            get { return ReconcileModel; }
            set { ReconcileModel = value; }
        }

        private GuiZhou.GzOrg.Fragments.GzOrgDuiZhangPanelVM DuiZhangPanelVM
        {
            // Exposes ReconcilePanel under the panel view-model type from the GuiZhou fragments
            // namespace, passing reads and writes straight through.
            get { return ReconcilePanel; }
            set { ReconcilePanel = value; }
        }

        /// <summary>
        /// Prepares a reconciliation context from the current reconciliation view model and hands
        /// it to Init.
        /// </summary>
        private void InitYbDuiZhang()
        {
            // raldavio
            var context = DuiZhangViewModel.NewYbContext();
            // Stores the mode key under its own value as a marker in the new context, which
            // shadows the class-level context inside this method.
            context[DUI_ZHANG_MODE] = DUI_ZHANG_MODE;
            Init(context);
        }

        #endregion
    }
}
