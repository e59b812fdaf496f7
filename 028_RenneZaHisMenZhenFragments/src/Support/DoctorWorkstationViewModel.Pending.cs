using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.Calling.Core.Model;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// Members of the doctor workstation's view model that its pieces use and no piece declares, written from their
    /// callers.
    /// </summary>
    public partial class DoctorWorkstationViewModel
    {
        /// <summary>Keys the report commands and the order view model are stored under (their property names).</summary>
        private const string CommandJWReportProperty = nameof(CommandJWReport);
        private const string CommandJKReportProperty = nameof(CommandJKReport);
        private const string YiZhuVMProperty = nameof(YiZhuVM);

        /// <summary>Creation time of the current visit, kept while the case record is saved before the orders.</summary>
        private string createDateStr;

        /// <summary>The patient the doctor works on: the selection of the active visit list (none on the waiting list).</summary>
        private dynamic Pateint => GetCurrentPatient();

        /// <summary>The chosen consulting room, as the queue and patient-list queries send it.</summary>
        private Task<string> QueryZhenshiId()
        {
            return Task.FromResult(SelZhenShiValue ?? "");
        }

        /// <summary>
        /// Posts the body as JSON to the address (a route of the API server when the cloud address is not set) and
        /// returns the server's answer; null when the call fails (the failure is logged), which the callers read as
        /// "no answer".
        /// </summary>
        private async Task<ResponseEntityV2> PostApiRequest(string url, object body)
        {
            try
            {
                string reply = await PostApiRequestText(url, body);
                return new ResponseEntityV2(JToken.Parse(reply), 1);
            }
            catch (Exception ex)
            {
                LogUtil.GetErrorLogger(typeof(DoctorWorkstationViewModel)).Error(url, ex);
                return null;
            }
        }

        /// <summary>As PostApiRequest, but answers the server's reply text as it came; null when the call fails.</summary>
        private async Task<string> PostApiRequestToString(string url, object body)
        {
            try
            {
                return await PostApiRequestText(url, body);
            }
            catch (Exception ex)
            {
                LogUtil.GetErrorLogger(typeof(DoctorWorkstationViewModel)).Error(url, ex);
                return null;
            }
        }

        /// <summary>
        /// The reply text of a post to the doctor's server. The reply is taken as it came (these routes answer code 0 for
        /// success, which the client's own check would refuse), with the signed-in session's token sent as the client
        /// sends it.
        /// </summary>
        private static async Task<string> PostApiRequestText(string url, object body)
        {
            var request = ServiceRequestV2.Post(url).Json()
                .Header("token", "Bearer " + ServiceRequestV2.Token)
                .Header("clientType", "0")
                .AddDataValues(body);
            var response = await Task.Run(() => request.Request(checkResult: false, type: 99));
            return response?.ServiceResult;
        }

        /// <summary>Reloads the visit list after a patient's state changed.</summary>
        private void RefreshFormFragment()
        {
            Refresh();
        }

        /// <summary>Shows a patient-list answer (the server's answer or a list of rows) as the page's items.</summary>
        private void SetItems(dynamic result)
        {
            IEnumerable<object> rows;
            if (result is ResponseEntityV2 response)
            {
                rows = response.Dynamics();
            }
            else if (result is IEnumerable<object> list)
            {
                rows = list;
            }
            else
            {
                rows = Enumerable.Empty<object>();
            }
            Items = new ObservableCollection<object>(rows);
        }

        /// <summary>The calling screen's items of the waiting queue, as an array (none when nothing waits).</summary>
        private Task<CallingItem[]> GetItemData()
        {
            return Task.FromResult(RefreshCallingDisplay()?.ToArray());
        }

        /// <summary>Opens the chosen case document of the patient in the record view.</summary>
        private Task LoadCaseContent(long patientId, int docId)
        {
            return MzDocView.EditDoc(docId);
        }

        /// <summary>The signed-in doctor's department as the calling screen names it (code and name).</summary>
        private CallingDept mDept => new CallingDept
        {
            Code = Common.His.his.DepartmentId,
            Name = Common.His.his.DepartmentName
        };

        /// <summary>The signed-in doctor as the calling screen names him.</summary>
        private CallingDoctor mDoc => new CallingDoctor
        {
            Name = Common.His.his.UserName
        };

        /// <summary>Code of the department whose patients the calling screen counts (the signed-in department).</summary>
        private string Query_DeptCode => Common.His.his.DepartmentId;

        /// <summary>
        /// Posts the body as JSON to a route of the visit SDK's server (JzSdkServerPath.ServerUrl; blank sends it to the API
        /// server) and answers its reply as a JSON node read dynamically (code, message, content, ...).
        /// </summary>
        private async Task<dynamic> HttpPost(string path, object body)
        {
            string url = JzSdk.JzSdkServerPath.ServerUrl;
            url = string.IsNullOrWhiteSpace(url) ? path : url.TrimEnd('/') + "/" + path.TrimStart('/');
            return JToken.Parse(await PostApiRequestText(url, body));
        }

        /// <summary>Saves the orders of the visit into the chosen template (the template window's save route).</summary>
        internal async void TemplateSaveAs(MzDictYzTemplateInfo templateInfo)
        {
            if (templateInfo == null)
            {
                return;
            }
            try
            {
                var yzLst = Fragment.GetAllYiZhuData() ?? new List<MzYzRecViewModel>();
                var fyLst = (Fragment.YzControl.Model.YiZhuFeiYongList ?? new List<MzYzCostRecViewModel>())
                    .FindAll(c => yzLst.Any(t => string.Equals(c.YzCode, t.YzCode)));
                var rsp = await ServiceRequestV2.Post("/MzYz/SaveMobanApi")
                     .Json()
                     .Add("id", templateInfo.Id)
                     .Add("empId", RenneZa.His.Common.His.his.UserId)
                     .Add("empName", RenneZa.His.Common.His.his.UserName)
                     .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                     .Add("yzLst", yzLst, true)
                     .Add("fpLst", fyLst, true)
                     .RequestAsync();
                if (!rsp.Status)
                {
                    throw new Exception(rsp.Message);
                }
                Messager.Info("保存成功");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }

        /// <summary>Skips the called patient: no one is being called, and the calling screen shows the queue again.</summary>
        internal void SkippingPatien(object obj)
        {
            CurrentPatient = null;
            RefeshCallingDisplay();
        }

        /// <summary>Opens the Guangzhou health-code check (scan of the patient's code).</summary>
        internal void GzHealthCodeVerify(object obj)
        {
            Fragment.FragmentStackPush(new FragmentHolder(new RenneZa.ThirdParty.Interface.GzHealth.GzHealthCodeFragment(), false));
        }

        /// <summary>Adds a case document for the current patient (named after him) and reloads the patient's documents.</summary>
        internal async void MzAddMzCase(object obj)
        {
            dynamic patient = Pateint;
            if (patient == null)
            {
                Messager.Warning("请先选择一名就诊患者");
                return;
            }
            long masterId;
            long.TryParse(patient.LocalId?.ToString(), out masterId);
            await MzDocView.CreateDoc(masterId, (string)(patient.Name?.ToString() ?? ""));
            await ReloadMzCase(patient);
        }

        /// <summary>Deletes the chosen case document (after the doctor confirms).</summary>
        internal void MzDeleteMzCase(object obj)
        {
            DeleteCurrentCaseDoc();
        }

        /// <summary>Reloads the current patient's case documents.</summary>
        internal async void MzReloadMzCaseCommand(object obj)
        {
            await MzReloadMzCase(null);
        }

        /// <summary>
        /// Loads the case documents of the patient (the current one when none is given) and opens the newest; no patient
        /// clears the list.
        /// </summary>
        private async Task ReloadMzCase(object patient)
        {
            dynamic pateint = patient ?? Pateint;
            CaseDatas = null;
            if (pateint == null)
            {
                return;
            }
            long masterId;
            long.TryParse(pateint.LocalId?.ToString(), out masterId);
            var docList = await MzDocView.ListDoc(RenneZa.His.Common.His.his.HospitalCode, masterId);
            CaseDatas = docList;
            if (docList == null || docList.Count == 0)
            {
                return;
            }
            _CanReloadCaseDoc = false;
            try
            {
                CaseItem = docList[0];
            }
            finally
            {
                _CanReloadCaseDoc = true;
            }
            await LoadCaseContent(CaseItem.PatientId, CaseItem.DocId);
        }

        internal class CallingDept
        {
            public string Code { get; set; }
            public string Name { get; set; }
        }

        internal class CallingDoctor
        {
            public string Name { get; set; }
        }
    }

    /// <summary>Reads a model of the program (T) from a JSON object of the visit SDK's answer.</summary>
    public class ModelConverter<T> : Newtonsoft.Json.JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            return typeof(T).IsAssignableFrom(objectType);
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            return token.Type == JTokenType.Null ? null : token.ToObject<T>();
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>Helpers the doctor workstation's pieces use on the page's messenger and lists.</summary>
    internal static class DoctorWorkstationExtensions
    {
        /// <summary>Asks the doctor to confirm (title and text); the action runs when he agrees.</summary>
        public static void Warning(this RenneZa.Common.Interfaces.IMessager messager, string title, string message, Action onConfirmed)
        {
            if (!WdWinUtils.AlertConfirm(message, title))
            {
                onConfirmed?.Invoke();
            }
        }

        /// <summary>True when the list has items.</summary>
        public static bool IsHave<T>(this IEnumerable<T> list)
        {
            return list != null && list.Any();
        }
    }

    /// <summary>The tabs of the patient lists: waiting, in visit, visit ended (the indexes the lists' tab control has).</summary>
    internal static class PatientTabIndexEnum
    {
        public const int hz = 0;
        public const int jz = 1;
        public const int jsjz = 2;
    }

    /// <summary>Save states of an order (MzYzRecViewModel.Status): kept unsubmitted, submitted.</summary>
    internal static class MzYzSaveStatus
    {
        public const int UnSubmit = 0;
        public const int Submit = 1;
    }
}
