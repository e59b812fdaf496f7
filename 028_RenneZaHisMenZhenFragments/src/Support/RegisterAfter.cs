using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen
{
    /// <summary>What happens to a registration in the outpatient patient list.</summary>
    public enum ACTION
    {
        ADD,
        REMOVE
    }

    /// <summary>A registration and what happens to it in the patient list.</summary>
    public class RegisterContainer
    {
        public ACTION Action { get; set; }
        public MzRegisterInfo Reg { get; set; }
    }

    /// <summary>Tells the listeners of the outpatient patient list about added and removed registrations.</summary>
    public class PatientListNotifier
    {
        public event Action<Dictionary<string, RegisterContainer>> Changed;

        public void OnNext(Dictionary<string, RegisterContainer> changes)
        {
            Changed?.Invoke(changes);
        }
    }

    /// <summary>The outpatient patient list of the session.</summary>
    public class MzPatientInfoService
    {
        public static readonly MzPatientInfoService Instance = new MzPatientInfoService();

        public PatientListNotifier MzPatientListNotify { get; } = new PatientListNotifier();
    }

    /// <summary>Single instances of the outpatient services, by type.</summary>
    public static class IoCContainer
    {
        private static readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();

        public static T GetSingle<T>() where T : new()
        {
            lock (singles)
            {
                if (!singles.TryGetValue(typeof(T), out var single)) singles[typeof(T)] = single = new T();
                return (T)single;
            }
        }
    }

    /// <summary>The states a patient loaded into the outpatient workbench can be in.</summary>
    public enum PatientFlag
    {
        /// <summary>门诊初检处理状态：挂号</summary>
        MZCJCLZT_GH = 1
    }

    /// <summary>The patient loaded into the outpatient workbench (registration being edited, its state).</summary>
    public class MenZhenLoadService
    {
        public event Action<bool> PatientChanged;

        public string Hzh { get; set; }
        public PatientFlag PatientFlag { get; private set; }
        public bool IsModel { get; private set; }
        public RegisterLoad Register { get; } = new RegisterLoad();

        /// <summary>Clears the loaded patient (loaded = false) or announces a newly loaded one.</summary>
        public void NotifyMzBrxx(bool loaded)
        {
            if (!loaded)
            {
                Hzh = null;
                Register.RegisterInfo = null;
            }
            PatientChanged?.Invoke(loaded);
        }

        public void SetPatientFlag(PatientFlag flag) => PatientFlag = flag;

        public void SetPatientModel(bool model) => IsModel = model;

        public class RegisterLoad
        {
            public event Action<MzRegisterInfo> Loaded;

            public MzRegisterInfo RegisterInfo { get; set; }

            /// <summary>Hands the registration on to the workbench.</summary>
            public void MoveNextData() => Loaded?.Invoke(RegisterInfo);
        }
    }

    /// <summary>The signed-in employee's outpatient settings.</summary>
    public class EmpInfo
    {
        public const string SETTING_KEY = "MzYySetting";

        public static readonly EmpInfo Current = new EmpInfo();

        public string Name => RenneZa.His.Common.His.his.UserName;

        /// <summary>门诊预约设置 (local setting "MzYySetting", JSON); null when not set.</summary>
        public MzYySetting MzYySetting
        {
            get
            {
                var json = HisConfiguration.GetConfig(SETTING_KEY, "");
                return string.IsNullOrWhiteSpace(json) ? null : JsonConvert.DeserializeObject<MzYySetting>(json);
            }
        }

        /// <summary>The invoice module's view (its settings).</summary>
        public ModuleView InvoiceView { get; } = new ModuleView();
    }

    public class MzYySetting
    {
        /// <summary>医保结算处理状态</summary>
        public string YJSZT { get; set; }
        /// <summary>是否预结算挂号</summary>
        public object SFYJSGH { get; set; }
        /// <summary>挂号是否 CA 签章</summary>
        public string YyqyGhs { get; set; }
    }

    /// <summary>A module's settings.</summary>
    public class ModuleView
    {
        public Dictionary<string, string> Setting { get; } = new Dictionary<string, string>();
    }

    public static class InvoiceConstant
    {
        public const string INVOICETYPE = "invoiceType";
    }

    public class InvoiceReq
    {
        public string Bah { get; set; }
        public string Fphm { get; set; }
        public string Fptype { get; set; }
    }

    /// <summary>A reply of the calling centre.</summary>
    public class HttpResult
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }

    public class HttpResultError
    {
        public ErrorInfo Error { get; set; } = new ErrorInfo();

        public class ErrorInfo
        {
            public string ErrStr { get; set; }
        }
    }

    /// <summary>Calls a named service of the API server ("api/CallingCenter/{name}") and hands back its reply.</summary>
    public class CallingCenter
    {
        public static readonly CallingCenter Instance = new CallingCenter();

        public object Call(string name, object args)
        {
            var resp = ServiceRequestV2.Post("api/CallingCenter/" + name).Json().AddDataValues(args).Request("", false);
            var entity = resp.ResponseEntity;
            if (entity == null) return new HttpResultError { Error = { ErrStr = resp.Exception?.Message ?? resp.ServiceResult } };
            var data = (entity.Data as JToken)?.ToObject<Dictionary<string, object>>();
            return new HttpResult { Code = entity.Code, Message = entity.Message, Data = data };
        }
    }

    /// <summary>A call of the product's open API (e.g. the CA signing interface).</summary>
    public interface IOpenApi<T>
    {
        void SetArg(string name, object value);

        T Call();
    }

    /// <summary>Makes the open-API calls: each posts its arguments to "api/OpenApi/{name}".</summary>
    public static class OpenApiProductCallFactory
    {
        public const string GENERAL_CORE_TYPE = "core";

        public static TApi CreateApi<TApi>(string name, string type) where TApi : class
        {
            var api = Activator.CreateInstance(typeof(OpenApiCall<>).MakeGenericType(typeof(TApi).GetGenericArguments()[0]), name, type);
            return (TApi)api;
        }
    }

    public class OpenApiCall<T> : IOpenApi<T>
    {
        private readonly string name;
        private readonly string type;
        private readonly Dictionary<string, object> args = new Dictionary<string, object>();

        public OpenApiCall(string name, string type)
        {
            this.name = name;
            this.type = type;
        }

        public void SetArg(string name, object value) => args[name] = value;

        public T Call()
        {
            var resp = ServiceRequestV2.Post("api/OpenApi/" + name).Json().AddDataValues(args).Add("type", type).Request();
            return resp.ResponseEntity == null ? default(T) : resp.ResponseEntity.One<T>();
        }
    }

    /// <summary>The CA signing reply.</summary>
    public class YSQMBean
    {
        public StatusInfo StatusList { get; set; } = new StatusInfo();

        public class StatusInfo
        {
            /// <summary>0 failed, 1 signed, 3 to be signed by the user.</summary>
            public int Status { get; set; }
            public string Description { get; set; }
        }
    }

    /// <summary>门诊费用签章申请</summary>
    public class MZFySQ
    {
        public string BIZH { get; set; }
        public string BAH { get; set; }
        public string BLH { get; set; }
        public List<FyXmZ> SFXMZXEDZ { get; set; }
    }

    /// <summary>A fee item of a signing request: who charged it and when.</summary>
    public class FyXmZ
    {
        public string Czy { get; set; }
        public string Sj { get; set; }
    }

    public static class JsonUtils
    {
        public static string Serialize(object value) => JsonConvert.SerializeObject(value);
    }

    public static class JSConvert
    {
        /// <summary>Now as a JavaScript time (milliseconds since 1970-01-01 UTC).</summary>
        public static long ToJsNumebr() => (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
    }

    /// <summary>门诊挂号签章标记</summary>
    public class MzGhqmlogo
    {
        public string Hzh { get; set; }
        public string Bah { get; set; }
        public string Czy { get; set; }
        public string Ksdm { get; set; }
        public string Logo { get; set; }
        public long Njsj { get; set; }
    }

    /// <summary>The registration records the registration screen writes besides the registration itself.</summary>
    public class MzRegisterDbService
    {
        public const string UPDATE_LOGO_API = "MzRegister/UpdateGhLogo";

        public void UpdateMzghLogo(MzGhqmlogo logo)
        {
            ServiceRequestV2.Post(UPDATE_LOGO_API).Json().AddDataValues(logo).Request();
        }
    }

    public static class DictionaryValueExtension
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key)
        {
            return dict != null && dict.TryGetValue(key, out var v) ? v : default(TValue);
        }
    }
}
