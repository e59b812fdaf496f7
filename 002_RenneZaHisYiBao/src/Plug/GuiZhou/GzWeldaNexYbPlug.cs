/*
 * Connects the hospital system to a medical insurance web service whose values travel as Base64
 * text. It covers card reading, inpatient admission, cost upload, discharge, settlement and their
 * rollbacks, outpatient order upload and settlement, and catalogue download and mapping. Init
 * loads one settings row into static fields once, and requests take the account, password, area,
 * hospital code and base URL from those fields. Most operations fill a dictionary and send it
 * through DoGet or DoPost, which Base64-encode the values, then decode the reply with DecodeData
 * or BuildResult and label its fields through AddGroupProperty. Ids returned by a registration are
 * kept on the patient or the context and sent again by later upload, settle and undo calls, so
 * registration has to come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.His.Common;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Plug.GuiZhou.Fragments;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Models.Db;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// The settings are static and shared by every instance of the plug, while context belongs to
    /// one instance. The request helpers are static and take the context only to record errors on
    /// it.
    /// </summary>
    public class GzWeldaNexYbPlug : YBBase
    {
        /// <summary>
        /// Guards the one-time settings load in Init, so two callers arriving together do not both
        /// query the settings and assign the static fields.
        /// </summary>
        private static readonly object lockObj = new object();
        /// <summary>
        /// Keys this plug's logger in the static constructor. Init uses its text to pick the
        /// settings row by YlType, and DownloadMuLu writes it as YLLB on each catalogue item.
        /// </summary>
        public static readonly int ID = 5201;

        /// <summary>
        /// Replaced on every Init call and used by all operations for inputs, outputs and error
        /// reporting. GetContext returns it, so it is null until Init has run on this instance.
        /// </summary>
        YBContext context;

        /// <summary>
        /// 是否已初始化
        /// </summary>
        private static bool inited = false;

        /// <summary>
        /// 用户名
        /// </summary>
        private static string userName;

        /// <summary>
        /// 用户密码
        /// </summary>
        private static string userPwd;

        /// <summary>
        /// 医院编码
        /// </summary>
        private static string hospCode;

        /// <summary>
        /// 数据中心
        /// </summary>
        private static string centerNo;

        /// <summary>
        /// 医保URL
        /// </summary>
        private static string api;

        #region 行政区划映射
        /// <summary>
        /// Filled in Init from the optional sixth settings parameter and handed to the card-read
        /// view. It stays null when that parameter is empty.
        /// </summary>
        private static Dictionary<string, string> AreaMap;

        #endregion

        /// <summary>
        /// Maps a service field code to the label AddGroupProperty shows. A code found here is
        /// added with continueMap true, and a code not found uses itself as its label.
        /// </summary>
        private static readonly Dictionary<string, string> ShowFieldMap = new Dictionary<string, string>()
        {
            { "3101", "人员ID" },
            { "3008", "姓名" },
            { "105", "收入证明" },
            { "381", "人员编码" },
            { "2503", "性别" },
            { "3240", "个人编号" },
            { "383", "年龄" },
            { "300", "出生日期" },
            { "386", "参加医保类别" },
            { "301", "审批结论" },
            { "3006", "编号" },
            { "420", "现居住地" },
            { "2009", "联系人电话" },
            { "118", "单位" },
            { "324", "所属地类别" },
            { "999", "备注" },
            { "3065", "专项基金账户余额" },
            { "326", "计划项目" },
            { "305", "工种" },
            { "3092", "账户余额" },
            { "119", "职业" },
            { "286", "价款" },
            { "389", "单位" },
            { "104", "病费审批" },
            { "403", "详细地址" },
            { "117", "其他情况" },
            { "489", "主要伤病" },
            { "109", "干部" },
            { "306", "医药费是否超统筹支付限额" },
            { "328", "是否协议" },
            { "225", "易地安置情况" },
            { "yab013", "医疗费总额" },
            { "yka190", "统筹支付金额" },
            { "296", "附加费统筹基金基数" },
            { "297", "附加费" },
            { "zyjdlbz", "项目编码" },
            { "yka148", "统筹基金支付" },
            { "aae140", "医保类型" },
            { "294", "工本费" },
            { "101", "转出前参加医保其他情况" },
            { "224", "转出地" },
            { "307", "意见" },
            { "390", "默认身份证号" },
            { "aae031", "个人现金支付" },
            { "ykd231", "医疗救助" },
            { "ykc295", "救助金额" },
            { "127", "伤残级次" },
            { "113", "受伤时间" },
            { "116", "单位编码" },
            { "382", "身份证号" },
            { "4381", "生育类型" },
            { "112", "单位地址" },
            { "3054", "统筹基金账户余额" },
            { "yka250", "大额支付金额" },
            { "378", "可享受医保部分金额" },
            { "359", "已使用医保部分金额" },
            { "1002", "卡号" },
            { "ykc282", "公务员支付金额" },
            { "ykc20835", "其他支付金额" },
            { "aae019", "个人账户支付" },
            { "yke122", "账户余额" },
            { "302", "审批人" },
            { "352", "医疗服务项目" },
            { "2514", "银行卡号" },
            { "309", "审批日期" },
            { "398", "状态" }
        };

        /// <summary>
        /// Translates raw values into display text for each field code. AddGroupProperty applies it
        /// to "2503" and "agc013", and DownloadMuLu uses the "agc013" table for the self-pay type.
        /// Values not listed are shown unchanged.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> FieldValueMap = new Dictionary<string, Dictionary<string, string>>() {
            {
                "2503",
                new Dictionary<string, string> {
                    {"1","男" },
                    {"2","女" }
                }
            }, {
                "agc013",
                new Dictionary<string, string> {
                    {"07","天灾人祸" },
                    {"19","其他1" },
                    {"99","其他2" },
                    {"05","复员" },
                    {"101","国有关闭企破产" },
                    {"29","离、退休人员" },
                    {"0","劳动人事关系在乡镇、" },
                    {"47","自由职业者" },
                    {"04","转业" },
                    {"27","城镇集体" },
                    {"25","城镇职工" },
                    {"48","新闻单位事业编制人员" },
                    {"08","自谋职业" },
                    {"06","大中专" },
                    {"41","自由职业者" },
                    {"26","加女兵" }
                }
            }
        };

        /// <summary>
        /// 日期值显式格式
        /// </summary>
        private static readonly string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Registers a log4net logger under ID before the class is first used, so the
        /// YBLogger.Log(ID, ...) calls in the helpers have a target.
        /// </summary>
        static GzWeldaNexYbPlug()
        {
            YBLogger.RegisterLog(ID, log4net.LogManager.GetLogger("GzWeldaNexYbPlug"));
        }

        /// <summary>
        /// Returns a shallow copy with the password entry replaced, which leaves the caller's
        /// dictionary unchanged because it is still used afterwards. Null input, or input without a
        /// "password" key, is returned as it is.
        /// </summary>
        static Dictionary<string, object> MaskPassword(Dictionary<string, object> data)
        {
            if (data == null || !data.ContainsKey("password")) return data;
            var copy = new Dictionary<string, object>(data);
            copy["password"] = "******";
            return copy;
        }

        /// <summary>
        /// Serialises one request dictionary for the log with its password masked. Requests are
        /// logged after sending, so the logged values are the Base64 forms that EncodeData left in
        /// the dictionary.
        /// </summary>
        static string LogData(Dictionary<string, object> data)
        {
            return JsonConvert.SerializeObject(MaskPassword(data));
        }

        /// <summary>
        /// Masks each dictionary in the list. A null list serialises as null.
        /// </summary>
        static string LogData(List<Dictionary<string, object>> list)
        {
            return JsonConvert.SerializeObject(list?.Select(MaskPassword).ToList());
        }

        /// <summary>
        /// Replaces the parameter that starts with "password=" with a fixed mask and keeps the
        /// other parameters in their order. The parameter name stays plain text even when its value
        /// is Base64, so the match still works.
        /// </summary>
        static string LogData(string queryString)
        {
            if (string.IsNullOrEmpty(queryString)) return queryString;
            return string.Join("&", queryString.Split('&').Select(p => p.StartsWith("password=") ? "password=******" : p));
        }

        /// <summary>
        /// Sends a ready-made query string by GET. On success it returns null and puts the raw body
        /// in result. An HTTP error status throws a YBException. Any other failure, such as network
        /// errors, timeouts or an unreadable error body, is logged, stored on context.Exception and
        /// returned, not thrown. Callers therefore both catch and check the return value.
        /// </summary>
        static YBException DoGet(YBContext context, string action,string queryString, out string result)
        {
            // queryString must already be Base64-encoded and escaped. api comes from Init, so a
            // call made before Init builds its URL from a null base and fails inside the try.
            string url = api + "/" + action + "?" + queryString;
            result = "";

            try
            {

                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(60);
                    // Blocks on the asynchronous calls, so failures arrive wrapped in an
                    // AggregateException and reach the general catch below, which returns them.
                    // The 60-second timeout also ends up there.
                    var resp = client.GetAsync(new Uri(url)).Result;
                    string respString = resp.Content.ReadAsStringAsync().Result;
                    if (resp.IsSuccessStatusCode == false)
                    {
                        // An error body that looks like JSON is Base64-decoded like any other
                        // reply, and its "message" is thrown. If one of its values is not valid
                        // Base64, or "message" is missing, that exception is caught below and
                        // returned instead.
                        if (!string.IsNullOrEmpty(respString) && respString.StartsWith("{"))
                        {
                            var exResult = JsonConvert.DeserializeObject<Dictionary<string, object>>(respString);
                            DecodeData(exResult);
                            throw new YBException(exResult["message"].ToString(), context);
                        }
                        else
                        {
                            throw new YBException("请求异常" + respString, context);
                        }
                    }
                    

                    result = respString;

                    return null;
                }
            }
            catch (YBException)
            {
                // Lets the YBException built from an error status pass through unchanged, so the
                // general catch does not turn it into a returned value.
                throw;
            }
            catch (Exception ex)
            {
                // Logs the request with the password masked and keeps the original exception on
                // the context before returning the wrapper.
                YBLogger.Log(ID, action, LogData(queryString), ex.Message);
                context.Exception = ex;
                return new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Builds a query string from the dictionary and passes it to the string overload. A
        /// YBException thrown by that overload propagates, and an error it returns is passed back
        /// unchanged.
        /// </summary>
        static YBException DoGet(YBContext context, string action, Dictionary<string, object> postData, out string result)
        {
            result = "";

            try
            {
                // EncodeData rewrites the caller's dictionary in place, so afterwards its values
                // are Base64. The callers' log lines therefore show encoded values, and sending
                // the same dictionary twice would encode it twice.
                EncodeData(postData);

                string queryString = "";
                foreach (var f in postData)
                {
                    // Base64 output can contain '+', '/' and '='. For example, "ab" encodes to
                    // "YWI=" and goes out as "YWI%3D".
                    queryString += string.Format("&{0}={1}", f.Key, Uri.EscapeDataString(f.Value?.ToString() ?? ""));
                }
                // This drops the leading '&'. An empty dictionary makes Substring throw, and the
                // catch below turns that into a returned YBException. Values are URL-escaped after
                // encoding, and a null value becomes an empty parameter.
                queryString = queryString.Substring(1, queryString.Length - 1);

                // Errors the inner call returns come back through this return. A YBException it
                // throws passes the catch below unchanged.
                return DoGet(context, action, queryString, out result);
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                YBLogger.Log(ID, action, LogData(postData), ex.Message);
                context.Exception = ex;
                return new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Same contract as DoGet, but the encoded dictionary is sent as a JSON body, so nested
        /// lists such as cost lines travel as arrays. Returns null on success, throws on an HTTP
        /// error status and returns other failures.
        /// </summary>
        static YBException DoPost(YBContext context, string action, Dictionary<string, object> postData, out string result)
        {
            string url = api + "/" + action;
            result = "";

            try
            {
                EncodeData(postData);

                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(60);

                    // Serialised after EncodeData, so every string and scalar in the body is
                    // Base64 text, including those inside nested item lists. Null values stay JSON
                    // null.
                    HttpContent content = new StringContent(JsonConvert.SerializeObject(postData));

                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    var resp = client.PostAsync(new Uri(url), content).Result;
                    var respString = resp.Content.ReadAsStringAsync().Result;

                    if (resp.IsSuccessStatusCode == false)
                    {
                        if (!string.IsNullOrEmpty(respString) && respString.StartsWith("{"))
                        {
                            var exResult = JsonConvert.DeserializeObject<Dictionary<string, object>>(respString);
                            DecodeData(exResult);
                            throw new YBException(exResult["message"].ToString(), context);
                        }
                        else
                        {
                            throw new YBException("请求异常" + respString, context);
                        }
                    }

                    result = respString;

                    return null;
                }
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                YBLogger.Log(ID, action, LogData(postData), ex.Message);
                context.Exception = ex;
                return new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Variant for a top-level JSON array. Each element is encoded before the list is
        /// serialised, and the return-or-throw contract matches the other request helpers.
        /// </summary>
        static YBException DoPost(YBContext context, string action, List<Dictionary<string, object>> postData, out string result)
        {
            string url = api + "/" + action;
            result = "";

            try
            {
                postData.ForEach(EncodeData);

                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(60);

                    HttpContent content = new StringContent(JsonConvert.SerializeObject(postData));

                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    var resp = client.PostAsync(new Uri(url), content).Result;
                    var respString = resp.Content.ReadAsStringAsync().Result;

                    if (resp.IsSuccessStatusCode == false)
                    {
                        if (!string.IsNullOrEmpty(respString) && respString.StartsWith("{"))
                        {
                            var exResult = JsonConvert.DeserializeObject<Dictionary<string, object>>(respString);
                            DecodeData(exResult);
                            throw new YBException(exResult["message"].ToString(), context);
                        }
                        else
                        {
                            throw new YBException("请求异常" + respString, context);
                        }
                    }

                    result = respString;

                    return null;
                }
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                YBLogger.Log(ID, action, LogData(postData), ex.Message);
                context.Exception = ex;
                return new YBException(ex.Message, context);
            }
        }

        public override int Id()
        {
            return ID;
        }


        /// <summary>
        /// Loads the settings once with double-checked locking on lockObj. Later calls only replace
        /// the instance context, even when they carry another hospital code. Returns true or
        /// throws, and a failure leaves inited false, so the next call tries again.
        /// </summary>
        public override bool Init(YBContext context)
        {
            this.context = context;

            if (inited == false)
            {
                lock (lockObj)
                {
                    if (inited == false)
                    {
                        // Looks up the settings by the hospital code input and takes the row whose
                        // YlType equals the text of ID. A null list or a missing row both lead to
                        // the message below.
                        YbHospitalUseRec rec = YbHospitalUseRecApi.List(context.GetInput(InputProperty.ChosCode).ToString())
                            ?.Find(c => c.YlType.Equals(ID.ToString()));

                        if (rec == null)
                        {
                            throw new YBException("医院基础设置为空，请完善医院基础设置", context);
                        }

                        // The settings parameters are fixed by position: 1 account, 2 password, 3
                        // data centre code, 4 hospital code, 5 the prefix every request URL starts
                        // with, and 6 the optional area list.
                        userName = rec.YbParams1;
                        userPwd = rec.YbParams2;
                        centerNo = rec.YbParams3;
                        hospCode = rec.YbParams4;
                        api = rec.YbParams5;

                        if (!string.IsNullOrEmpty(rec.YbParams6))
                        {
                            // Expects an object whose "rows" is an array of single-entry objects.
                            // The first key of each row becomes the map key and its value the map
                            // value, so {"rows":[{"k1":"v1"},{"k2":"v2"}]} gives k1→v1 and k2→v2.
                            // A repeated key makes ToDictionary throw and an empty row makes First
                            // throw, in both cases before inited is set.
                            AreaMap = ((JArray)JsonConvert.DeserializeObject<Dictionary<string, object>>(rec.YbParams6)["rows"]).ToObject<List<Dictionary<string,string>>>().ToDictionary((k) => k.First().Key, (v) => v.First().Value);
                        }

                        inited = true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Converts text to Base64 using the platform's default encoding, so DB64 must decode with
        /// the same encoding. Null and empty strings pass through unchanged, which is why callers
        /// add ?? "" before escaping.
        /// </summary>
        static string B64(string str)
        {
            if (!string.IsNullOrEmpty(str)) return Convert.ToBase64String(Encoding.Default.GetBytes(str));
            else
            {
                return str;
            }
        }

        /// <summary>
        /// Reverses B64. Null and empty strings pass through. Text that is not valid Base64 throws
        /// FormatException, which the calling operations wrap in a YBException.
        /// </summary>
        static string DB64(string str) {
            if (!string.IsNullOrEmpty(str)) return Encoding.Default.GetString(Convert.FromBase64String(str));
            else
            {
                return str;
            }
        }

        /// <summary>
        /// Decodes every value in place. The keys are copied to an array first, because assigning
        /// through the indexer while enumerating the live key collection would invalidate the
        /// enumerator.
        /// </summary>
        static void DecodeData(IDictionary<string, string> data)
        {
            foreach (string field in data.Keys.ToArray())
            {
                data[field] = DB64(data[field]);
            }
        }

        /// <summary>
        /// Decodes string values in place and recurses into values that are IDictionary&lt;string,
        /// object&gt;. Values Newtonsoft gives as JArray or JObject, and numbers or booleans, are
        /// left alone, which is why callers decode the rows of reply arrays one by one.
        /// </summary>
        static void DecodeData(IDictionary<string, object> data) {
            foreach (string field in data.Keys.ToArray())
            {
                var value = data[field] as string;
                if (value != null)
                {
                    data[field] = DB64(value);
                }
                else
                {
                    var dict = data[field] as IDictionary<string, object>;
                    if (dict != null)
                    {
                        DecodeData(dict);
                    }
                }
            }
        }

        /// <summary>
        /// Base64-encodes values in place. Strings are encoded directly, and other non-null scalars
        /// go through ToString first, so an int 5000 becomes the Base64 of "5000". Each dictionary
        /// inside a List&lt;Dictionary&lt;string, object&gt;&gt; is encoded recursively while the
        /// list itself stays. Null values stay null.
        /// </summary>
        static void EncodeData(IDictionary<string, object> data)
        {
            foreach (string field in data.Keys.ToArray())
            {
                var value = data[field] as string;
                if (value != null)
                {
                    data[field] = B64(value);
                }
                else
                {
                    var list = data[field] as List<Dictionary<string, object>>;
                    if (list != null)
                    {
                        foreach (var l in list)
                        {
                            EncodeData(l);
                        }
                    }
                    else
                    {
                        if (data[field] != null)
                        {
                            data[field] = B64(data[field].ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses a flat JSON object of string values and decodes it. A reply with nested objects
        /// or arrays cannot be read this way, so replies that carry lists are parsed with object
        /// values instead.
        /// </summary>
        static Dictionary<string, string> BuildResult(string jsonResult)
        {
            var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonResult);
            DecodeData(data);
            return data;
        }

        /// <summary>
        /// Adds one row to a display group. The code is both key and name, the label comes from
        /// ShowFieldMap or is the code itself, and the shown value comes from FieldValueMap, with
        /// the raw value passed as well. For example, code "2503" with value "1" is labelled 性别 and
        /// shown as 男, and the raw "1" is kept.
        /// </summary>
        static void AddGroupProperty<T>(YBPropertyGroup<T> group, string code, string value) where T : YBProperty
        {
            string name = code;
            string label = code;
            bool continueMap = false;

            if (ShowFieldMap.ContainsKey(code))
            {
                label = ShowFieldMap[code];
                continueMap = true;
            }

            string showValue = value;
            // For a code that has a value table, a null value makes ContainsKey throw
            // ArgumentNullException. Codes without a table accept null.
            if (FieldValueMap.ContainsKey(code) && FieldValueMap[code].ContainsKey(value))
            {
                showValue = FieldValueMap[code][value];
            }

            group.Add(code, name, showValue, continueMap, label, value);
        }

        /// <summary>
        /// Card-read callback for the dialog in GetPatients. It sends a GET with a hand-built query
        /// string, then puts the decoded rows in vm.PatientList and the first row's "3092" value in
        /// the balance. Errors are shown in a message box and not rethrown, so whatever invokes the
        /// callback sees no exception.
        /// </summary>
        void _HttpRequestAction(RenneZa.His.YiBao.Plug.GuiZhou.Fragments.GzWeldaNexReadCardFgmVM vm)
        {
            try
            {
                string action = "PerId";

                // An area chosen in the view wins. Otherwise the data centre code from the
                // settings is used.
                string area = !string.IsNullOrEmpty(vm.Area) ? vm.Area : centerNo;

                // Built by hand because the string overload of DoGet sends the query as given.
                // Each value is Base64-encoded and then escaped, and ?? "" turns a null setting
                // into an empty parameter. DateStr is the current year.
                string queryString = "account=" + Uri.EscapeDataString(B64(userName) ?? "")
                    + "&password=" + Uri.EscapeDataString(B64(userPwd) ?? "")
                    + "&AreaCode=" + Uri.EscapeDataString(B64(area) ?? "")
                    + "&Hospcode=" + Uri.EscapeDataString(B64(hospCode) ?? "")
                    + "&CardNo=" + Uri.EscapeDataString(B64(vm.CardNo) ?? "")
                    + "&Cardtype=" + Uri.EscapeDataString(B64(vm.CardNo) ?? "")
                    + "&Idcard=" + Uri.EscapeDataString(B64(vm.CardNo) ?? "")
                    + "&DateStr=" + Uri.EscapeDataString(B64(DateTime.Now.Year.ToString()) ?? "");

                YBException ex = null;
                string result = null;

                // The reply is logged whether or not the call failed. After a returned error,
                // result is an empty string.
                ex = DoGet(context, action, queryString, out result);
                YBLogger.Log(ID, action, LogData(queryString), result);
                if (ex != null) throw ex;

                List<object> list = new List<object>();
                // The reply is a JSON array of flat objects. Each object is decoded and handed to
                // the view.
                foreach (var data in JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(result))
                {
                    DecodeData(data);
                    list.Add(data);
                }
                vm.PatientList = list;

                // An empty array makes list[0] throw, which ends in the general alert below. By
                // then the view's PatientList has already been set to the empty list.
                vm.familyAccountBalance = (string)((dynamic)list[0])["3092"];
            }
            catch (YBException ex)
            {
                // Service errors are shown as an identity-card read error, and all other errors as
                // an unknown error.
                WdWinUtils.Alert("读取居民身份证出错：" + ex.Message,"消息");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert("未知异常" + ex.Message, "消息");
            }
        }

        public override YBContext GetContext()
        {
            return context;
        }
        

        /// <summary>
        /// Shows the card-read dialog and builds exactly one YBPatient from the row the user
        /// picked. Cancelling throws a YBException with IsCancel set. A row that lacks any key read
        /// below, or has a birth date that cannot be parsed, becomes an unknown-error YBException.
        /// </summary>
        public override List<YBPatient> GetPatients()
        {
            try
            {
                var f = new RenneZa.His.YiBao.Plug.GuiZhou.Fragments.GzWeldaNexReadCardFgm();
                f.Model.CardNo = centerNo;
                f.Model.AreaMap = AreaMap;
                f.Model.Area = centerNo;
                // The callback is attached after Model.Init. Every read from the dialog goes
                // through _HttpRequestAction, which uses this plug's static settings.
                f.Model.Init();
                f.Model.OnReadCard = _HttpRequestAction;
                var fd = new FragmentDialogWindow(f, null);

                
                Dictionary<string, string> data = null;
                // Only an explicit true from ShowDialog counts. False and null both take the
                // cancel path.
                if (fd.ShowDialog() == true)
                {
                    data = f.Model.Patient;
                }
                else
                {
                    throw new YBException("压卡操作取消", context){ IsCancel = true };
                }
               

                List<YBPatient> list = new List<YBPatient>();
                YBPatient patient = new YBPatient();
                // Keys follow ShowFieldMap: "3101" becomes Id, "3240" IDNo, "3008" Name and "381"
                // FamilyCode. Each lookup throws if the row lacks its key.
                patient.Id = data["3101"];
                patient.IDNo = data["3240"];
                patient.Name = data["3008"];
                patient.Sex = data["2503"];
                // DateTime.Parse uses the current culture. A missing or unparsable "300" ends in
                // the general catch.
                patient.BirthDay = DateTime.Parse(data["300"]);
                patient.Age = data["383"];
                patient.CenterCode = centerNo;
                patient.CardCode = data["386"];
                patient.FamilyCode = data["381"];
                patient.Address = data["420"];

                YBPatientGroup group = new YBPatientGroup()
                {
                    Name = "人员信息",
                    Id = patient.Id
                };
                patient.Groups.Add(group);

                // Every field, listed in ShowFieldMap or not, is copied into the patient's indexer
                // and shown in the group. Later calls read entries such as "381" and "3101" back
                // through that indexer.
                foreach (var item in data)
                {
                    patient[item.Key] = item.Value;
                    AddGroupProperty(group, item.Key, item.Value);
                }
               
                list.Add(patient);
                return list;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is rethrown as a YBException, so callers only have to handle
                // one exception type.
                throw new YBException("未知异常" + ex.Message, context);
            }
        }


        /// <summary>
        /// Runs the base checks first and returns false if they fail. Only ZhuYuanPatientInfo is
        /// handled here, and it requires an admission diagnosis code. Any other type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override bool Validate(YBValidateType type, object data)
        {
            bool validate = base.Validate(type, data);
            if (validate == false)
            {
                return validate;
            }

            switch (type)
            {
                case YBValidateType.ZhuYuanPatientInfo:
                    var patient = (data as YBZhuYuanPatient);

                    if (string.IsNullOrEmpty(patient.RuYuanZhenDuanCode))
                    {
                        throw new YBException("未知异常，未传入入院诊断", context);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }

            return true;
        }

        /// <summary>
        /// Accepts the Patient, Patients and YBInputParameters keys without doing any work. Any
        /// other key throws ArgumentOutOfRangeException.
        /// </summary>
        public override void OnSetContextData(YBDataProperty key, object data)
        {
            switch (key)
            {
                case YBDataProperty.Patient:
                case YBDataProperty.Patients:
                case YBDataProperty.YBInputParameters:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("key", key, null);
            }
        }

        /// <summary>
        /// Registers an admission with InHosReg over GET. The card patient in the context supplies
        /// "381" and Id, and the hospital patient supplies admission number, diagnosis, department,
        /// time, doctor, bed and phone. The reply's "akc190" becomes the only output row and the
        /// YiBaoId output. The later undo, cost, discharge and settlement methods send
        /// patient.YiBaoId under that same key.
        /// </summary>
        public override List<YBOutputPropertyGroup> ZhuYuanDengJi(YBZhuYuanPatient patient)
        {
            try
            {
                // Needs a Patient in the context that carries the "381" indexer entry GetPatients
                // copies in. A missing patient or entry fails and is reported as an unknown-error
                // YBException.
                YBPatient p = context.GetData<YBPatient>(YBDataProperty.Patient);

                Dictionary<string, object> postData = new Dictionary<string, object>();
                postData["account"] = userName;
                postData["password"] = userPwd;
                postData["AreaCode"] = centerNo;
                postData["Hospcode"] = hospCode;
                postData["type"] = "1";
                postData["Inpatientno"] = patient.ZhuYuanNo;
                postData["381"] = p["381"].ToString();
                postData["Persondate"] = p.Id;
                postData["MedicalDate"] = "";
                postData["Medicaltype"] = "";
                postData["Diecode"] = patient.RuYuanZhenDuanCode; //入院编码
                postData["Diseasename"] = patient.OtherZhenDuanId; //入院名称
                postData["Doctname"] = ""; //医生
                postData["Doctno"] = ""; //医生ID
                postData["Deptcode"] = ""; //科室编码
                postData["Deptname"] = ""; //科室名称
                postData["Innhostime"] = ""; //病房
                postData["Instatus"] = ""; //入院状态
                postData["Outdate"] = ""; //出院时间
                postData["OutPatNo"] = ""; //出院就诊流水号
                postData["Keshi"] = patient.RuYuanKeShi; //科室
                // Without an admission time the value is null, which DoGet sends as an empty
                // parameter.
                postData["InTime"] = patient.RuYuanDateTime?.ToString(DateTimeFormat);
                postData["Odecode"] = "2";
                postData["Ocondition"] = "";
                postData["wxmode"] = patient.RuYuanStatus;
                postData["Otname"] = patient.ZhuYuanDoctor; //医生
                postData["Bed"] = patient.BedNo; //床位
                postData["Otuserid"] = "";
                postData["Otdeptcode"] = "";
                postData["Otdeptname"] = "";
                postData["Oouttime"] = "";
                postData["Diagnosistime"] = "";
                postData["Personno"] = "";
                postData["SYsbid"] = "";
                postData["2009"] = patient.ParticipantTelecom;
                postData["SCode"] = "";
                postData["SUse"] = "";
                postData["SDate"] = "";
                postData["Returnflag"] = "";
                postData["Fzyy"] = "";
                
                // Sent by GET, so every key in the dictionary, blank or not, appears in the query
                // string.
                var ex = DoGet(context, "InHosReg", postData, out string result);
                YBLogger.Log(ID, "InHosReg", LogData(postData), result);
                if (ex != null) throw ex;

                // A reply without "akc190" throws KeyNotFoundException, which is reported as an
                // unknown error.
                Dictionary<string, string> map = BuildResult(result);
                YBOutputPropertyGroup output = new YBOutputPropertyGroup()
                {
                    Id = patient.ZhuYuanNo,
                    Name = "输出信息",
                };
                var list = new List<YBOutputPropertyGroup>();
                list.Add(output);
                AddGroupProperty(output, "akc190", map["akc190"]);

                context
                    .SetOutput(OutputProperty.YiBaoId, map["akc190"])
                    .SetOutput(OutputProperty.DataCenterCode, centerNo);

                return list;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new YBException("未知异常" + ex.Message, context);
            }
        }

        /// <summary>
        /// Cancels the admission registration identified by patient.YiBaoId through InHosRollback,
        /// with an empty reason.
        /// </summary>
        public override void ZhuYuanDengJiUndo(YBZhuYuanPatient patient)
        {
            try
            {
                Dictionary<string, object> postData = new Dictionary<string, object>();
                postData["account"] = userName;
                postData["password"] = userPwd;
                postData["AreaCode"] = centerNo;
                postData["Hospcode"] = hospCode;
                postData["akc190"] = patient.YiBaoId;
                postData["Cancelreason"] = "";

                var ex = DoGet(context, "InHosRollback", postData, out string result);
                YBLogger.Log(ID, "InHosRollback", LogData(postData), result);
                if (ex != null) throw ex;

                Dictionary<string, string> map = BuildResult(result);
                // Success means "ajc000" equals "1". Any other value throws with the service text
                // under "akc003". A reply missing either key fails with KeyNotFoundException,
                // which the catch below wraps.
                if (!"1".Equals(map["ajc000"])) throw new YBException(map["akc003"], context);

                return;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Deletes the admission's uploaded cost lines. Only the registration id is sent, so
        /// individual lines cannot be chosen.
        /// </summary>
        public override void DeleteZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            try
            {
                Dictionary<string, object> postData = new Dictionary<string, object>();
                postData["account"] = userName;
                postData["password"] = userPwd;
                postData["AreaCode"] = centerNo;
                postData["Hospcode"] = hospCode;
                postData["akc190"] = patient.YiBaoId;

                var ex = DoGet(context, "InHosDelItemDetail", postData, out string result);
                YBLogger.Log(ID, "InHosDelItemDetail", LogData(postData), result);
                if (ex != null) throw ex;

                Dictionary<string, string> map = BuildResult(result);
                if (!"1".Equals(map["ajc000"])) throw new YBException(map["akc003"], context);

                return;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Uploads all cost lines of an admission in one POST. If any line lacks a medical
        /// insurance item code, the whole upload stops before any request, and the message lists
        /// every such line's HIS name and code. The reply's status and message are under "asc000"
        /// and "akc185", and its "outlist" rows become the returned items.
        /// </summary>
        public override List<YBUploadedCostDetailItem> UploadCostDetail(YBZhuYuanPatient patient, List<YBZhuYuanCostDetailItem> detailList)
        {
            try
            {
                //未维护医保目录
                var noMULuList = detailList.FindAll((c) => string.IsNullOrEmpty(c.YBItemCode));
                // For example, unmapped items A with code 1 and B with code 2 give
                // "存在未维护医保目录的诊疗项目，项目名称:A，编码:1，项目名称:B，编码:2".
                if (noMULuList.Count > 0)
                {
                    string msg = "存在未维护医保目录的诊疗项目";
                    noMULuList.ForEach((c) => {
                        msg += string.Format("，项目名称:{0}，编码:{1}", c.HisItemName, c.HisItemCode);
                    });
                    throw new YBException(msg, context);
                }

                Dictionary<string, object> postData = new Dictionary<string, object>();
                postData["account"] = userName;
                postData["password"] = userPwd;
                postData["AreaCode"] = centerNo;
                postData["Hospcode"] = hospCode;
                postData["Doctname"] = patient.ZhuYuanDoctor;
                postData["386"] = patient.YiBaoNo;
                postData["3008"] = patient.PatientName;
                postData["Idcard"] = patient["381"].ToString();
                postData["AkC191"] = patient.YiBaoPatientId;
                postData["akc190"] = patient.YiBaoId;
                // Sends the line count as text alongside the list that goes in "InItem".
                postData["akc008"] = detailList.Count.ToString();

                List<Dictionary<string, object>> postItems = new List<Dictionary<string, object>>();
                foreach (var item in detailList)
                {
                    Dictionary<string, object> postItem = new Dictionary<string, object>();
                    postItem["akc181"] = item.ItemSerialNumber;
                    postItem["akc199"] = item.HisItemCode;
                    postItem["Ylcode"] = item.YBItemCode;
                    postItem["Ylname"] = item.YBItemName;
                    postItem["Ylgg"] = item.Spec;
                    postItem["Ylbzgg"] = item.JiXing;
                    postItem["Ylunit"] = item.Unit;
                    postItem["Ylprice"] = item.UnitPrice;
                    postItem["Yncnt"] = item.Quantity;
                    // ChuFangDate is parsed with the current culture and sent in the fixed format.
                    // One date that cannot be parsed aborts the whole upload.
                    postItem["YLkctime"] = DateTime.Parse(item.ChuFangDate).ToString(DateTimeFormat);
                    postItem["sysbid"] = "";

                    postItems.Add(postItem);
                }

                // Because of this nested list the call uses DoPost. EncodeData encodes each line's
                // values, and the JSON body keeps the lines as an array.
                postData["InItem"] = postItems;

                var ex = DoPost(context, "InHosUploadItem", postData, out string result);
                YBLogger.Log(ID, "InHosUploadItem", LogData(postData), result);
                if (ex != null) throw ex;

                Dictionary<string, object> data = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);
                DecodeData(data);

                // Only a string "1" under "asc000" counts as success, because DecodeData leaves
                // numbers as they are and "1".Equals does not match a number.
                if (!"1".Equals(data["asc000"])) throw new YBException(data["akc185"].ToString(), context);

                // "outlist" must be a JSON array. Its rows are JObjects that DecodeData skipped on
                // the outer map, so each row is decoded below.
                var detailArray = (JArray)data["outlist"];


                var upList = new List<YBUploadedCostDetailItem>();

                foreach (var item in detailArray)
                {
                    // Each row is read as string values and decoded separately from the outer map.
                    var data2 = item.ToObject<Dictionary<string, string>>();
                    DecodeData(data2);

                    YBUploadedCostDetailItem detailItem = new YBUploadedCostDetailItem();
                    // Each answered line carries the serial number it was sent under (akc181),
                    // which ties it back to its HIS cost.
                    detailItem.YBCostId = data2.TryGetValue("akc181", out string costId) ? costId : null;
                    // All reply fields, including akc181, are kept on the item's indexer.
                    foreach (var d in data2)
                    {
                        detailItem[d.Key] = d.Value;
                    }

                    upList.Add(detailItem);
                }

                return upList;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Registers the discharge with OutHosReg. The discharge department is taken from
        /// patient.RuYuanKeShi, and DThigcp carries patient.Cost as text. The status check follows
        /// the same "ajc000"/"akc003" rule as the rollbacks.
        /// </summary>
        public override void ChuYuan(YBZhuYuanPatient patient)
        {
            try
            {
                Dictionary<string, object> postData = new Dictionary<string, object>();
                postData["account"] = userName;
                postData["password"] = userPwd;
                postData["AreaCode"] = centerNo;
                postData["Hospcode"] = hospCode;
                postData["akc190"] = patient.YiBaoId; //入院登记号
                postData["Outhosdate"] = patient.ChuYuanDate.ToString(DateTimeFormat); //出院日期
                postData["Outdeptno"] = patient.RuYuanKeShi; //出院科室编码
                postData["Outstatus"] = patient.ChuYuanStatus; //出院情况代码
                postData["Diecode"] = patient.ChuYuanZhenDuanCode; //出院诊断
                postData["Diseasename"] = patient.OtherZhenDuanId;
                postData["Doctname"] = "";
                postData["Diseasecode"] = ""; //病种编码
                postData["Hostype"] = ""; //住院类型
                postData["Doctno"] = "";
                postData["Deptcode"] = "";
                postData["Deptname"] = "";
                postData["Norsvday"] = ""; //正常住院天数（医保结算专用）
                postData["Carupaslarea"] = ""; //车辆抢救地点
                postData["OutPatNo"] = "";
                postData["Innhostime"] = "";
                postData["Instatus"] = "";
                postData["Carno"] = ""; //车牌号
                postData["Accsttype"] = ""; //机动车事故类型
                postData["Otdeptcode"] = "";
                postData["Otdeptname"] = "";
                postData["Oouttime"] = "";
                postData["DThigcp"] = patient.Cost.ToString(); //住院总金额

                var ex = DoGet(context, "OutHosReg", postData, out string result);
                YBLogger.Log(ID, "OutHosReg", LogData(postData), result);
                if (ex != null) throw ex;

                Dictionary<string, string> map = BuildResult(result);
                if (!"1".Equals(map["ajc000"])) throw new YBException(map["akc003"], context);

                return;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new YBException("未知异常" + ex.Message, context);
            }
        }

        /// <summary>
        /// Pre-settles or settles an admission with OutHosSetl and maps the reply into a
        /// YBZhuYuanJieSuan with three display groups: all reply fields, the cost detail rows and
        /// the personal account payment rows. Money fields are read with decimal.Parse, so each
        /// listed key must be present and numeric, or the failure is wrapped in a YBException.
        /// </summary>
        public override YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan)
        {
            try
            {
                Dictionary<string, object> postData = new Dictionary<string, object>();
                postData["account"] = userName;
                postData["password"] = userPwd;
                postData["AreaCode"] = centerNo;
                postData["Hospcode"] = hospCode;
                postData["akc190"] = patient.YiBaoId;
                postData["Zhylx"] = patient.YiLiaoType;
                postData["Outhosdate"] = patient.ChuYuanDate.ToString(DateTimeFormat);
                // "1" asks for a pre-settlement and "2" for the real one. Both use the same reply
                // mapping.
                postData["type"] = isYuJieSuan ? "1" : "2";
                postData["Otherpayment"] = "";
                postData["Operator"] = context.GetInput(InputProperty.UserId);

                var ex = DoGet(context, "OutHosSetl", postData, out string result);
                YBLogger.Log(ID, "OutHosSetl", LogData(postData), result);
                if (ex != null) throw ex;

                // Parsed with object values because the reply holds arrays. DecodeData decodes
                // only the string values, so "yljsbxcjsmx" and "grzhzfxx" stay JArray.
                Dictionary<string, object> map = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);
                DecodeData(map);
                YBZhuYuanJieSuan jieSuanInfo = new YBZhuYuanJieSuan();
                jieSuanInfo.ZhuYuanNo = patient.ZhuYuanNo;
                jieSuanInfo.YiBaoId = patient.YiBaoId;
                jieSuanInfo.Id = map["AkC191"].ToString();
                jieSuanInfo.Name = map["3008"].ToString();
                jieSuanInfo.IDNo = map["aac147"].ToString();

                List<YBJieSuanPropertyGroup> pgList = new List<YBJieSuanPropertyGroup>();
                YBJieSuanPropertyGroup group = new YBJieSuanPropertyGroup()
                {
                    Id = patient.ZhuYuanNo,
                    Name = "基本信息"
                };

                // Only string values go into the indexer. Every value, arrays included as their
                // JSON text, is shown in the basic group.
                foreach (var d in map)
                {
                    if(d.Value is string) jieSuanInfo[d.Key] = d.Value;
                    AddGroupProperty(group, d.Key, d.Value?.ToString()); 
                }

                pgList.Add(group);

                //患者费用明细
                JArray details = (JArray)map["yljsbxcjsmx"];

                // Each cost detail row is decoded and shown as one memo line with its code, name,
                // alias and unit price. Line keys get a running suffix _1, _2 and so on, so they
                // stay unique within the group.
                YBJieSuanPropertyGroup group2 = new YBJieSuanPropertyGroup()
                {
                    Id = "70195FF77E5307F7E0537F011DAC0746",
                    Name = "相关信息",
                };

                List<object> list = new List<object>();
                int index = 1;

                foreach (var d in details)
                {
                    var data2 = d.ToObject<Dictionary<string, string>>();
                    DecodeData(data2);
                    string memo = "项目编码：" + data2["zyjdlbz"] + "、项目名称：" + data2["akc226"] + "、别名：" + data2["agc020"] + "、单价：" + data2["aka067"];
                    group2.Add(
                        "70195FF77E5A07F7E0537F011DAC0746" + "_" + index,
                        "70195FF77E5A07F7E0537F011DAC0746" + "_" + index,
                        memo, true, null, null
                    );
                    list.Add(data2);
                    index++;
                }

                pgList.Add(group2);

                // The decoded detail rows are also stored on the settlement as one JSON string.
                jieSuanInfo["yljsbxcjsmx"] = JsonConvert.SerializeObject(list);

                //医保个人账户支付
                JArray details2 = (JArray)map["grzhzfxx"];

                YBJieSuanPropertyGroup group3 = new YBJieSuanPropertyGroup()
                {
                    Id = "70195FF779B307F7E0537F011DAC0746",
                    Name = "个人账户支付信息",
                };
                List<object> accountRows = new List<object>();
                index = 1;
                // Each personal account row shows its "yka110" value under a label made of the
                // fixed prefix and its "zhlx" value. The rows are also stored as JSON under the
                // group id key.
                foreach (var d in details2)
                {
                    var data = d.ToObject<Dictionary<string, string>>();
                    DecodeData(data);
                    group3.Add(
                        "70195FF779B907F7E0537F011DAC0746" + "_" + index,
                        "医保个人账户支付" + data["zhlx"],
                        data["yka110"], true, null, null
                    );
                    accountRows.Add(data);
                    index++;
                }
                pgList.Add(group3);
                jieSuanInfo["70195FF779B307F7E0537F011DAC0746"] = JsonConvert.SerializeObject(accountRows);
                
                jieSuanInfo.Properties = pgList;
                jieSuanInfo.JieSuanId = patient.YiBaoId;
                jieSuanInfo.YBPayType = patient.YiLiaoType;
                jieSuanInfo.InsureType = map["aae140"].ToString();
                // yab013, labelled 医疗费总额 in ShowFieldMap, becomes Cost.
                jieSuanInfo.Cost = decimal.Parse(map["yab013"].ToString());

                //统筹
                jieSuanInfo.YBTotalPay = decimal.Parse(map["yka148"].ToString()) + decimal.Parse(map["aae019"].ToString());

                //医疗救助
                decimal jz = decimal.Parse(map["ykd231"].ToString());
                jz += decimal.Parse(map["ykc295"].ToString());
                jz += decimal.Parse(map["yka250"].ToString());
                jz += decimal.Parse(map["ykc282"].ToString());
                jz += decimal.Parse(map["ykc20835"].ToString());
                // Worked example: yka148 100 and aae019 20 give 120. ykd231 5, ykc295 0, yka250
                // 10, ykc282 0 and ykc20835 0 give jz 15, so YBTotalPay is 135. yka250 is
                // therefore counted in both YBOtherCost and YBBigCost.
                jieSuanInfo.YBTotalPay += jz;

                jieSuanInfo.YBTongChouCost = decimal.Parse(map["yka190"].ToString());
                jieSuanInfo.YBGeRenCost = decimal.Parse(map["aae019"].ToString());
                jieSuanInfo.YBOtherCost = jz;

                jieSuanInfo.GeRenCash = decimal.Parse(map["aae031"].ToString());
                jieSuanInfo.YBBigCost = decimal.Parse(map["yka250"].ToString());
                // The second-tier pooled cost is set to zero here and is not read from the reply.
                jieSuanInfo.YBTongChouCost2nd = decimal.Zero;
                jieSuanInfo.YBGeRenBalance = decimal.Parse(map["yke122"].ToString());

                return jieSuanInfo;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        public override void ZhuYuanJieSuanConfirm(YBZhuYuanPatient patient, YBZhuYuanJieSuan jieSuanInfo)
        {

        }
        /// <summary>
        /// Rolls back the settlement with OutHosSetlRollback and then the discharge through
        /// ChuYuanUndo. The order matters: if the discharge rollback fails, the settlement has
        /// already been undone, and the exception reports only the second step.
        /// </summary>
        public override void ZhuYuanJieSuanUndo(YBZhuYuanPatient patient)
        {
            try
            {
                Dictionary<string, object> postData = new Dictionary<string, object>();
                postData["account"] = userName;
                postData["password"] = userPwd;
                postData["AreaCode"] = centerNo;
                postData["Hospcode"] = hospCode;
                postData["akc190"] = patient.YiBaoId;

                var ex = DoGet(context, "OutHosSetlRollback", postData, out string result);
                YBLogger.Log(ID, "OutHosSetlRollback", LogData(postData), result);
                if (ex != null) throw ex;

                Dictionary<string, string> map = BuildResult(result);
                if (!"1".Equals(map["ajc000"])) throw new YBException(map["akc003"], context);

                ChuYuanUndo(patient);

                return;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// Cancels the discharge registration with OutHosRollback, giving the fixed reason 无 under
        /// "akc003". Its reply is checked through "ajc000" like the other rollbacks.
        /// </summary>
        public override void ChuYuanUndo(YBZhuYuanPatient patient) {
            try
            {
                Dictionary<string, object> postData = new Dictionary<string, object>();
                postData["account"] = userName;
                postData["password"] = userPwd;
                postData["AreaCode"] = centerNo;
                postData["Hospcode"] = hospCode;
                postData["akc190"] = patient.YiBaoId;
                postData["akc003"] = "无";

                var ex = DoGet(context, "OutHosRollback", postData, out string result);
                YBLogger.Log(ID, "OutHosRollback", LogData(postData), result);
                if (ex != null) throw ex;

                Dictionary<string, string> map = BuildResult(result);
                if (!"1".Equals(map["ajc000"])) throw new YBException(map["akc003"], context);

                return;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// This plug does not print and always throws NotSupportedException.
        /// </summary>
        public override void PrintZhuYuanJieSuanDan(YBZhuYuanPatient patient)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Downloads the catalogue page by page with CatalogueQuery and keeps only rows whose
        /// "akc022" is "1". Each kept row becomes a CatalogItem, and the whole list is written as
        /// UTF-8 JSON to a new temporary file whose path is returned.
        /// </summary>
        public override string DownloadMuLu(string type)
        {
            try
            {
                List<CatalogItem> list = new List<CatalogItem>();

                // Pages are requested with Querystart 0, 5000, 10000 and so on, and Querylimit
                // 5000. Both ints are sent as the Base64 of their text.
                int start = 0;
                int limit = 5000;

                while (true)
                {
                    Dictionary<string, object> postData = new Dictionary<string, object>();
                    postData["account"] = userName;
                    postData["password"] = userPwd;
                    postData["AreaCode"] = centerNo;
                    postData["Hospcode"] = hospCode;
                    postData["Itemtype"] = "0";
                    postData["Querystart"] = start;
                    postData["Querylimit"] = limit;

                    var ex = DoGet(context, "CatalogueQuery", postData, out string result);
                    YBLogger.Log(ID, "CatalogueQuery", LogData(postData), result);

                    if (ex != null) throw ex;

                    List<object> rows = JsonConvert.DeserializeObject<List<object>>(result);

                    // The loop stops at the first empty array. A reply that is not a JSON array
                    // throws and ends the download with a YBException.
                    if (rows.Count <= 0) break;

                    string ybId = Id().ToString();

                    rows.ForEach((ml) => {
                        var data = ((JObject)ml).ToObject<Dictionary<string, string>>();
                        DecodeData(data);

                        // Returning from the lambda skips only this row, like continue in a loop.
                        if (!"1".Equals(data["akc022"])) return;

                        string muLuType = data["agc013"];

                        // YPCLASS is "0" for type "0", "1" when ".<type>." occurs in "LY13.10",
                        // and "2" otherwise. For example, "05" gives "2".
                        string clType = "LY13.10".Contains("." + muLuType + ".") ? "1" : "0".Equals(muLuType) ? "0" : "2";

                        // YBFARETYPE is the FieldValueMap text for the type when one exists, so
                        // "05" becomes 复员. Otherwise it is the raw code.
                        string ownType = muLuType;
                        if (FieldValueMap.ContainsKey("agc013") && FieldValueMap["agc013"].ContainsKey(muLuType))
                        {
                            ownType = FieldValueMap["agc013"][muLuType];
                        }

                        // Every key used below must be present in the row. In names and specs "<"
                        // is replaced with 小于等于, and '|' is removed from the pinyin code.
                        list.Add(new CatalogItem()
                        {
                            YLLB = ybId, //医疗类别
                            HOSPLEVEL = 1, //医院级别
                            ITEMCODE = data["yka002"], //医保目录编码
                            ITEMNAME = data["3008"].Replace("<", "小于等于"), //医保目录名称
                            PYCODE = data["aaz225"].Replace("|", ""), //拼音助记符
                            WBCODE = data["akc020"], //五笔助记符
                            YBTYPE = muLuType, //医保目录类型
                            YBFARETYPE = ownType, //医保目录自费类型
                            CHARGETYPE = "", //费用指标JC01.7-项目费用种类
                            YPCLASS = clType,//药品项目中类
                            LICNO = "", //批文号
                            SELFRATE = data["agc020"], //自费比例
                            SPEC = data["Ylgg"].Replace("<","小于等于"), //项目规格
                            JXCODE = data["Ylbzgg"], //剂量单位
                            UNIT = data["Ylunit"], //计价单位
                            PRICELMT = data["Ylprice"] //医保限价
                            
                        });
                    });

                    start += limit;
                }

                // Path.GetTempFileName creates an empty file, which is then overwritten. The
                // caller receives the path and owns the file.
                var tempFile = Path.GetTempFileName();
                File.WriteAllText(tempFile, JsonConvert.SerializeObject(list), Encoding.UTF8);

                return tempFile;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Uploads each mapping in its own UserComparisonUntyping call. A mapping is returned, with
        /// Status "1" and the batch id shared by this call, only when its reply has "ajc000" equal
        /// to "1". Returned errors, thrown errors and other status values leave it out, so the
        /// result can be shorter than the input. A null or empty list throws before any request.
        /// </summary>
        public override List<YBXiangMuMapping> UploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            if (list == null || list.Count == 0)
            {
                throw new YBException("对照列表列表为空，不能对照", context);
            }

            try
            {
                string uploadBatchId = Guid.NewGuid().ToString();
                string action = "UserComparisonUntyping";

                YBException ex = null;

                string result = null;
                var uploadList = new List<YBXiangMuMapping>();
                list.ForEach((xmm) => {
                    try
                    {
                        Dictionary<string, object> postData = new Dictionary<string, object>();

                        postData["account"] = userName;
                        postData["password"] = userPwd;
                        postData["AreaCode"] = centerNo;
                        postData["Hospcode"] = hospCode;
                        postData["Itemcode"] = xmm.YBCode;
                        postData["Akc199"] = xmm.Code;
                        postData["Aac284"] = xmm.Name;
                        // An empty spec or dosage form is sent as the placeholder 空, not as a
                        // blank value.
                        postData["Akc020"] = string.IsNullOrEmpty(xmm.Spec) ? "空" : xmm.Spec;
                        postData["Unit"] = xmm.Unit;
                        postData["Yka006"] = string.IsNullOrEmpty(xmm.JiXing) ? "空" : xmm.JiXing;
                        postData["Yzyj007"] = xmm.Price;

                        // ex and result are shared across iterations, and each call overwrites
                        // them before they are read.
                        ex = DoGet(context, action, postData, out result);
                        
                        if (ex == null)
                        {
                            var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(result);
                            DecodeData(data);

                            if ("1".Equals(data["ajc000"]))
                            {
                                xmm.Status = "1";
                                xmm.UploadId = uploadBatchId;
                                uploadList.Add(xmm);
                            }
                        }
                    }
                    catch (Exception error)
                    {
                        // A failure for one item is only written to the console, and the loop
                        // moves on to the next item.
                        Console.WriteLine(error.Message);
                    }

                });

                return uploadList;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException("未知异常" + ex.Message, context);
            }
        }
        /// <summary>
        /// Sends no request. For each input it returns a new mapping with the same Code and
        /// UploadId, Status "2", the current time as AuditDate, and empty result, remark and apply
        /// date. A null or empty list throws.
        /// </summary>
        public override List<YBXiangMuMapping> QueryUploadMuLuMapping(List<YBXiangMuMapping> list)
        {
            if (list == null || list.Count == 0)
            {
                throw new YBException("对照列表列表为空，不能审核", context);
            }

            try
            {
                List<YBXiangMuMapping> mappings = new List<YBXiangMuMapping>();

                list.ForEach((xmm) => {
                    mappings.Add(new YBXiangMuMapping()
                    {
                        Code = xmm.Code,
                        AuditDate = DateTime.Now.ToString(DateTimeFormat),
                        AuditResult = "",
                        ApplyDate = "",
                        UploadId = xmm.UploadId,
                        AuditRemark = "",
                        Status = "2"
                    });
                });

                return mappings;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException("未知异常" + ex.Message, context);
            }
        }
        /// <summary>
        /// Sends no request. It sets every mapping's Status to "B" in place and returns the same
        /// list.
        /// </summary>
        public override List<YBXiangMuMapping> DeleteAuditMuLuMapping(List<YBXiangMuMapping> list)
        {
            if (list == null || list.Count == 0)
            {
                throw new YBException("对照列表列表为空，不能删除", context);
            }

            try
            {
                
                list.ForEach((xmm) => {
                    xmm.Status = "B";
                });


                return list;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException("未知异常" + ex.Message, context);
            }
        }

        /// <summary>
        /// Sends no request. The list is published as the DeleteApplyList output and returned
        /// unchanged.
        /// </summary>
        public override List<YBXiangMuMapping> DeleteApplyMuLuMapping(List<YBXiangMuMapping> list)
        {
            if (list == null || list.Count == 0)
            {
                throw new YBException("对照列表列表为空，不能删除", context);
            }

            context.SetOutput(OutputProperty.DeleteApplyList, list);

           return list;
        }

        

        /// <summary>
        /// Uploads an outpatient visit in two stages. WorkAccident_UploadOutHosOrder registers the
        /// visit, and its "hospitalnum" becomes patient.YiBaoDjId. Then each item of each
        /// prescription is sent on its own with WorkAccInHosUploadItem. If an item fails,
        /// MenZhenDengJiUndo rolls the registration back and the item error is thrown. On success
        /// the result carries the registration id and the hospital id from the last item reply.
        /// </summary>
        public override YBMenZhenUploadCostReturn MenZhenUploadChuFang(YBMenZhenPatient patient, List<YBMenZhenChuFang> list)
        {
            if (list==null || list.Count==0)
            {
                throw new YBException("处方列表为空，不能上传", context);
            }

            try
            {
                
                // Needs the card patient in the context with the "381" and "3101" indexer entries.
                YBPatient p = context.GetData<YBPatient>(YBDataProperty.Patient);

                // The registration request takes department, order date and doctor from the first
                // prescription. The item requests below use each prescription's own doctor and
                // date.
                string deptId = list[0].KaiDanDeptId;
                string kaiDanDate = list[0].KaiDanDate?.ToString(DateTimeFormat);
                string kaiDanDoctor = list[0].KaiDanDoctorName;

                Dictionary<string, object> postData = new Dictionary<string, object>();
                postData["account"] = userName;
                postData["password"] = userPwd;
                postData["AreaCode"] = centerNo;
                postData["Hospcode"] = hospCode;
                postData["outpatientno"] = patient.MenZhenNo;
                postData["Idcard"] = p["381"].ToString();
                postData["AkC191"] = p["3101"].ToString();
	            postData["swjg"]= "";
                postData["Operator"] = "";
                postData["Diecode"]= patient.ZhenDuanCode;
                postData["Diseasename"]= "";
                postData["Doctname"] = "";
                postData["Keshi"]= deptId;
                postData["Doctno"] = "";
                postData["OutPatNo"] = "";
                postData["Orderdate"] = kaiDanDate;
                postData["Odname"] = kaiDanDoctor;
                postData["SetlMark"] = "1";
                postData["wxmode"] = "";
                postData["type"] = "1";
                postData["Fzyy"] = patient.MenZhenNo;
                postData["mdtrtsource"] = "";
                postData["hospitalnum"] = "";
                


                var ex = DoGet(context, "WorkAccident_UploadOutHosOrder", postData, out string result);
                YBLogger.Log(ID, "WorkAccident_UploadOutHosOrder", LogData(postData), result);
                if (ex != null) throw ex;

                Dictionary<string, string> map = BuildResult(result);
                string yiBaoId = map["hospitalnum"];
                // Stored before any item upload, so MenZhenDengJiUndo, which sends
                // patient.YiBaoDjId, can cancel this registration if an item fails. MenZhenJieSuan
                // also sends it as "akc190".
                patient.YiBaoDjId = yiBaoId;

                var costs = new List<Dictionary<string, object>>();
                string hospitalId = null;

                try
                {
                    // Builds one request per item across all prescriptions before sending any.
                    // Each request carries the registration id, prescription number and doctor,
                    // plus the item's codes, spec, unit, price, quantity and total.
                    list.ForEach((c) =>
                    {
                        c.ChuFangItemDetails.ForEach(ci =>
                            {
                                Dictionary<string, object> post = new Dictionary<string, object>();
                                //公共参数
                                post["account"] = userName;
                                post["password"] = userPwd;
                                post["AreaCode"] = centerNo;
                                post["Hospcode"] = hospCode;

                                post["akc190"] = yiBaoId;
                                post["Orderno"] = c.ChuFangNo;
                                post["Doctname"] = c.KaiDanDoctorName;

                                post["Itemcode"] = ci.YBItemCode;
                                post["yka063"] = ci.YBType;
                                post["akc199"] = ci.HisItemCode;
                                post["3008"] = ci.HisItemName;
                                post["Ylgg"] = ci.GuiGe;
                                post["Ylunit"] = ci.BaoZhuang;
                                post["Ylbzgg"] = ci.JiXing;

                                post["Ylprice"] = ci.UnitPrice;
                                post["Yncnt"] = ci.Quantity;
                                post["Itemsum"] = ci.TotalAmount;

                                post["YLkctime"] = c.KaiDanDate?.ToString(DateTimeFormat);

                                post["sysbid"] = "";

                                costs.Add(post);
                            }
                        );

                    });

                    // Items are sent one at a time, and sending stops at the first returned error.
                    // The rollback below then cancels the registration.
                    foreach (var cost in costs)
                    {
                        ex = DoGet(context, "WorkAccInHosUploadItem", cost, out result);
                        YBLogger.Log(ID, "WorkAccInHosUploadItem", LogData(cost), result);
                        if (ex != null) break;
                        // hospitalId keeps the value from the last successful reply. A reply
                        // without that key throws, and the catch below turns that into the error
                        // that triggers the rollback.
                        hospitalId = BuildResult(result)["医院Id"];
                    }
                }
                catch (Exception error)
                {
                    // Thrown failures, from building requests or decoding replies, are turned into
                    // ex so they take the same rollback path as returned errors.
                    context.Exception = error;
                    ex = new YBException(error.Message, context);
                }
               
                if (ex != null)
                {
                    try
                    {
                        // If the rollback itself fails, its exception is thrown instead of the
                        // item error.
                        MenZhenDengJiUndo(patient,"自动回滚");
                    }
                    catch (Exception undoError)
                    {
                        throw undoError;
                    }
                    throw ex;
                }

                // Reached only when the registration and every item upload succeeded.
                YBMenZhenUploadCostReturn returnResult = new YBMenZhenUploadCostReturn();

                returnResult.CostItems = new List<YBOutputPropertyGroup>();
                returnResult.YiBaoId = yiBaoId;
                returnResult.YBPayType = patient.YBPayType;
                returnResult.Id = p["3101"].ToString();
                returnResult.IDNo = p.IDNo;
                returnResult.PatientName = p.Name;

                var outGroup = new YBOutputPropertyGroup();
                outGroup.Id = returnResult.YiBaoId;
                outGroup.Name = "输出信息";

                outGroup.Add("医院Id", "医院Id", hospitalId, true, null, null);
                returnResult.CostItems.Add(outGroup);
                return returnResult;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException("未知异常" + ex.Message, context);
            }
        }
        /// <summary>
        /// Pre-settles or settles a registered outpatient visit with WorkOutHosSetl, using
        /// patient.YiBaoDjId, and maps the reply into a YBMenZhenJieSuan. Unlike the inpatient
        /// version, only string reply fields are copied and shown, the operator is the user name,
        /// and the personal part is read from "gwyybzfy". A pre-settlement ends by rolling the
        /// registration back.
        /// </summary>
        public override YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, bool isYuJieSuan, List<YBMenZhenChuFang> chuFangList)
        {
            try
            {

                Dictionary<string, object> postData = new Dictionary<string, object>();
                postData["account"] = userName;
                postData["password"] = userPwd;
                postData["AreaCode"] = centerNo;
                postData["Hospcode"] = hospCode;
                postData["akc190"] = patient.YiBaoDjId;
                postData["Zhylx"] = patient.YBPayType;
                postData["type"] = isYuJieSuan ? "1" : "2";
                postData["Outhosdate"] = DateTime.Now.ToString(DateTimeFormat);
                postData["Otherpayment"] = "";
                postData["Operator"] = context.GetInput(InputProperty.UserName);

                var ex = DoGet(context, "WorkOutHosSetl", postData, out string result);
                YBLogger.Log(ID, "WorkOutHosSetl", LogData(postData), result);
                if (ex != null) throw ex;

                Dictionary<string, object> map = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);
                DecodeData(map);
                YBMenZhenJieSuan jieSuanInfo = new YBMenZhenJieSuan();
                jieSuanInfo.YiBaoDengJiId = patient.YiBaoDjId;
                jieSuanInfo.GeRenCode = map["AkC191"].ToString();
                jieSuanInfo.IDNo = map["aac147"].ToString();
                jieSuanInfo.Name = map["3008"].ToString();
                jieSuanInfo.YBPayType = patient.YBPayType;

                List<YBJieSuanPropertyGroup> pgList = new List<YBJieSuanPropertyGroup>();
                YBJieSuanPropertyGroup group = new YBJieSuanPropertyGroup()
                {
                    Id = patient.MenZhenNo,
                    Name = "基本信息"
                };

                // Arrays and numbers in the reply are skipped, both for the indexer and for the
                // display group.
                foreach (var d in map)
                {
                    if (d.Value is string) {
                        jieSuanInfo[d.Key] = d.Value;
                        AddGroupProperty(group, d.Key, d.Value?.ToString());
                    }
                }

                pgList.Add(group);

                jieSuanInfo.Properties = pgList;

                jieSuanInfo.YBJieSuanId = patient.YiBaoDjId;

                jieSuanInfo.Cost = decimal.Parse(map["yab013"].ToString());

                //统筹
                jieSuanInfo.YBTotalPay = decimal.Parse(map["yka148"].ToString()) + decimal.Parse(map["gwyybzfy"].ToString());

                //医疗救助
                decimal jz = decimal.Parse(map["ykd231"].ToString());
                jz += decimal.Parse(map["ykc295"].ToString());
                jz += decimal.Parse(map["yka250"].ToString());
                jz += decimal.Parse(map["ykc282"].ToString());
                jz += decimal.Parse(map["ykc20835"].ToString());
                // Worked example: yka148 100 and gwyybzfy 20 give 120. ykd231 5, ykc295 0, yka250
                // 10, ykc282 0 and ykc20835 0 give jz 15, so YBTotalPay is 135 and YBOtherCost is
                // 15.
                jieSuanInfo.YBTotalPay += jz;

                jieSuanInfo.YBTongChouCost = decimal.Parse(map["yka190"].ToString());
                jieSuanInfo.YBGeRenCost = decimal.Parse(map["gwyybzfy"].ToString());
                jieSuanInfo.YBOtherCost = jz;

                jieSuanInfo.GeRenCash = decimal.Parse(map["aae031"].ToString());
                jieSuanInfo.YBBigCost = decimal.Parse(map["yka250"].ToString());
                jieSuanInfo.YBTongChouSecondCost = decimal.Zero;
                jieSuanInfo.GeRenBalance = decimal.Parse(map["yke122"].ToString());

                // After a pre-settlement, the registration made by MenZhenUploadChuFang is
                // cancelled with the reason 预结算登记撤销. If that fails, the whole call fails, even
                // though the settlement figures were already computed.
                if (isYuJieSuan)
                {
                    MenZhenDengJiUndo(patient, "预结算登记撤销");
                }
                return jieSuanInfo;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Rolls back the settlement with WorkOutHosSetlRollback, then cancels the registration
        /// through MenZhenDengJiUndo. Returns null when both succeed.
        /// </summary>
        public override List<YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient)
        {
            try
            {
                Dictionary<string, object> postData = new Dictionary<string, object>();
                postData["account"] = userName;
                postData["password"] = userPwd;
                postData["AreaCode"] = centerNo;
                postData["Hospcode"] = hospCode;
                postData["akc190"] = patient.YiBaoDjId;
                var ex = DoGet(context, "WorkOutHosSetlRollback", postData, out string result);
                YBLogger.Log(ID, "WorkOutHosSetlRollback", LogData(postData), result);
                if (ex != null) throw ex;
                Dictionary<string, string> map = BuildResult(result);
                if (!"1".Equals(map["ajc000"])) throw new YBException(map["akc003"], context);

                MenZhenDengJiUndo(patient, "由医院管理员执行");

                return null;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        public override void MenZhenJieSuanUndo(YBMenZhenPatient patient)
        {
        }

        public override void MenZhenJieSuanConfirm(YBMenZhenPatient patient, YBMenZhenJieSuan jieSuanInfo)
        {
        }

        /// <summary>
        /// This plug does not print and always throws NotSupportedException.
        /// </summary>
        public override void PrintJieSuanDan(YBMenZhenPatient patient)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Cancels the outpatient registration held in patient.YiBaoDjId with the given reason,
        /// retrying after failures.
        /// </summary>
        void MenZhenDengJiUndo(YBMenZhenPatient patient, string cancelCause)
        {
            try
            {
                // Trace: after the first failure retryTimes is 2, so the loop continues with 1.
                // After the second failure it continues with 0, and the third failure finds 0 and
                // throws. So there are at most three attempts, each failure waits 200 ms, and a
                // success breaks out at once.
                int retryTimes = 2;

                do
                {
                    try
                    {
                        Dictionary<string, object> postData = new Dictionary<string, object>();
                        postData["account"] = userName;
                        postData["password"] = userPwd;
                        postData["AreaCode"] = centerNo;
                        postData["Hospcode"] = hospCode;
                        postData["akc190"] = patient.YiBaoDjId;
                        postData["Cancelreason"] = cancelCause;

                        var ex = DoGet(context, "WorkOutHosRollback", postData, out string result);
                        YBLogger.Log(ID, "WorkOutHosRollback", LogData(postData), result);
                        if (ex != null) throw ex;

                        Dictionary<string, string> map = BuildResult(result);
                        if (!"1".Equals(map["ajc000"])) throw new YBException(map["akc003"], context);

                        break;
                    }
                    catch (Exception ex)
                    {
                        System.Threading.Tasks.Task.Delay(200).Wait();

                        // On the last attempt a YBException is rethrown as it is. Any other
                        // exception is stored on the context and wrapped with the prefix 取消上传失败.
                        if (retryTimes == 0)
                        {
                            if (ex is YBException) throw ex;
                            context.Exception = ex;
                            throw new YBException("取消上传失败：" + ex.Message, context);
                        }
                    }

                }
                while (retryTimes-- > 0);

                return;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }


        /// <summary>
        /// 药品限外电子特殊处方下载
        /// </summary>
        /// <returns></returns>
        List<Dictionary<string, string>> RedeemTypeDownLoad()
        {
            try
            {
                // Uses the same hand-built query as the card read: account, password, data centre,
                // hospital code and the current year, each Base64-encoded and then escaped.
                string action = "OutDrugspecialmedicalrecord";
                string DrugYear = DateTime.Now.Year.ToString() + "";

                string queryString = "account=" + Uri.EscapeDataString(B64(userName) ?? "")
                    + "&password=" + Uri.EscapeDataString(B64(userPwd) ?? "")
                    + "&AreaCode=" + Uri.EscapeDataString(B64(centerNo) ?? "")
                    + "&Hospcode=" + Uri.EscapeDataString(B64(hospCode) ?? "")
                    + "&DateStr=" + Uri.EscapeDataString(B64(DrugYear) ?? "");

                YBException ex = null;
                string result = null;

                ex = DoGet(context, action, queryString, out result);
                YBLogger.Log(ID, action, LogData(queryString), result);
                if (ex != null) throw ex;

                List<Dictionary<string, string>> list = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(result);
                // exValue starts at "1" and becomes "2" when a row's "3008" equals 平安处方. It is not
                // reset, so every later row prints "2" as well, and it affects only the console
                // line.
                string exValue = "1";

                foreach (Dictionary<string, string> data in list)
                {
                    DecodeData(data);
                    if ("平安处方".Equals(data["3008"]))
                    {
                        exValue = "2";
                    }
                    Console.WriteLine("YPXZYWLX:" + data["Itemcode"] + ",XZTYWLX:" + data["3008"] + ",ISXZ:" + exValue + ",CFNO:");
                }

                // Returns the rows, each decoded in place.
                return list;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
