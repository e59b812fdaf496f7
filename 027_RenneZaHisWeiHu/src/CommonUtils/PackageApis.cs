using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.Common.Interfaces;
using RenneZa.DataBase.SqlDb;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu
{
    // The service calls the package page (PortfolioItemsManageViewModel) names, written from its
    // callers on the program's ServiceRequestV2 and its local SQLite operator. The routes are this
    // build's own choice (listed in the README).

    /// <summary>
    /// Named queries: GET/POST on the route with the arguments' fields as values.
    /// </summary>
    public static class HttpUtil
    {
        public static Task<List<T>> GetResultsList<T>(string route, object args)
        {
            return ServiceRequestV2.Get(route).Args(ArgMap.Of(args)).RequestList<T>();
        }

        public static Task<T> GetResults<T>(string route, object args)
        {
            return ServiceRequestV2.Get(route).Args(ArgMap.Of(args)).RequestOne<T>();
        }
    }

    internal static class ArgMap
    {
        /// <summary>The public properties of an argument object (an anonymous one as a rule).</summary>
        public static Dictionary<string, object> Of(object args)
        {
            return args == null ? new Dictionary<string, object>()
                : args.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(args));
        }
    }

    /// <summary>
    /// A reply's data read by member, index or enumeration; converts to the type it is assigned to.
    /// </summary>
    public class JsonData : DynamicObject, IEnumerable
    {
        private readonly JToken token;

        public JsonData(JToken token)
        {
            this.token = token;
        }

        public static object Wrap(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null) return null;
            return token is JValue value ? value.Value : new JsonData(token);
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = Wrap((token as JObject)?[binder.Name]);
            return true;
        }

        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            result = binder.Type.IsInstanceOfType(this) ? this : token.ToObject(binder.Type);
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            return token.Children().GetEnumerator();
        }

        public override string ToString()
        {
            return token.ToString();
        }
    }

    public class ApiResult
    {
        /// <summary>HTTP-like status of the reply: 200 on success.</summary>
        public int StatusCode { get; set; }

        /// <summary>Above 0 on success.</summary>
        public int Code { get; set; }

        public string Msg { get; set; }
    }

    public class ApiReply
    {
        public ApiResult Result { get; set; }

        public dynamic Datas { get; set; }

        public string Msg => Result.Msg;

        public static ApiReply From(ResponseEntityV2 response)
        {
            return new ApiReply
            {
                Result = new ApiResult { StatusCode = response.Code, Code = response.Status ? 1 : 0, Msg = response.Message },
                Datas = response.Data is JToken token ? Wrap(token) : response.Data
            };
        }

        private static dynamic Wrap(JToken token)
        {
            return JsonData.Wrap(token);
        }
    }

    /// <summary>
    /// 维护服务: named queries and the central package list.
    /// </summary>
    public class HisApi
    {
        public async Task<(dynamic, Exception)> Post(string name, object args)
        {
            try
            {
                return (ApiReply.From(await ServiceRequestV2.Post(name).AddDataValues(ArgMap.Of(args)).RequestAsync()), null);
            }
            catch (Exception ex)
            {
                return (null, ex);
            }
        }

        public async Task<List<dynamic>> Get(string name, object args)
        {
            return (await ServiceRequestV2.Get(name).Args(ArgMap.Of(args)).RequestAsync()).Dynamics() ?? new List<dynamic>();
        }

        /// <summary>中心服务器上的套餐</summary>
        public async Task<(List<dynamic>, Exception)> Dradaren_WeiHu_HisTechList()
        {
            try
            {
                return (await Get("WeiHu/Package/ServerList", null), null);
            }
            catch (Exception ex)
            {
                return (null, ex);
            }
        }

        /// <summary>本地套餐与中心套餐的对应 (server_id, Yrkey)</summary>
        public Task<List<dynamic>> Dradaren_WeiHu_PackageList(string name)
        {
            return Get("WeiHu/Package/List", new { name });
        }

        public Task<List<dynamic>> Dradaren_WeiHu_PackageDetailList(long serverKey)
        {
            return Get("WeiHu/Package/DetailList", new { serverKey });
        }

        public async Task<ApiReply> Dradaren_WeiHu_PackageAdd(string name, string hospCode, string packTypeCode, string packLabel,
            string packPyCode, string packWbCode, string sex, int lowOrHigh, string tjItemType, string checkBuWei, int showPackName,
            int zyShowPackName, int allowSelect, int serverKey, string fastKey, int flag)
        {
            return ApiReply.From(await ServiceRequestV2.Post("WeiHu/Package/Add").AddDataValues(ArgMap.Of(new
            {
                name, hospCode, packTypeCode, packLabel, packPyCode, packWbCode, sex, lowOrHigh, tjItemType, checkBuWei, showPackName,
                zyShowPackName, allowSelect, serverKey, fastKey, flag
            })).RequestAsync("", false));
        }

        public async Task<ApiReply> Dradaren_WeiHu_PackageClassDetailAdd(string itemClass, string gyCode, int number, int packKey,
            string userName, string serverKey)
        {
            return ApiReply.From(await ServiceRequestV2.Post("WeiHu/Package/ClassDetailAdd").AddDataValues(ArgMap.Of(new
            {
                itemClass, gyCode, number, packKey, userName, serverKey
            })).RequestAsync("", false));
        }

        public async Task<ApiReply> Dradaren_WeiHu_PackageDetailAdd(long serverKey, int number, int packKey, int lowOrHigh, string fastKey)
        {
            return ApiReply.From(await ServiceRequestV2.Post("WeiHu/Package/DetailAdd").AddDataValues(ArgMap.Of(new
            {
                serverKey, number, packKey, lowOrHigh, fastKey
            })).RequestAsync("", false));
        }
    }

    /// <summary>One client per kind, kept for the run.</summary>
    public static class AppApiProxies
    {
        private static readonly Dictionary<Type, object> proxies = new Dictionary<Type, object>();

        public static T Get<T>() where T : new()
        {
            lock (proxies)
            {
                if (!proxies.TryGetValue(typeof(T), out object proxy))
                {
                    proxies[typeof(T)] = proxy = new T();
                }
                return (T)proxy;
            }
        }
    }

    /// <summary>
    /// The HIS service client: posts under a route prefix. Requests carry the login's token; the
    /// cookie text the callers pass is that same token.
    /// </summary>
    public class HisProxy
    {
        public ProxyCache Cache { get; } = new ProxyCache();

        public async Task<ApiReply> Post(string route, object body, string prefix = "", string cookie = null)
        {
            return ApiReply.From(await ServiceRequestV2.Post(prefix + route).Json().AddDataValues(ArgMap.Of(body)).RequestAsync("", false));
        }

        public async Task<ApiReply> Get(string route, object args, string prefix = "", string cookie = null)
        {
            return ApiReply.From(await ServiceRequestV2.Get(prefix + route).Args(ArgMap.Of(args)).RequestAsync("", false));
        }

        /// <summary>The login's values: "Access-Cookie" (its token) and "UserInfo" (name, userName).</summary>
        public class ProxyCache
        {
            public object Get(string key)
            {
                switch (key)
                {
                    case "Access-Cookie":
                        return ServiceRequestV2.Token;
                    case "UserInfo":
                        return new { name = RenneZa.His.Common.His.his.UserName, userName = RenneZa.His.Common.His.his.UserAccount };
                    default:
                        return null;
                }
            }
        }
    }

    /// <summary>套餐明细</summary>
    public static class PackageApi
    {
        public static async Task<List<object>> GetPackageDetail(string packKey)
        {
            return (await ServiceRequestV2.Get("GyPackageDl/GetDetail").Arg("packKey", packKey).RequestAsync()).Dynamics() ?? new List<object>();
        }

        public static async Task<ApiReply> Add(QueryModel model)
        {
            return ApiReply.From(await ServiceRequestV2.Post("GyPackageDl/Add").Json().AddDataValues(model).RequestAsync("", false));
        }
    }

    /// <summary>套餐明细新增</summary>
    public class QueryModel
    {
        public string ChargeClass { get; set; }
        public string GyCode { get; set; }
        public int Number { get; set; }
        public long PackKey { get; set; }
        public string UserName { get; set; }
    }

    /// <summary>套餐 (as the package service keeps it)</summary>
    public class HrmOrderInfoPackage
    {
        public long Rkey { get; set; }
        public string Name { get; set; }
        public string HospCode { get; set; }
        public string PackTypeCode { get; set; }
        public string PackLabel { get; set; }
        public string PackPyCode { get; set; }
        public string PackWbCode { get; set; }
        public string Sex { get; set; }
        public int LowOrHigh { get; set; }
        public string TjItemType { get; set; }
        public string CheckBuWei { get; set; }
        public int? ShowPackName { get; set; }
        public int? ZyShowPackName { get; set; }
        public int AllowSelect { get; set; }
        public int? OrdId { get; set; }
        public int Flag { get; set; }
    }

    /// <summary>绑定的检验材料</summary>
    public class TL_LIS_ItemVm
    {
        public string FinaInfo { get; set; }
        public string ItemcodeXLH { get; set; }
        public string ProjectType { get; set; }
        public string Itemcode { get; set; }
        public string ExecDept { get; set; }
    }

    public static class InitHisApiUtil
    {
        /// <summary>收费项目</summary>
        public static async Task<List<object>> ApiQueryItemInfo()
        {
            return (await ServiceRequestV2.Get("GyPackageDl/ItemInfo").RequestList<GyDictZtInfo>()).Cast<object>().ToList();
        }
    }

    public static class MessagerConfirm
    {
        /// <summary>Asks the user; true when agreed.</summary>
        public static Task<bool?> Confirm(this IMessager messager, string message)
        {
            return Task.FromResult<bool?>(WdWinUtils.WinConfirm(message, "提示"));
        }
    }

    public enum Provider
    {
        SQLiteDb
    }

    /// <summary>The program's local SQLite databases by name ("Patient" is Patient.db).</summary>
    public class Orm
    {
        private readonly string name;

        private Orm(string name)
        {
            this.name = name;
        }

        public static Orm Provider(string name)
        {
            return new Orm(name);
        }

        public Orm As(WeiHu.Provider kind)
        {
            return this;
        }

        public OrmDb Create()
        {
            return new OrmDb(name + ".db");
        }
    }

    /// <summary>A query and its values; a list value fills an IN (...).</summary>
    public class AQL
    {
        public string QL { get; private set; }

        public Dictionary<string, object> Vars { get; } = new Dictionary<string, object>();

        public static AQL Create(object spec)
        {
            var map = ArgMap.Of(spec);
            return new AQL(map["QL"] as string, map.TryGetValue("vars", out object vars) ? vars : null);
        }

        public AQL(string ql, object vars)
        {
            QL = ql;
            foreach (var kv in ArgMap.Of(vars))
            {
                if (kv.Value is IEnumerable list && !(kv.Value is string))
                {
                    var names = new List<string>();
                    foreach (var item in list)
                    {
                        names.Add("@" + kv.Key + names.Count);
                        Vars[names.Last()] = item;
                    }
                    QL = Regex.Replace(QL, "@" + kv.Key + @"\b", "(" + string.Join(",", names) + ")");
                }
                else
                {
                    Vars["@" + kv.Key] = kv.Value;
                }
            }
        }
    }

    public class OrmDb
    {
        private readonly string file;

        public OrmDb(string file)
        {
            this.file = file;
        }

        public Task OpenAsync()
        {
            return Task.Run(() => Run(db => 0));
        }

        public Task<int> ExecuteCommandAsync(string sql, object vars)
        {
            var query = new AQL(sql, vars);
            return Task.Run(() => Run(db => db.ExeSql(query.QL, query.Vars)));
        }

        public Task<AqlReader> ExecuteReaderAsync(AQL query)
        {
            return Task.Run(() => new AqlReader(Run(db => db.ExeSqlForDynamic(query.QL, query.Vars))));
        }

        /// <summary>The first column of the first row as text; null when there is no row.</summary>
        public object ExecuteScalar(AQL query)
        {
            var row = Run(db => db.ExeSqlForDynamic(query.QL, query.Vars)).FirstOrDefault() as IDictionary<string, object>;
            return row?.Values.FirstOrDefault()?.ToString();
        }

        private T Run<T>(Func<SqlLiteOperator, T> work)
        {
            var db = new SqlLiteOperator(file);
            try
            {
                db.Open();
                return work(db);
            }
            finally
            {
                db.Close();
            }
        }
    }

    public class AqlReader
    {
        private readonly List<dynamic> rows;
        private int index = -1;

        public AqlReader(List<dynamic> rows)
        {
            this.rows = rows;
        }

        public bool Read()
        {
            return ++index < rows.Count;
        }

        public dynamic Current()
        {
            return rows[index];
        }
    }
}
