using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.His.WeiHu
{
    // The dictionary-table service the treatment page (ZhenLiaoManageViewModel) reads and writes
    // through, written from its callers on the program's ServiceRequestV2. Its routes
    // ("dict/<table>", "dict/integrate") are this build's own choice (listed in the README).

    /// <summary>
    /// 字典表操作类型
    /// </summary>
    public enum DictState
    {
        AddNewData,
        EditInfoData,
        NegateStatus,
        BatchNegateStatus
    }

    /// <summary>
    /// 字典表提交数据: the operation, a single record (data) or records by table and key (levelTwoMap).
    /// </summary>
    public class HttpIntegratePostData<T>
    {
        public DictState op_type { get; set; }

        public T data { get; set; }

        public Dictionary<string, T> levelTwoMap { get; set; }
    }

    /// <summary>
    /// 字典表服务应答
    /// </summary>
    public class ProviderMessage<T>
    {
        public bool result { get; set; }

        public T datas { get; set; }

        public string errmsg { get; set; }

        public static implicit operator ProviderMessage<T>(ResponseEntityV2 response)
        {
            return new ProviderMessage<T>
            {
                result = response.Status,
                datas = response.Status && response.Data != null ? response.One<T>() : default,
                errmsg = response.Message
            };
        }
    }

    public static class HttpHelper
    {
        /// <summary>
        /// Reads the rows of a dictionary table matching where; an empty key stands for the
        /// table's own code and is sent as "code". baseUri is a path on the API server put before
        /// the route.
        /// </summary>
        public static Task<ResponseEntityV2> GetInfo(string table, Dictionary<string, string> where, string baseUri = "")
        {
            var request = ServiceRequestV2.Get(baseUri + "dict/" + table);
            foreach (var kv in where)
            {
                request.Arg(string.IsNullOrEmpty(kv.Key) ? "code" : kv.Key, kv.Value ?? "");
            }
            return request.RequestAsync("", false);
        }

        /// <summary>
        /// Posts an operation on dictionary records; isNew false sends it as an update (PUT).
        /// </summary>
        public static async Task<ProviderMessage<object>> PostStringContent<T>(HttpIntegratePostData<T> postData, bool isNew = true)
        {
            var request = isNew ? ServiceRequestV2.Post("dict/integrate") : ServiceRequestV2.Put("dict/integrate");
            return await request.Json()
                .Add("op_type", postData.op_type.ToString())
                .Add("data", postData.data)
                .Add("levelTwoMap", postData.levelTwoMap)
                .RequestAsync("", false);
        }
    }

    public static class ResponseCheckExtensions
    {
        /// <summary>
        /// Throws the server's message when the reply reports a failure.
        /// </summary>
        public static void Check(this ResponseEntityV2 response)
        {
            if (!response.Status)
            {
                throw new Exception(response.Message);
            }
        }
    }

    public static class LogHelper
    {
        public static void WriteToLog(string message)
        {
            LogManager.GetLogger(typeof(LogHelper)).Error(message);
        }
    }

    public static class JObjTools
    {
        /// <summary>
        /// True when the object has no member of that name or holds null there.
        /// </summary>
        public static bool IsNull(object obj, string name)
        {
            var token = obj as JObject;
            return token == null || token[name] == null || token[name].Type == JTokenType.Null;
        }
    }

    public static class AppHelper
    {
        public static JToken ToJToken(object obj)
        {
            return obj as JToken ?? JToken.FromObject(obj);
        }
    }

    /// <summary>
    /// 刷新页面数据: runs the refresh of the fragment's view model.
    /// </summary>
    public class RefreshDataCommand
    {
        public static RefreshDataCommand Instance { get; } = new RefreshDataCommand();

        public Action<Fragment, object> Action { get; } = (fragment, parameter) =>
            (fragment?.DataContext as ViewModelModule)?.OnCommandRefresh(parameter);
    }

    /// <summary>
    /// 页面间传递的选中行序号, read and cleared by the next refresh.
    /// </summary>
    public static class BaseViewModel
    {
        public static object DataIndex { get; set; }
    }

    /// <summary>
    /// 诊疗维护的登录上下文: the logged-in user's delegated rights and the organisation that new
    /// treatment items are saved for.
    /// </summary>
    public class tbZhenLiao
    {
        public static ZlContext ZLCONT => new ZlContext { OrgCode = RenneZa.His.Common.His.his.HospitalCode };

        public ZlUser User { get; } = new ZlUser
        {
            Delegates4User = (RenneZa.His.Common.His.Right ?? new List<string>()).Select(r => new ZlDelegate { Marking = r }).ToList()
        };

        public class ZlContext
        {
            public string OrgCode { get; set; }
        }

        public class ZlUser
        {
            public List<ZlDelegate> Delegates4User { get; set; }
        }

        public class ZlDelegate
        {
            public string Marking { get; set; }
        }
    }
}
