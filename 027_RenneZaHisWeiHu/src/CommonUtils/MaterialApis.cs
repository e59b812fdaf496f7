using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using Renneza.Service.Client.Network;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.View;

namespace RenneZa.His.WeiHu
{
    // The services the materials page (MaterialManageViewModel) names, written from its callers on
    // the program's ServiceRequestV2. The routes are this build's own choice (listed in the README).

    public static class ValueTextExtensions
    {
        /// <summary>The value as a whole number; 0 when empty or not a number.</summary>
        public static int ObjToInt(this object value)
        {
            return int.TryParse(value?.ToString(), out int number) ? number : 0;
        }

        public static long ObjToLong(this object value)
        {
            return long.TryParse(value?.ToString(), out long number) ? number : 0;
        }

        /// <summary>The value's text; "" for null.</summary>
        public static string ObjToStr(this object value)
        {
            return value?.ToString() ?? "";
        }

        public static string GetPYString(this string text)
        {
            return PyWbCode.getPyCode(text);
        }

        public static string GetWbString(this string text)
        {
            return PyWbCode.getWbCode(text);
        }

        /// <summary>Asks "text?" under the title; true when agreed.</summary>
        public static bool WarningBool(this string text, string title)
        {
            return WdWinUtils.WinConfirm("确认" + text + "吗？", title);
        }
    }

    /// <summary>A named call and its values.</summary>
    public class Identification
    {
        public Identification(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        public void AddString(string key, string value) => Values[key] = value;

        public void AddLong(string key, long value) => Values[key] = value;

        public void AddClass(string key, object value) => Values[key] = value;
    }

    public class RequestData
    {
        public RequestData(Identification identification)
        {
            Identification = identification;
        }

        public Identification Identification { get; }
    }

    public class RequestPage : RequestData
    {
        public RequestPage(Identification identification) : base(identification)
        {
        }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }
    }

    /// <summary>A reply's fields: GetString reads one, Items the rows.</summary>
    public class ResultFields<T>
    {
        protected readonly JToken result;

        public ResultFields(JToken result)
        {
            this.result = result;
        }

        public string GetString(string key) => (result as JObject)?[key]?.ToString();

        public object PageCounts => (result as JObject)?["PageCounts"]?.ToString();

        public List<T> Items => (result as JObject)?["Items"]?.ToObject<List<T>>();
    }

    public class GlobalResponse : ResultFields<object>
    {
        public GlobalResponse(ResponseEntityV2 response) : base(response.Data as JToken)
        {
            Successed = response.Status;
            Message = response.Message;
            Data = new ResultFields<WdYaoPin>(result);
            Datas = new ResultFields<dynamic>(result);
        }

        public bool Successed { get; }

        public string Message { get; }

        /// <summary>The rows as materials.</summary>
        public ResultFields<WdYaoPin> Data { get; }

        /// <summary>The rows as dynamic records.</summary>
        public ResultFields<dynamic> Datas { get; }
    }

    /// <summary>
    /// 物资服务: named methods posted to "global/{method}" with the call's values (and page).
    /// </summary>
    public class EltaLiaService
    {
        public static EltaLiaService Instance { get; } = new EltaLiaService();

        /// <summary>An API server is set.</summary>
        public bool IsConnected => !string.IsNullOrWhiteSpace(NetUtils.GetApiUrl());

        public async Task<GlobalResponse> CallGlobalMethodAsync(string method, RequestData request)
        {
            var call = ServiceRequestV2.Post("global/" + method).Json()
                .Add("identification", request.Identification.Name)
                .Add("values", request.Identification.Values);
            if (request is RequestPage page)
            {
                call.Add("pageIndex", page.PageIndex).Add("pageSize", page.PageSize);
            }
            return new GlobalResponse(await call.RequestAsync("", false));
        }
    }

    /// <summary>医保材料目录服务的应答: code 100 is success.</summary>
    public class ServiceResult
    {
        public int code { get; set; }

        public string msg { get; set; }

        public IEnumerable<object> entityList { get; set; }

        internal static ServiceResult Of(JObject reply)
        {
            return new ServiceResult
            {
                code = reply.Value<int?>("code") ?? 0,
                msg = reply.Value<string>("msg"),
                entityList = reply["entityList"] is JArray rows ? JsonConvert.DeserializeObject<List<ExpandoObject>>(rows.ToString()) : null
            };
        }
    }

