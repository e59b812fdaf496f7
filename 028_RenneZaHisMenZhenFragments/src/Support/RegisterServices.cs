using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen
{
    /// <summary>String checks of the registration screen.</summary>
    public static class ValTools
    {
        public static bool IsEmptyStr(string s) => string.IsNullOrWhiteSpace(s);

        public static bool IsNotEmptyStr(string s) => !IsEmptyStr(s);
    }

    /// <summary>JSON helpers of the registration screen.</summary>
    public static class JsonTools
    {
        /// <summary>A JSON object's members as key/value pairs (e.g. the 民政类型 list of a patient type).</summary>
        public static Task<Dictionary<dynamic, dynamic>> GetObjValueCollection(string json)
        {
            var obj = JObject.Parse(json);
            return Task.FromResult(obj.Properties().ToDictionary(p => (dynamic)p.Name, p => (dynamic)p.Value.ToString()));
        }
    }

    /// <summary>JSON text to a token.</summary>
    public static class JSON
    {
        public static JToken Parse(string json) => JToken.Parse(json);
    }

    /// <summary>Runs the outpatient screens' background jobs one after another.</summary>
    public static class EventPubHelper
    {
        public static readonly AsyncRunner MzFragmentAsyncRunner = new AsyncRunner();
    }

    /// <summary>Runs jobs in turn, so a later job never overtakes an earlier one.</summary>
    public class AsyncRunner
    {
        private Task last = Task.CompletedTask;

        public Task RunAsync(Func<Task> job)
        {
            lock (this)
            {
                last = last.ContinueWith(_ => job()).Unwrap();
                return last;
            }
        }
    }

    /// <summary>The registration desk's sign-in for the session.</summary>
    public class MzRegisterService
    {
        public const string SIGN_API = "MzRegister/Sign";

        /// <summary>Signs the desk's user in (or, with signOut, out) on the API server.</summary>
        public async Task Sign(bool signOut)
        {
            await ServiceRequestV2.Post(SIGN_API).Json()
                .Add("userId", RenneZa.His.Common.His.his.UserId)
                .Add("deptId", RenneZa.His.Common.His.his.DepartmentId)
                .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .Add("signOut", signOut)
                .RequestAsync("", false);
        }
    }

    /// <summary>The kind of work the signed-in user does at this desk.</summary>
    public static class WorkContext
    {
        /// <summary>门诊</summary>
        public static string WorkType { get; set; } = "MZ";
    }

    /// <summary>The signed-in user.</summary>
    public static class HisCommUtil
    {
        public static RenneZa.His.Common.His GetCurrentUser() => RenneZa.His.Common.His.his;
    }

    /// <summary>A fee item (账套项目) as the registration screen asks for it.</summary>
    public class ZtInfoDetail
    {
        public GyDictZtInfo Info { get; set; }

        public GyDictZtInfo ToModel() => Info;
    }

    /// <summary>Paging of a query.</summary>
    public class SqlPagination
    {
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
    }

    /// <summary>A page of rows and where it stands.</summary>
    public class PageResult<T>
    {
        public int PageNum { get; set; }
        public int PageCount { get; set; }
        public List<T> Items { get; set; } = new List<T>();
    }

    /// <summary>The API server's registration look-ups.</summary>
    public static class CommApi
    {
        public static readonly ZtInfoApiClient ZtInfoApi = new ZtInfoApiClient();
        public static readonly MzRegisterApiClient MzRegisterApi = new MzRegisterApiClient();

        public class ZtInfoApiClient
        {
            /// <summary>The registration fee item of the given name (from the hospital's SF01 items).</summary>
            public async Task<ZtInfoDetail> DetailByNameOcType(string name, string workType, string hospitalCode)
            {
                var items = await GyDictZtInfoApi.ListByFeeClassify("SF01", hospitalCode);
                return new ZtInfoDetail { Info = items?.FirstOrDefault(i => i.Name == name) ?? items?.FirstOrDefault() };
            }
        }

        public class MzRegisterApiClient
        {
            public const string QUEUE_API = "MzRegisterInfo/GlobalQueue";

            /// <summary>A page of the registration queue.</summary>
            public async Task<PageResult<MzRegisterInfo>> globalQueue(Dictionary<string, object> query, SqlPagination page)
            {
                var resp = await ServiceRequestV2.Get(QUEUE_API)
                    .Args(query)
                    .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                    .Arg("pageIndex", page.PageIndex)
                    .Arg("pageSize", page.PageSize)
                    .RequestAsync();
                return new PageResult<MzRegisterInfo>
                {
                    PageNum = page.PageIndex,
                    PageCount = resp.TotalRecord(),
                    Items = resp.PageList<MzRegisterInfo>() ?? new List<MzRegisterInfo>()
                };
            }
        }
    }

    /// <summary>Registration rows as the screen lists them.</summary>
    public static class MzRegisterInfoLocalExtension
    {
        public static object ToLocalModel(this MzRegisterInfo info) => info;
    }

    /// <summary>Place names of the administrative divisions.</summary>
    public static class HisSysApi
    {
        public static readonly XzqhApiClient ChooseXzqhApi = new XzqhApiClient();

        public class XzqhApiClient
        {
            public const string XZQH_API = "GyDictXzqh/GetName";

            /// <summary>The name of the division with this six-digit code ("" when unknown).</summary>
            public async Task<string> GetXzqh(string code)
            {
                var resp = await ServiceRequestV2.Get(XZQH_API).Arg("code", code).RequestAsync("", false);
                return resp.Status ? resp.Data?.ToString() ?? "" : "";
            }
        }
    }

    /// <summary>Whether the registration desk may edit the medical record / insurance card number.</summary>
    public static class YiBaoComm
    {
        public static string GetYLZHEdit() =>
            "1".Equals(HisModule.HisParam(101000, HisSysParam.SYS_PA_100365, "", false)) ? "是" : "否";

        public static string GetBrEditYbCard() => HisConfiguration.GetConfig("BrEditYbCard", "是");
    }

    /// <summary>Fields of a model by name.</summary>
    public static class ViewModelUtils
    {
        /// <summary>The model's value stored under the field name, or the default when there is none.</summary>
        public static object GetField(DictionaryModel model, string field, object defaultValue)
        {
            if (model != null && model.KeyValues.TryGetValue(field, out var value) && value != null) return value;
            return defaultValue;
        }
    }

    /// <summary>Sort keys of the dictionary lists.</summary>
    public static class DictConverter
    {
        /// <summary>The text's pinyin initials.</summary>
        public static string FirstSpell(string text) => PyWbCode.getPyCode(text ?? "");

        public static string ConvertString(object item) => item?.ToString() ?? "";
    }

    /// <summary>API routes and argument names of the visit record look-up.</summary>
    public static class ControllerKey
    {
        public const string GetMzJzRec = "MzJzRec/GetByZjhm";
    }

    public static class AttributeKey
    {
        public const string HospitalCode = "hospitalCode";
        public const string Zjhm = "zjhm";
    }

    public static class ApiPath
    {
        /// <summary>The reply node holding the visit record.</summary>
        public const string GetMzJzRec = "result";
    }
}
