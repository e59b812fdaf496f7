/*
 * Wraps a set of numbered medical-insurance service transactions for the plug. Each public method
 * packs its arguments into a dictionary under a "data" key, passes it to CallService together with
 * the shared context, and parses the JSON text that comes back. Most returned code values are
 * turned into display text through GetFieldValueByKey before results are written onto the args
 * object or returned. All calls share one error path: a returned exception is thrown, YBException
 * passes through, and any other exception is stored on context.Exception and rethrown as a
 * YBException. OnCommand3101 instead loads an embedded work definition, shows an editing dialog
 * and runs the work only if the dialog is confirmed.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using BribeFen.TDataDriver;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using RenneZa.His.YiBao.Service;
using System.Windows.Interop;
using RenneZa.Api.V2;
using RenneZa.His.YiBao.Util;
using System.Collections.Generic;
using RenneZa.His.YiBao.Plug.GuiZhou;
using log4net;
using System.Net.Http;
using System.Net.Http.Headers;
using ICSharpCode.SharpZipLib.Zip;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// NoInlining keeps each of these methods as its own frame on the call stack.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Call1901(Call1901Args args)
        {
            try
            {
                // A null args.date leaves DATE null through the ?. operator. valiFlag goes out as
                // the string "1" or "0", not as a JSON boolean. XZQH always carries the plug's own
                // AREA_CODE.
                var procBody = new Dictionary<string, object>
                {
                    { "type", args.type },
                    { "parentValue", args.parentValue },
                    { "XZQH", AREA_CODE},
                    { "DATE", args.date?.ToString(DateFormat) },
                    { "valiFlag", args.valiFlag ? "1" : "0" }
                };
                // Every request in this file nests its body under a single "data" key, and
                // CallService receives this outer dictionary.
                var inputParam = new Dictionary<string, object>
                {
                    { "data", procBody }
                };

                Exception ex = null;
                string output = null;
                string methodName = "1901 查询行政区划 ctl";
                // CallService reports failure by returning an exception rather than throwing it,
                // and it delivers the response text through the ref output parameter. output is
                // only read once ex is null.
                ex = CallService(context, methodName, "1901", inputParam, ref output);
                if (ex != null) throw ex;

                // 1901 results sit under "data", whereas 5101 and 5102 read "output". The cast
                // assumes the text is a JSON object. A missing key yields a null list, which is
                // stored as it is.
                JArray list = ((JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(output)).Value<JArray>("data");
                args.list = list;
            }
            catch (YBException)
            {
                // The exception already carries the context, so it is rethrown untouched. This
                // keeps its stack trace and avoids wrapping it twice.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, such as a parse error, an invalid cast or a null access, is
                // stored on the shared context before wrapping. Callers that catch YBException can
                // still reach the original cause.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Call5101(Call5101Args args)
        {
            try
            {
                Exception ex = null;
                string output = null;
                string methodName = "5101 查询省医保用药目录对照关";
                // 5101 takes no filter, so an empty object is sent as the body.
                var inputParam = new Dictionary<string, object>
                {
                    { "data", new Dictionary<string,object>() }
                };
                ex = CallService(context, methodName, "5101", inputParam, ref output);
                if (ex != null) throw ex;

                // If the response lacks "output", feedetail is null and the foreach below throws.
                // That ends up as a YBException through the general catch.
                JArray feedetail = ((JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(output)).Value<JArray>("output");

                foreach (var item in feedetail)
                {
                    // Overwrites each row's fsystemname code in place with its display value, so
                    // the returned rows do not keep the raw code.
                    item["fsystemname"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("fsystemname", item.Value<string>("fsystemname")));
                }
                args.feedetail = feedetail;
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Call5102(Call5102Args args)
        {
            try
            {
                // Null criteria are still sent, as keys with null values.
                var procBody = new Dictionary<string, object>
                {
                    { "prac_psn_type", args.prac_psn_type },
                    { "psn_cert_type", args.psn_cert_type },
                    { "certno", args.certno },
                    { "prac_psn_name", args.prac_psn_name },
                    { "prac_psn_code", args.prac_psn_code },
                };
                var inputParam = new Dictionary<string, object>
                {
                    { "data", procBody }
                };

                Exception ex = null;
                string output = null;
                string methodName = "5102 查询医保医师信息";
                ex = CallService(context, methodName, "5102", inputParam, ref output);
                if (ex != null) throw ex;

                JArray feedetail = ((JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(output)).Value<JArray>("output");

                foreach (var item in feedetail)
                {
                    // Unlike 5101, the translated values go into new f-prefixed fields. Each row
                    // keeps both the raw prac_psn_type or psn_cert_type code and its display text.
                    item["fprac_psn_type"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("prac_psn_type", item.Value<string>("prac_psn_type")));
                    item["fpsn_cert_type"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("psn_cert_type", item.Value<string>("psn_cert_type")));
                }
                args.feedetail = feedetail;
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CallMuLuApi(CallMuLuArgs args)
        {
            try
            {
                // fee_ocur_time uses the fixed yyyyMMddHHmmss pattern instead of DateFormat, so a
                // time of 14:05:09 ends the string with "140509". A null time sends null.
                var procBody = new Dictionary<string, object>
                {
                    { "med_list_codg", args.med_list_codg },
                    { "fee_ocur_time", args.fee_ocur_time?.ToString("yyyyMMddHHmmss") }
                };
                var inputParam = new Dictionary<string, object>
                {
                    { "data", procBody }
                };

                Exception ex = null;
                string output = null;
                // The API value decides which service is called and also which response section is
                // picked out further down.
                string MuLuApi = args.MuLuApi;
                // Keeps the first four characters of AREA_CODE and pads them with eight zeros into
                // a 12-character code, so "123456" gives "123400000000". An AREA_CODE shorter than
                // four characters throws here, and the throw is wrapped in YBException.
                string AreaCode = AREA_CODE.Substring(0, 4) + "00000000";
                // Unlike the fixed-code calls, both service arguments come from args. The derived
                // area code is passed in two further positions, along with false.
                ex = CallService(context, MuLuApi, args.MuLuApiName, inputParam, ref output, AreaCode, false, AreaCode);
                if (ex != null) throw ex;

                #region

                // The response is parsed once. Each section below reads its own key from this
                // object, and a missing key gives null.
                var jobj = JsonConvert.DeserializeObject<JObject>(output);

                JObject lmtpric = jobj.Value<JObject>("lmtpric_data");

                // Reset first, so a response without lmtpric_data leaves an empty list rather than
                // an earlier value.
                args.lmtpric_list = new List<dynamic>();
                if (lmtpric != null)
                {
                    // lmtpric_data is a single object. Wrapping it in a one-element JArray lets
                    // the array parser produce a one-item list of dynamic rows.
                    var ranges = DynamicUtil.ParseJsonArray(new JArray { lmtpric });
                    ranges?.ForEach(item =>
                    {
                        // These assignments go through dynamic binding, so the field names are
                        // only checked at run time. Each f-prefixed field is overwritten with its
                        // display text.
                        item.fsystemname = GetFieldValueByKey("fsystemname", item.fsystemname);
                        item.flmttypcode = GetFieldValueByKey("flmttypcode", item.flmttypcode);
                        item.flmtpricstd = GetFieldValueByKey("flmtpricstd", item.flmtpricstd);
                        item.flmttypunt = GetFieldValueByKey("flmttypunt", item.flmttypunt);
                        item.fprodiclcobllmtflag = GetFieldValueByKey("fprodiclcobllmtflag", item.fprodiclcobllmtflag);
                        item.fdivgetinsupthdrugtypflag = GetFieldValueByKey("fdivgetinsupthdrugtypflag", item.fdivgetinsupthdrugtypflag);
                        item.flmttypname = GetFieldValueByKey("flmttypname", item.flmttypname);
                    });
                    // If the parser returned null, the field ends null and replaces the empty list
                    // set above.
                    args.lmtpric_list = ranges;
                }

                // Unlike the other sections, selfpay_data is an array, so it is parsed directly
                // without wrapping.
                JArray selfpayData = jobj.Value<JArray>("selfpay_data");
                
                var selfpay_array = DynamicUtil.ParseJsonArray(selfpayData);
                selfpay_array?.ForEach(item =>
                {
                    // Display text goes into new *_name members, so each row keeps its raw
                    // emact_limit_flag, max_qty_unt and prcp_lmt_type codes.
                    item.emact_limit_flag_name = GetFieldValueByKey("emact_limit_flag", item.emact_limit_flag);
                    item.max_qty_unt_name = GetFieldValueByKey("max_qty_unt", item.max_qty_unt);
                    item.prcp_lmt_type_name = GetFieldValueByKey("prcp_lmt_type", item.prcp_lmt_type);
                });                
                // Guarantees a non-null list even when the section is missing or the parser yields
                // null.
                args.selfpay_array = selfpay_array ?? new List<dynamic>();

                // hilist_data is read here for every MuLuApi value. For Org2001SpecialBackCode the
                // same section is read again below as codeData, with a different set of translated
                // fields.
                JObject hilist = jobj.Value<JObject>("hilist_data");

                args.hilist_list = new List<dynamic>();
                if (hilist != null)
                {
                    var ranges = DynamicUtil.ParseJsonArray(new JArray { hilist });
                    ranges?.ForEach(item =>
                    {
                        // Here fsystemcode is translated as well, alongside the range and
                        // disease-name fields.
                        item.fsystemcode = GetFieldValueByKey("fsystemcode", item.fsystemcode);
                        item.fsystemname = GetFieldValueByKey("fsystemname", item.fsystemname);
                        item.fydfbmedinsrange = GetFieldValueByKey("fydfbmedinsrange", item.fydfbmedinsrange);
                        item.fddisname = GetFieldValueByKey("fddisname", item.fddisname);
                    });
                    args.hilist_list = ranges;
                }

                JObject codeData = null;
                // This switch and the one below must list the same codes. For a code in neither,
                // codeData stays null, list stays empty and no list_/list113xx field on args is
                // written.
                switch (args.MuLuApi)
                {
                    // Each case picks the response section for one catalogue type. An absent
                    // section leaves codeData null.
                    case Api.Org2001SpecialBackCode:
                        codeData = jobj.Value<JObject>("hilist_data");
                        break;

                    case Api.Org2002SpecialBackCode:
                        codeData = jobj.Value<JObject>("ivocmid_data");
                        break;

                    case Api.Org2003SpecialBackCode:
                        codeData = jobj.Value<JObject>("emaddr_data");
                        break;

                    case Api.Org2004SpecialBackCode:
                        codeData = jobj.Value<JObject>("ecifixpcy_data");
                        break;

                    case Api.Org2005SpecialBackCode:
                        codeData = jobj.Value<JObject>("ccurd_data");
                        break;

                    case Api.Org2006SpecialBackCode:
                        codeData = jobj.Value<JObject>("gsp_data");
                        break;
                }

                // Starts empty so that the assignment below writes a list even when the section is
                // missing.
                var list = new List<dynamic>();
                if (codeData != null)
                {
                    // Uses the same one-object-to-one-row wrapping as lmtpric_data. If the parser
                    // returns null, the ?. skips translation and null is what gets assigned below.
                    list = DynamicUtil.ParseJsonArray(new JArray { codeData });
                    list?.ForEach(item =>
                    {
                        item.fnatlleveitptflag = GetFieldValueByKey("fnatlleveitptflag", item.fnatlleveitptflag);
                        item.fmedmatdicatlg = GetFieldValueByKey("fmedmatdicatlg", item.fmedmatdicatlg);
                        // These two flags are translated only when present, and they use the
                        // shared "fno" key rather than a key of their own. A null flag stays null.
                        if (item.fifbasidrgflag != null)
                            item.fifbasidrgflag = GetFieldValueByKey("fno", item.fifbasidrgflag);
                        if (item.fifbsidrgflag != null)
                            item.fifbsidrgflag = GetFieldValueByKey("fno", item.fifbsidrgflag);
                        // The remaining fields are translated unconditionally and passed to
                        // GetFieldValueByKey whatever their value.
                        item.fifmedinflag = GetFieldValueByKey("fifmedinflag", item.fifmedinflag);
                        item.fszerptcostflag = GetFieldValueByKey("fszerptcostflag", item.fszerptcostflag);
                        item.fselfpayprop = GetFieldValueByKey("fselfpayprop", item.fselfpayprop);
                        item.fszhifattcashpayflag = GetFieldValueByKey("fszhifattcashpayflag", item.fszhifattcashpayflag);
                        item.fifgenediflag = GetFieldValueByKey("fifgenediflag", item.fifgenediflag);
                        item.fifbasimedinsdrugflag = GetFieldValueByKey("fifbasimedinsdrugflag", item.fifbasimedinsdrugflag);
                    });
                }

                // Routes the built list to the args member matching the API value. Each call sets
                // one member, and the others keep whatever they already held.
                switch (args.MuLuApi)
                {
                    case Api.Org2001SpecialBackCode:
                        args.list_11301 = list;
                        break;

                    case Api.Org2002SpecialBackCode:
                        args.list11302 = list;
                        break;

                    case Api.Org2003SpecialBackCode:
                        args.list11303 = list;
                        break;

                    case Api.Org2004SpecialBackCode:
                        args.list11304 = list;
                        break;

                    case Api.Org2005SpecialBackCode:
                        args.list11305 = list;
                        break;

                    case Api.Org2006SpecialBackCode:
                        args.list11306 = list;
                        break;
                }

                #endregion
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                // Failures from section parsing, including dynamic binding errors, end up wrapped
                // here as in the other calls.
                throw new YBException(e.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Call13203(Call13203Args args)
        {
            try
            {
                // begndate is passed as given, with no date formatting.
                var procBody = new Dictionary<string, object>
                {
                    { "begndate", args.begndate },
                };
                var inputParam = new Dictionary<string, object>
                {
                    { "data", procBody }
                };

                Exception ex = null;
                string output = null;
                string methodName = "13203 查询已上传目录信息";
                ex = CallService(context, methodName, "13203", inputParam, ref output);
                if (ex != null) throw ex;

                // 13203 results are under "data". In each row, four type and status codes are then
                // replaced in place by their display text, so the raw codes are lost.
                JArray data = ((JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(output)).Value<JArray>("data");
                foreach (var item in data)
                {
                    item["ftype"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("ftype", item.Value<string>("ftype")));
                    item["file_state"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("file_state", item.Value<string>("file_state")));
                    item["ftranstatus"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("ftranstatus", item.Value<string>("ftranstatus")));
                    item["fstate"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("fstate", item.Value<string>("fstate")));
                }
                args.data = data;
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

        #region 用药记录上传(3101)

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCommand3101(YBCommandParameter parameter)
        {
            // The same fragment backs the dialog and receives the work's view events, so the work
            // can update what the user sees.
            var fragment = new EditWork3101Fgm();

            var wm = new WorkDriverManager();
            // Work definitions come from an embedded resource. If the name does not match,
            // GetManifestResourceStream returns null and the StreamReader constructor throws.
            var url = "YiBao.Config.push3101.work";
            using (var stream = Assembly.GetAssembly(typeof(GzOrgYbPlug)).GetManifestResourceStream(url))
                using (var reader = new StreamReader(stream, Encoding.UTF8))
                    wm.LoadWork(reader.ReadToEnd());
            var wd = wm.GetWork("3101");
            // FilterDataHandler3101 is attached as the data handler before any execution.
            wd.InitDataDriver(FilterDataHandler3101);
            // A ContentUpdater holding the fragment forwards the work's view events to it.
            wd.OnViewEvent += new ContentUpdater { fragment = fragment }.SetContentView;

            var dlg = new FragmentDialogWindow(fragment);
            // ShowDialog returns a nullable bool. Only an explicit true runs the work, so
            // cancelling or closing the window skips it.
            if (dlg.ShowDialog() == true)
            {
                wd.ExcuteWork(true);
            }
        }

        #endregion

        #region 接口

        #region 2507 生成药品/诊疗项目/医用耗材目录编码(不用生成无用编码)
        /// <summary>
        /// 2507 生成药品/诊疗项目/医用耗材目录编码(不用生成无用编码)
        /// </summary>
        /// <param name="args"></param>
        /// <exception cref="YBException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Call2507(Call2507Args args)
        {
            try
            {
                Exception ex = null;
                string output = null;
                string methodName = "2507 生成药品/诊疗项目/医用耗材目录编码(不用生成无用编码)";
                // args.Data is forwarded unchanged as the body.
                var inputParam = new Dictionary<string, object>
                {
                    { "data", args.Data}
                };

                ex = CallService(context, methodName, "2507", inputParam, ref output);
                if (ex != null) throw ex;

                var resultObj = (JObject)JsonConvert.DeserializeObject(output);
                // Returns the generated code from refitmno, or null if the response has no such
                // key.
                return resultObj.Value<string>("refitmno");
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

        #region 3601 核酸检测结果上传  + 3602 核酸检测结果报告单下载 +3603 检测结果回写
        /// <summary>
        /// 3601 核酸检测结果上传
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="YBException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject Call3601(object data)
        {
            try
            {
                Exception ex = null;
                string output = null;
                string methodName = "3601 核酸检测结果上传";
                var inputParam = new Dictionary<string, object>
                {
                    { "data", data}
                };

                ex = CallService(context, methodName, "3601", inputParam, ref output);
                if (ex != null) throw ex;

                // The cast assumes "data" is an array. Another token type throws
                // InvalidCastException, and a missing key gives null, which fails at Count. Both
                // cases end as YBException.
                var resultArr = (JArray)JsonConvert.DeserializeObject<JObject>(output).Value<JToken>("data");
                // Only the first result row is returned. An empty array gives null.
                if (resultArr.Count > 0)
                {
                    return (JObject)resultArr[0];
                }
                return null;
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
        /// 3602 核酸检测结果报告单下载
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="YBException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Call3602(object data)
        {
            try
            {
                Exception ex = null;
                string output = null;
                string methodName = "3602 核酸检测结果报告单下载";
                var inputParam = new Dictionary<string, object>
                {
                    { "data", data}
                };

                ex = CallService(context, methodName, "3602", inputParam, ref output);
                if (ex != null) throw ex;

                var resultObj = (JObject)JsonConvert.DeserializeObject(output);
                // 接口操作是否成功的标志。元素值，“00”：成功；“01”：失败。
                var state = resultObj.Value<string>("infcode");
                // The response's own infcode is checked even after CallService succeeded. Any
                // other value, including a missing code, raises an exception carrying err_msg,
                // which the catch below wraps with the context.
                if (!"00".Equals(state))
                {
                    throw new Exception(resultObj.Value<string>("err_msg"));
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
        /// 3603 检测结果回写
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="YBException"></exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Call3603(object data)
        {
            try
            {
                Exception ex = null;
                string output = null;
                string methodName = "3603 检测结果回写";
                var inputParam = new Dictionary<string, object>
                {
                    { "data", data}
                };

                ex = CallService(context, methodName, "3603", inputParam, ref output);
                if (ex != null) throw ex;

                var resultObj = (JObject)JsonConvert.DeserializeObject(output);
                // 接口操作是否成功的标志。元素值，“00”：成功；“01”：失败。
                var state = resultObj.Value<string>("infcode");
                // Uses the same infcode check as 3602, with the same wrapping on failure.
                if (!"00".Equals(state))
                {
                    throw new Exception(resultObj.Value<string>("err_msg"));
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

        #region 审方结果查询
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject Call3604(object data)
        {
            try
            {
                Exception ex = null;
                string output = null;
                string methodName = "3604 审方结果查询";
                var inputParam = new Dictionary<string, object>
                {
                    { "data", data}
                };

                ex = CallService(context, methodName, "3604", inputParam, ref output);
                if (ex != null) throw ex;

                // Returns the whole parsed response with no infcode check and no field
                // translation, so the caller must interpret it.
                return JsonConvert.DeserializeObject<JObject>(output);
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
    }

}
