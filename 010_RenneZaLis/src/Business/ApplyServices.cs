using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Lis.Api;
using RenneZa.Lis.Net;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business
{
    /// <summary>
    /// The hospital's LIS parameters (LisConstant.HospitalParamDatas, loaded by
    /// LisApiUtils.GetSysParam) read as switches: "1", "是", "true", "Y" count as on.
    /// </summary>
    public static class ConfigCache
    {
        public static string GetValue(string code)
        {
            var param = LisConstant.HospitalParamDatas?.FirstOrDefault(p => string.Equals(p.Code, code, StringComparison.OrdinalIgnoreCase));
            return param?.Value;
        }

        public static bool GetBool(string code, bool defaultValue = false)
        {
            var value = GetValue(code)?.Trim();
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            return value == "1" || value == "是" || value.Equals("true", StringComparison.OrdinalIgnoreCase) || value.Equals("Y", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A special (Sp) switch.</summary>
        public static bool GetSpValue(string code) => GetBool(code);

        /// <summary>Whether the outside interface of this name is in use.</summary>
        public static bool MainIntfUse(string name) => GetBool(name);
    }

    /// <summary>Codes of the special switches.</summary>
    public static class SpKey
    {
        public static readonly string ApplyIsAutoPrint = "ApplyIsAutoPrint";
        public static readonly string IsHosptialMedical = "IsHosptialMedical";
        public static readonly string IsAutoCombine = "IsAutoCombine";
    }

    /// <summary>Names of the outside interfaces.</summary>
    public static class Name
    {
        public static readonly string ZhongLianDNA = "ZhongLianDNA";
    }

    /// <summary>Command values of the state changes: amend, delete, and the printed state (6).</summary>
    public static class StateUtils
    {
        public static readonly string HasAmend = "Amend";
        public static readonly string HasDelete = "Delete";
        public static readonly string HasPrinted = "6";
    }

    /// <summary>Third-party electronic request actions.</summary>
    public enum ApplyAction
    {
        Register = 1,
        Cancel = 2
    }

    /// <summary>Whether a patient is insured (1 medical insurance, 2 commercial insurance).</summary>
    public static class Helper
    {
        public static bool IsSiPatient(PatientInfo patient)
        {
            return patient != null && (patient.PatientType == 1 || patient.PatientType == 2);
        }
    }

    /// <summary>The request registration window's opener (set by the page that shows it).</summary>
    public static class ApplyRegister
    {
        public static Action<PatientInfo> ApplyRegisterShow { get; set; }
    }

    /// <summary>Result of a request-service action.</summary>
    public class ActionResult
    {
        public bool IsSuccess { get; set; }

        public object Data { get; set; }

        public string Message { get; set; }
    }

    /// <summary>The request service: state changes with their operation records.</summary>
    public static class ApplyService
    {
        public static ApplyActionManager ApplyActionManager { get; } = new ApplyActionManager();
    }

    public class ApplyActionManager
    {
        /// <summary>Posts the operation records (the new state of each request) to "ApplyService/ChangeState".</summary>
        public async Task<ActionResult> ChangeState(List<AppplyOptRecord> records, object groups, object projects, object extra)
        {
            var response = await LisClient.This.Request(nameof(ApplyService), nameof(ChangeState), new { records, groups, projects, extra });
            return new ActionResult { IsSuccess = response.Status, Data = response.Data, Message = response.Message };
        }
    }

    /// <summary>
    /// Insurance approval of a request's items ("MedicalBiller/ModifyOp"); sent in the
    /// background, a failure is only logged.
    /// </summary>
    public static class MedicalBiller
    {
        public static void ModifyOp(string applyCode, string[] items)
        {
            _ = Send(applyCode, items);
        }

        private static async Task Send(string applyCode, string[] items)
        {
            try
            {
                var response = await LisClient.This.Request(nameof(MedicalBiller), nameof(ModifyOp), new { applyCode, items }).ConfigureAwait(false);
                JsonHelper.Util.CheckRseponse(response);
            }
            catch (Exception ex)
            {
                RenneZa.Audit.ALogUtils.WriteError(ex, nameof(MedicalBiller));
            }
        }
    }

    /// <summary>The hospital's medical-management hand-off of a request ("HospitalMedicalManager/Handle").</summary>
    public class HospitalMedicalManager
    {
        public async Task Handle(object sender, object[] args)
        {
            JsonHelper.Util.CheckRseponse(await LisClient.This.Request(nameof(HospitalMedicalManager), nameof(Handle), new { args }));
        }
    }

    /// <summary>The DNA identification hand-off of a saved request ("ZhongLianDNADynamicIdentify/Handle").</summary>
    public class ZhongLianDNADynamicIdentify
    {
        public async Task Handle(EventArgs e, object[] args)
        {
            var values = new Dictionary<string, object>();
            foreach (var arg in args ?? new object[0])
            {
                if (arg is KeyValuePair<string, object> pair)
                {
                    values[pair.Key] = pair.Value;
                }
            }
            JsonHelper.Util.CheckRseponse(await LisClient.This.Request(nameof(ZhongLianDNADynamicIdentify), nameof(Handle), values));
        }
    }

    /// <summary>A singleton per handler type.</summary>
    public static class WdUIModule
    {
        private static readonly Dictionary<Type, object> singletons = new Dictionary<Type, object>();

        public static T GetSingleton<T>() where T : class, new()
        {
            lock (singletons)
            {
                if (!singletons.TryGetValue(typeof(T), out var value))
                {
                    value = new T();
                    singletons[typeof(T)] = value;
                }
                return (T)value;
            }
        }
    }

    /// <summary>Matches HIS request projects to the LIS projects and combinations.</summary>
    public class ClientApplyProjectHandle
    {
        /// <summary>
        /// Replaces the HIS projects, in place, with the LIS projects the service matches them to,
        /// and then (when asked) with their combinations.
        /// </summary>
        public async Task AutoMatchHisProjectsByCombin(IProjectApi projectApi, ICombinationApi combinationApi, List<PartApply> projects, bool matchProjects, bool matchCombinations)
        {
            if (projects == null || projects.Count == 0)
            {
                return;
            }
            var matched = projects;
            if (matchProjects)
            {
                matched = await projectApi.MatchProjects(matched) ?? matched;
            }
            if (matchCombinations)
            {
                matched = await combinationApi.MatchCombinations(matched) ?? matched;
            }
            if (!ReferenceEquals(matched, projects))
            {
                projects.Clear();
                projects.AddRange(matched);
            }
        }
    }

    /// <summary>Merges rows of one list into the matching rows of another.</summary>
    public static class ModelUtils
    {
        public static void MergeRows<T>(IEnumerable<ApplyProject> rows, IEnumerable<T> others, Func<ApplyProject, T, bool> match, Action<ApplyProject, T> merge)
        {
            if (rows == null || others == null)
            {
                return;
            }
            foreach (var row in rows.ToList())
            {
                foreach (var other in others)
                {
                    if (match(row, other))
                    {
                        merge(row, other);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The physical-exam fee driver (an outside program the program talks to on this machine).
    /// Stand-in: no driver is present here, so nothing is checked and no audit result comes back.
    /// </summary>
    public class VillageService
    {
        public static VillageService Instance { get; } = new VillageService();

        public void CheckDisperseInfo(string orgCode, string bizCode, string deptCode, string applyNo, string applySerial)
        {
        }

        public VillageResult AuditFeeData(string json)
        {
            return null;
        }
    }

    public class VillageResult
    {
        public string Status { get; set; }

        public string Result { get; set; }
    }

    /// <summary>
    /// The insurance one-stop identification of a patient (card reader and the insurance
    /// centre). Stand-in: neither is reachable here, so the identification fails (null) and the
    /// caller asks for the required information.
    /// </summary>
    public class SiPatientBiller
    {
        public string FilePath { get; set; }

        public Task<CsYbRegInfo> GetRegInfo(string applyCode, Tuple<bool, DataSet> ds)
        {
            return Task.FromResult<CsYbRegInfo>(null);
        }
    }

    /// <summary>Settings of the insurance card reader.</summary>
    public static class ReadCardConfig
    {
        public static string FilePath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
    }

    /// <summary>An insurance registration result.</summary>
    public class CsYbRegInfo
    {
        public bool bRegSuccess { get; set; }

        public List<YbFeeInfo> FeeInfo { get; set; } = new List<YbFeeInfo>();

        public string Name { get; set; }

        public string ResultMsg { get; set; }

        public int PersonnelCate { get; set; }

        public string Gender { get; set; }

        public string Age { get; set; }

        public string Birthday { get; set; }

        public bool HasPhoto { get; set; }

        public string PhotoBase64 { get; set; }

        public string PersonNo { get; set; }
    }

    /// <summary>One fee row of an insurance registration.</summary>
    public class YbFeeInfo
    {
        public string dTotlaAmounts { get; set; }

        public string dOwnAmounts { get; set; }

        public string dAccoAmounts { get; set; }

        public string dCityAmounts { get; set; }

        public string dPubOwnRatio { get; set; }

        public string dPubPubRatio { get; set; }

        public string PersonNo { get; set; }
    }

    /// <summary>The card-read insurance bill of the current patient.</summary>
    public class YbEBill
    {
        public string PersonNo { get; set; }

        public List<YbFeeInfo> FeeInfo { get; set; } = new List<YbFeeInfo>();
    }

    /// <summary>Holds the card-read insurance bill.</summary>
    public class YiBaoManager
    {
        private static readonly YiBaoManager instance = new YiBaoManager();

        public static YiBaoManager Init() => instance;

        public YbEBill UIEBill { get; set; }
    }

    /// <summary>Builds the insurance bill from a registration's fee rows.</summary>
    public static class ModelConvert
    {
        public static YbEBill GetModelFarYbRegInfo(List<YbFeeInfo> feeInfo)
        {
            return new YbEBill
            {
                PersonNo = feeInfo?.Select(f => f.PersonNo).FirstOrDefault(p => !string.IsNullOrEmpty(p)),
                FeeInfo = feeInfo ?? new List<YbFeeInfo>()
            };
        }
    }
}
