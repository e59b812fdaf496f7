using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Util;
using RenneZa.His.Common;

namespace RenneZa.His.WeiHu
{
    // The data services the drug page (YaoPinManageViewModel) names, written from its callers on
    // the program's ServiceRequestV2. The routes and keys are this build's own choice (listed in
    // the README).

    /// <summary>A reply record: its fields by name, Count and ContainsKey, the drug record as yp.</summary>
    public class GmRecord : DynamicObject
    {
        private readonly JObject fields;

        public GmRecord(JObject fields)
        {
            this.fields = fields ?? new JObject();
        }

        public int Count => fields.Count;

        public bool ContainsKey(string key) => fields.ContainsKey(key);

        /// <summary>The drug record of the reply (its "yp" field).</summary>
        public ExpandoObject yp => fields["yp"] is JObject row ? JsonConvert.DeserializeObject<ExpandoObject>(row.ToString()) : null;

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            var token = fields[binder.Name];
            result = token is JArray rows ? JsonConvert.DeserializeObject<List<ExpandoObject>>(rows.ToString()).Cast<object>().ToList()
                : JsonData.Wrap(token);
            return true;
        }
    }

    /// <summary>
    /// 数据接口: records ("gm/record/{key}"), stored procedures ("gm/store/{key}") and functions
    /// ("gm/func/{name}") of the HIS data service; index names the data source (-1: the default).
    /// </summary>
    public static class Gm
    {
        public static async Task<dynamic> ajaxiRecord(string key, object args, int index)
        {
            var reply = await ServiceRequestV2.Post("gm/record/" + key).Json().Add("index", index).Add("args", args).RequestAsync();
            return new GmRecord(reply.Data as JObject);
        }

        public static async Task ajaxiExecStore(string key, object args, int index)
        {
            await ServiceRequestV2.Post("gm/store/" + key).Json().Add("index", index).Add("args", args).RequestAsync();
        }

        public static async Task<dynamic> ajaxiExecFuncWeb(string name, object args)
        {
            var reply = await ServiceRequestV2.Post("gm/func/" + name).Json().Add("args", args).RequestAsync();
            return reply.Data is JToken token ? JsonData.Wrap(token) : reply.Data;
        }
    }

    /// <summary>数据接口名</summary>
    public static class DataInterface
    {
        public const string PATIENT_YB_DUI_MADaTA = "PATIENT_YB_DUI_MADATA";
        public const string PATIENT_YP_CODE = "PATIENT_YP_CODE";
        public const string DRUG_TEMPWUBEN = "DRUG_TEMPWUBEN";
        public const string AJAX_UPDATE_ENABLE = "AJAX_UPDATE_ENABLE";
        public const string DRUG_TEMP_DELETE = "DRUG_TEMP_DELETE";
        public const string HOS_YAO_PIN_SAVE = "HOS_YAO_PIN_SAVE";
    }

    /// <summary>药品维护的权限 (rights of module 214000)</summary>
    public static class AuthorKeys
    {
        public const long YAO_PIN_ENABLE = 214001;
        public const long YAO_PIN_DISABLE = 214002;
    }

    public static class AuthorManager
    {
        /// <summary>Whether the login holds the right; alert: tell the user when not.</summary>
        public static bool CheckAuthor(long right, bool alert)
        {
            bool have = RenneZa.His.Common.His.HaveRight(right);
            if (!have && alert)
            {
                WdWinUtils.Alert("没有该操作权限", "提示");
            }
            return have;
        }
    }

    public enum MessagerButton
    {
        Yes,
        No
    }

    public static class MessagerQuestion
    {
        public static MessagerButton Question(this IMessager messager, string message)
        {
            return WdWinUtils.WinConfirm(message, "提示") ? MessagerButton.Yes : MessagerButton.No;
        }
    }

    /// <summary>汉字转拼音</summary>
    public static class ZH_Convert
    {
        /// <summary>拼音首字母</summary>
        public static string CreatePYShouZiMu(string text) => PyWbCode.getPyCode(text);

        /// <summary>全拼</summary>
        public static string CreatePY(string text) => PyWbCode.getQpCode(text);
    }

    public static class YaoPinTextExtensions
    {
        /// <summary>"yyyy-MM-dd HH:mm:ss"; "" for no time.</summary>
        public static string ToString0Time(this DateTime? time) => time?.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) ?? "";

        /// <summary>The date part of such a text: "2024-05-06 08:00:00" gives "2024-05-06".</summary>
        public static string ToString0Date(this string timeText) => timeText.Length > 10 ? timeText.Substring(0, 10) : timeText;

        /// <summary>Up to len characters from start, never past the end.</summary>
        public static string Substr(this string text, int start = 0, int len = int.MaxValue)
        {
            if (text == null || start >= text.Length) return "";
            return text.Substring(start, Math.Min(len, text.Length - start));
        }

        public static T ConvertTo<T>(this string text) => (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);

        public static long ToInt64(this string text) => long.TryParse(text, out long value) ? value : 0;

        /// <summary>A copy of the object's fields as another type.</summary>
        public static T ClassTo<T>(this object value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items) => new ObservableCollection<T>(items ?? Enumerable.Empty<T>());
    }

    /// <summary>Copies and conversions of the drug page's rows.</summary>
    public static class YaoPinData
    {
        /// <summary>Each item's public properties as an ExpandoObject, less those declared by the skipped types.</summary>
        public static List<ExpandoObject> TransExpandoObjectList<T>(IEnumerable<T> items, Type[] skippedTypes)
        {
            var properties = typeof(T).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0
                && !skippedTypes.Contains(p.DeclaringType)).ToList();
            return (items ?? Enumerable.Empty<T>()).Select(item =>
            {
                IDictionary<string, object> row = new ExpandoObject();
                properties.ForEach(p => row[p.Name] = p.GetValue(item));
                return (ExpandoObject)row;
            }).ToList();
        }

        /// <summary>
        /// The rows as the first type (ExpandoObject: a List&lt;ExpandoObject&gt;); the record type
        /// after it names the list they came in and changes nothing.
        /// </summary>
        public static dynamic TransExpData(IEnumerable<dynamic> rows, params Type[] types)
        {
            if (rows == null) return null;
            if (types[0] == typeof(ExpandoObject))
            {
                return rows.Select(r => (ExpandoObject)Renneza.Service.Client.Data.DataUtil.ConvertToDynamic(r)).ToList();
            }
            return rows.Select(r => JsonConvert.DeserializeObject(JsonConvert.SerializeObject(r), types[0])).ToList();
        }

        /// <summary>Copies every writable property of from onto to.</summary>
        public static void Assign<T>(T to, T from)
        {
            foreach (var p in typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                p.SetValue(to, p.GetValue(from));
            }
        }
    }

    /// <summary>医保对码记录的一行 (fields by name).</summary>
    public class WdYpYbRecordItemRow : DynamicObject
    {
        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public override IEnumerable<string> GetDynamicMemberNames() => fields.Keys;

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            fields.TryGetValue(binder.Name, out result);
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            fields[binder.Name] = value;
            return true;
        }
    }

    /// <summary>医保对码记录</summary>
    public class WdYpYbRecord : List<WdYpYbRecordItemRow>
    {
    }

    /// <summary>药房管理平台接口名 (also their routes)</summary>
    public static class APINames
    {
        public const string GE_SOLDEVEX_DRUG_INIT = "soldevex/drug/init";
        public const string GE_SOLDEVEX_DRUG_UPDATE_DRUGID = "soldevex/drug/updateDrugId";
        public const string GE_YP_ADD_BAK_ORDER_DEL = "yp/addBakOrder/del";
    }

    /// <summary>The platform interfaces enabled for this hospital ("YfManage/ApiList"), read once.</summary>
    public static class YfManageApiList
    {
        private static List<string> names;

        public static bool Contains(string apiName)
        {
            if (names == null)
            {
                names = ServiceRequestV2.Get("YfManage/ApiList").Request().ResponseEntity?.List<string>() ?? new List<string>();
            }
            return names.Contains(apiName);
        }
    }

    /// <summary>A platform call: its interface name and entity.</summary>
    public class ParamsBase
    {
        public string ApiName { get; set; }

        public object Entity { get; set; }
    }

    /// <summary>药房管理平台: posts a call to "apiData/post"; its result, null when none.</summary>
    public static class ApiDataTools
    {
        public static Task<object> Post(object value)
        {
            return ServiceRequestV2.Post("apiData/post").Json().AddDataValues(value).RequestOne();
        }
    }

    /// <summary>The login's staff record: "yljgdm" is its medical institution code.</summary>
    public static class StaticObject
    {
        public static Dictionary<string, object> RyInfo => new Dictionary<string, object>
        {
            ["yljgdm"] = RenneZa.His.Common.His.his.HospitalCode
        };
    }

    public static class PagedRequestExtensions
    {
        /// <summary>Asks for one page (pageSize 0: the server's own size).</summary>
        public static PagedRequest Page(this ServiceRequestV2 request, int pageIndex, int pageSize)
        {
            return new PagedRequest(request.Arg("pageIndex", pageIndex.ToString()).Arg("pageSize", pageSize.ToString()));
        }
    }

    public class PagedRequest
    {
        private readonly ServiceRequestV2 request;

        public PagedRequest(ServiceRequestV2 request)
        {
            this.request = request;
        }

        public async Task<PagedResponse> Request()
        {
            var reply = await request.RequestAsync();
            return new PagedResponse
            {
                Entity = reply,
                EntityResult = reply?.Dynamics()?.Cast<ExpandoObject>().ToList()
            };
        }
    }

    /// <summary>A page's reply (Entity) and its rows (EntityResult).</summary>
    public class PagedResponse
    {
        public object Entity { get; set; }

        public object EntityResult { get; set; }
    }

    /// <summary>The program's SqlSugar client on the local cache database.</summary>
    public static class SqlSugarService
    {
        public static SqlSugar.SqlSugarClient Service => new SqlSugar.SqlSugarClient(new SqlSugar.ConnectionConfig
        {
            DbType = SqlSugar.DbType.Sqlite,
            ConnectionString = "Data Source=" + RenneZa.DB.SQLite.LocalDbCacheHelper.DbFilePath(),
            IsAutoCloseConnection = true
        });
    }
}