    /// <summary>
    /// 医保材料目录服务 (routes "Service1/...", each reply {code, msg, entityList}).
    /// </summary>
    public static class Service1Client
    {
        public static async Task<ServiceResult> GetAddCLUploadDataAsync(string token)
        {
            return ServiceResult.Of(await Call(ServiceRequestV2.Get("Service1/GetAddCLUploadData").Arg("token", token)));
        }

        public static async Task<ServiceResult> ImportYibaoClData(object data, string token)
        {
            return ServiceResult.Of(await Call(ServiceRequestV2.Post("Service1/ImportYibaoClData").Json().Add("token", token).Add("data", data)));
        }

        public static async Task<List<dynamic>> GetMatchClYbDatas(string token)
        {
            var result = ServiceResult.Of(await Call(ServiceRequestV2.Get("Service1/GetMatchClYbDatas").Arg("token", token)));
            if (result.code != 100)
            {
                throw new Exception(result.msg);
            }
            return result.entityList?.ToList() ?? new List<dynamic>();
        }

        /// <summary>The reply as the program's response: code, msg as Message, entityList as the rows.</summary>
        public static async Task<ResponseEntityV2> GetMappingDuimaYbData(string query)
        {
            var reply = await Call(ServiceRequestV2.Get("Service1/GetMappingDuimaYbData?" + query));
            return new ResponseEntityV2(new JObject { ["code"] = reply["code"], ["message"] = reply["msg"], ["result"] = reply["entityList"] }, 1);
        }

        internal static async Task<JObject> Call(ServiceRequestV2 request)
        {
            var reply = await request.RequestAsync("", false, 99);
            return JObject.Parse((string)reply.Data);
        }
    }

    /// <summary>医院的对码服务账号</summary>
    public class HospitalModel
    {
        public HospitalModel(string hospitalId)
        {
            hisConfig = new HisConfig { HisHosptialId = hospitalId, HisHosptialToken = ServiceRequestV2.Token };
        }

        public HisConfig hisConfig { get; }

        public class HisConfig
        {
            public string HisHosptialId { get; set; }

            public string HisHosptialToken { get; set; }
        }
    }

    /// <summary>
    /// 对码数据上传: sends the chosen match rows of a hospital to the material match service.
    /// </summary>
    public class VsBillLoading
    {
        public VsBillLoading(bool showProgress)
        {
        }

        public string PageFlag { get; set; }

        public string HospitalId { get; set; }

        public string UserToken { get; set; }

        public int UploadToezJgty { get; set; }

        /// <summary>Runs on the calling thread; true when the service took the rows.</summary>
        public bool LoadingMaterialDuiMaData(IEnumerable<object> items)
        {
            var reply = JObject.Parse((string)ServiceRequestV2.Post("Service1/SaveMaterialDuiMa").Json()
                .Add("pageFlag", PageFlag)
                .Add("hospitalId", HospitalId)
                .Add("token", UserToken)
                .Add("uploadToezJgty", UploadToezJgty)
                .Add("items", items?.ToList())
                .Request("", false, 99).ResponseEntity.Data);
            return ServiceResult.Of(reply).code == 100;
        }
    }

    public class MessageBoxHelper
    {
        public void ShowInformation(string message)
        {
            WdWinUtils.Alert(message, "提示");
        }
    }

    // The host program's module window manager, through which the materials page opens the filing
    // page of another module. A plain stand-in: this build has no such host, so the page's
    // WdProject stays unset and that link opens nothing (listed in the README).

    public class WdProjectHost
    {
        public ModuleWindowManager WindowManager { get; } = new ModuleWindowManager();
    }

    public class ModuleWindowManager
    {
        public T Resolve<T>() where T : class, new()
        {
            return new T();
        }
    }

    public class ManageViewLoader
    {
        public void LoadSub(AbstractModule parent, AbstractModule module, Dictionary<string, object> args)
        {
        }
    }

    public class AbstractModule
    {
        public string Id { get; private set; }

        public string Name { get; private set; }

        public int Level { get; private set; }

        public static AbstractModule CreateModule(string id, string name, int level)
        {
            return new AbstractModule { Id = id, Name = name, Level = level };
        }
    }
}
