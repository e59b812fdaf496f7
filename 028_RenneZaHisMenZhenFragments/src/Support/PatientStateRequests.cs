using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.Common.Network;
using RenneZa.His.Common;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// A visit of the doctor's patient list as the patient-state commands (delete, follow-up, end, resume) send it:
    /// the fields the commands read, and every other field of the server's row kept as it came.
    /// </summary>
    public class MzJiuZhenHuanZheInfo
    {
        /// <summary>States of a visit, in the order of its course (registered, in consultation, settled).</summary>
        public enum HuanZheStatus
        {
            Registered,
            问诊中,
            结账
        }

        /// <summary>患者姓名</summary>
        public string HuanZheXingMing { get; set; }

        /// <summary>患者状态</summary>
        public HuanZheStatus HuanZheZhuangTai { get; set; }

        /// <summary>The row's other fields, sent back as they came.</summary>
        [JsonExtensionData]
        public IDictionary<string, JToken> Fields { get; set; } = new Dictionary<string, JToken>();

        /// <summary>The same patient as a new follow-up visit: a copy of the row, registered anew.</summary>
        public MzJiuZhenHuanZheInfo ConvertToFuZhen()
        {
            var fuZhen = UtilComm.ToConvert<MzJiuZhenHuanZheInfo>(this);
            fuZhen.HuanZheZhuangTai = HuanZheStatus.Registered;
            return fuZhen;
        }
    }

    /// <summary>Body of a delete of a patient or of his registration.</summary>
    public class DelPatientHttpContent
    {
        public string YuanQuId { get; set; }
        public MzJiuZhenHuanZheInfo BingRenXinXi { get; set; }
    }

    /// <summary>Body of a change of a visit's state.</summary>
    public class PatientStatusHttpContent
    {
        public string YuanQuId { get; set; }
        public MzJiuZhenHuanZheInfo BingRenXinXi { get; set; }
        public int HuanZheZhuangTai { get; set; }
    }

    /// <summary>Body of a follow-up pushed by the doctor: the visit as JSON, its origin and the doctor's name.</summary>
    public class JPushHttpContent
    {
        public string jpushdata { get; set; }
        public bool isdoctor { get; set; }
        public string staff { get; set; }
    }

    /// <summary>Routes of the outpatient patient-state calls on the API server.</summary>
    public static class WebApiServices
    {
        public static class MzKaiDan
        {
            public static string 删除挂号A() => "/MzKaiDan/DeleteRegister";

            public static string 删除病人A() => "/MzKaiDan/DeletePatient";

            public static string 修改病人就诊状态() => "/MzKaiDan/UpdatePatientStatus";

            public static string 新增复诊A() => "/MzKaiDan/AddFuZhen";
        }
    }

    /// <summary>Outcome of a patient-state call.</summary>
    public enum SaveHttpResult
    {
        Success,
        Failed
    }

    /// <summary>Answer of a patient-state call: its outcome and, on failure, the message to show.</summary>
    public class SaveHttpRespond
    {
        public SaveHttpResult Result { get; set; }
        public string ErrMsg { get; set; }
    }

    /// <summary>
    /// Patient-state calls: the body posted as JSON to the route of the API server. A call the server could not be
    /// reached for is kept and sent again by RalriDorApi.DelayForwardData.
    /// </summary>
    public static class SaveHttpRequest
    {
        public static SaveHttpRespond Post(string route, object content)
        {
            try
            {
                var response = ServiceRequestV2.Post(route).Json().AddDataValues(content).Request();
                var entity = response?.ResponseEntity;
                if (entity == null)
                {
                    return new SaveHttpRespond { Result = SaveHttpResult.Failed, ErrMsg = response?.Exception?.Message ?? "服务器响应为空！" };
                }
                return new SaveHttpRespond { Result = SaveHttpResult.Success };
            }
            catch (Exception ex) when (ex is NetworkException || ex is AggregateException || ex is System.Net.Http.HttpRequestException)
            {
                RalriDorApi.Instance.Keep(route, content);
                return new SaveHttpRespond { Result = SaveHttpResult.Failed, ErrMsg = ex.Message };
            }
            catch (Exception ex)
            {
                return new SaveHttpRespond { Result = SaveHttpResult.Failed, ErrMsg = ex.Message };
            }
        }
    }

    /// <summary>
    /// The outpatient patient-state service of this workstation: the campus the calls are made for and the calls kept
    /// while the server could not be reached, sent again before the next change.
    /// </summary>
    public class RalriDorApi
    {
        public static readonly RalriDorApi Instance = new RalriDorApi();

        private readonly List<KeyValuePair<string, object>> _kept = new List<KeyValuePair<string, object>>();

        /// <summary>The campus (hospital) the calls are made for.</summary>
        public string yuanQu => RenneZa.His.Common.His.his.HospitalCode;

        internal void Keep(string route, object content)
        {
            lock (_kept)
            {
                _kept.Add(new KeyValuePair<string, object>(route, content));
            }
        }

        /// <summary>Sends the kept calls again, in their order; those the server still can't be reached for stay kept.</summary>
        public void DelayForwardData()
        {
            List<KeyValuePair<string, object>> kept;
            lock (_kept)
            {
                kept = new List<KeyValuePair<string, object>>(_kept);
                _kept.Clear();
            }
            foreach (var call in kept)
            {
                SaveHttpRequest.Post(call.Key, call.Value);
            }
        }
    }

    /// <summary>Conversion of a model into another shape with the same fields.</summary>
    public static class UtilComm
    {
        public static T ToConvert<T>(object value)
        {
            return value == null ? default(T) : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }
    }

    /// <summary>Texts of the patient-state commands.</summary>
    internal static class str
    {
        /// <summary>No consulting room chosen (the page's text for it, as the add-patient command shows it).</summary>
        public static string 确定都() => "请选择诊室";

        public static string 复诊病人成功() => "复诊病人成功";
    }
}

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>Answer of an order cancel: 1 when the server cancelled the orders, with its message otherwise.</summary>
    public class HisYzResult
    {
        public int Status { get; set; }
        public string Msg { get; set; }
    }

    /// <summary>The doctor's order calls on the API server (route following the order entry's "/MzYz/" routes).</summary>
    public static class HisYzService
    {
        public const string UNDO_YZ = "/MzYz/UndoYz";

        /// <summary>Cancels (作废) the orders of the given ids.</summary>
        public static async System.Threading.Tasks.Task<HisYzResult> UndoYz(string yzIds)
        {
            try
            {
                var res = await Renneza.Service.Client.ServiceRequestV2.Post(UNDO_YZ).Json().Add("yzIds", yzIds).RequestAsync();
                return new HisYzResult { Status = res != null && res.Status ? 1 : 0, Msg = res?.Message };
            }
            catch (System.Exception ex)
            {
                return new HisYzResult { Status = 0, Msg = ex.Message };
            }
        }
    }
}
