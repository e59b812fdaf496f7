using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// The 3505 tab's command handlers and helpers that its pieces call and that stand in no piece,
    /// written from their names, the commands that create them and the tab's working methods.
    /// </summary>
    public partial class LiaoNingListViewModel
    {
        private static readonly PredicateCache Predicates = new PredicateCache();

        /// <summary>
        /// Loads one page of the patients with sales to upload (the tab's list query).
        /// </summary>
        private Task LoadData(int index = 0)
        {
            return ListPatientXiaoShou(index);
        }

        /// <summary>查询 (SearchCommand): the first page.</summary>
        private async void StartFirstAsyncOperation(object param)
        {
            await LoadData(0);
        }

        /// <summary>上传 (UploadCommand): the upload in the mode the command names.</summary>
        private async void StartParamAsyncOperation(object param)
        {
            await Upload(param);
        }

        /// <summary>检查上传 (CheckUploadCommand): checks the selected records and uploads the missing ones.</summary>
        private void StartSecondAsyncOperation(object param)
        {
            DoUpload();
        }

        /// <summary>翻页 (CommandPage): the page the pager hands on; none is ignored.</summary>
        private async void StartThirdAsyncOperation(object param)
        {
            if (param == null)
            {
                return;
            }
            await LoadData(int.Parse(param.ToString()));
        }

        /// <summary>撤销 (CancelCommand): withdraws the selected record's sale.</summary>
        private void StartFourthAsyncOperation(object param)
        {
            BtnDelete();
        }

        /// <summary>刷新患者状态 (RefreshPatientStatusCommand): reloads the current page.</summary>
        private async void StartFifthAsyncOperation(object param)
        {
            await LoadData(PageIndex);
        }

        /// <summary>删除 (DeleteTracingCodeCommand): deletes the selected centre-collected record.</summary>
        private async void StartSixthAsyncOperation(object param)
        {
            await DeleteSelectedRecord();
        }

        /// <summary>删除选中 (DeleteSelectTracingCodeCommand): deletes each checked record in turn.</summary>
        private async void StartSeventhAsyncOperation(object param)
        {
            var recs = RecList?.FindAll(item => ((dynamic)item).IsTrue == true);
            if (recs == null || !recs.Any())
            {
                ShowErrorMsg("请选择记录！");
                return;
            }
            foreach (var rec in recs)
            {
                SelectedRec = rec;
                await DeleteSelectedRecord();
            }
        }

        /// <summary>
        /// 绑定 (BindingTracingCodeCommand): loads the tracing codes of each checked record that has
        /// none yet, then reloads the patient's records (as the HeiLongJiang tab does).
        /// </summary>
        private async void StartEighthAsyncOperation(object param)
        {
            var recs = RecList?.FindAll(item => ((dynamic)item).IsTrue == true);
            if (recs == null || !recs.Any())
            {
                ShowErrorMsg("未选择记录。", IconType.Info);
                return;
            }
            try
            {
                foreach (dynamic rec in recs)
                {
                    await LoadTracingCode(Patient?.mzOrZy + "", rec);
                }
                await RefreshSelectPatient();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("绑定追溯码出错：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>重置医保上传状态 (ResetYbUploadCommand): uploads the selected record's settlement status again.</summary>
        private async void StartNinthAsyncOperation(object param)
        {
            await uploadSalesStatus();
        }

        private bool IsRecordIncluded(object rec)
        {
            return Predicates.IsRecordIncluded(rec);
        }

        private bool MatchesRecordText(object tc)
        {
            return Predicates.MatchesRecordText(tc);
        }

        private bool ContainsRecordKeyword(object tc)
        {
            return Predicates.ContainsRecordKeyword(tc);
        }

        private bool HasNoValue(object a)
        {
            return Predicates.HasNoValue(a);
        }

        /// <summary>
        /// Makes the given patient the current one (the text names the tab's action; shown while
        /// loading).
        /// </summary>
        private void SelectPatient(object patient, string text)
        {
            Patient = patient;
            MgrPanelVm.Loading?.Show(text);
        }

        /// <summary>Loads the patient's sale records into the tab's list.</summary>
        private Task LoadRecListAsync(object patient)
        {
            return ListPatientXiaoShouDetail(patient);
        }

        /// <summary>Reloads the sale records of the given patient (the current one when none is given).</summary>
        private Task RefreshSelectPatient(object patient = null)
        {
            return ListPatientXiaoShouDetail(patient ?? Patient);
        }

        /// <summary>Hands the patient row to the list again, so its bound values are shown anew.</summary>
        private void InvokeForce(object patient)
        {
            Patient = null;
            Patient = patient;
        }

        /// <summary>
        /// 药品流通上报: uploads the patient's sale records (3505) through the tab's sale upload;
        /// returns its count.
        /// </summary>
        private Task<int> DoDrugCirculateReportAsync(dynamic patient, List<object> recList, bool onlyUploadBindingTRC, Action<int, object> uploadPreCall)
        {
            return UploadXiaoShouInfo(ReadField(patient, "mzOrZy") + "", recList, onlyUploadBindingTRC, uploadPreCall);
        }

        /// <summary>Uploads the given records of the current patient (3505).</summary>
        private Task<int> UploadRec(object patientId, List<object> recList, bool onlyUploadBindingTRC, Action<int, object> uploadPreCall)
        {
            return UploadXiaoShouInfo(ReadField(Patient, "mzOrZy") + "", recList, onlyUploadBindingTRC, uploadPreCall);
        }

        /// <summary>Uploads the records whose settlement status is sent again (3505).</summary>
        private Task<int> UploadTracingCode(object mzOrZy, List<object> recList, bool onlyUploadBindingTRC, Action<int, object> uploadPreCall)
        {
            return UploadXiaoShouInfo(mzOrZy + "", recList, onlyUploadBindingTRC, uploadPreCall);
        }

        /// <summary>Uploads one record (3505); a failure is shown by the caller.</summary>
        private Task<int> doUploadRecCall(object mzOrZy, object rec)
        {
            return UploadXiaoShouInfo(mzOrZy + "", new List<object> { rec }, OnlyUploadBindingTRC);
        }

        /// <summary>
        /// The 3511 query of a record: the keys the plug-in's Query3511Data reads (psn_name,
        /// cert_no, hi_no) with the hospital and the visit.
        /// </summary>
        private IDictionary<string, object> GetQueryParam(object patient, object rec)
        {
            return new Dictionary<string, object>
            {
                ["fixmedins_code"] = RenneZa.His.Common.His.his.HospitalCode,
                ["mdtrt_id"] = ReadField(rec, "mdtrt_id") ?? ReadField(patient, "mdtrt_id"),
                ["psn_name"] = ReadField(patient, "psn_name"),
                ["cert_no"] = ReadField(patient, "cert_no"),
                ["hi_no"] = ReadField(patient, "hi_no"),
            };
        }

        /// <summary>
        /// A field of a row read by name; null when the row has no such field.
        /// </summary>
        private static object ReadField(object row, string name)
        {
            if (row is IDictionary<string, object> dict)
            {
                return dict.TryGetValue(name, out object value) ? value : null;
            }
            if (row is JObject json)
            {
                return json[name]?.ToObject<object>();
            }
            return null;
        }

        /// <summary>
        /// 冲账: sends the original sale record back as a sale return (3506) with the tracing code
        /// typed into the panel, then reloads the patient's records.
        /// </summary>
        private async Task UploadData(object rec, string tracingCode)
        {
            var data = rec is IDictionary<string, object> dict ? new Dictionary<string, object>(dict) : new Dictionary<string, object>();
            var tracing = new Dictionary<string, object> { { StringTable.StringLookup.Lookup(234638), tracingCode } };
            data["tracingList"] = new List<Dictionary<string, object>> { tracing };
            var plug = (HuaXinYbPlug)RenneZa.His.YiBao.Service.YBService.New(HuaXinYbPlug.ID, true).Interface;
            await Task.Run(() => plug.UploadXiaoShouTuiHuoInfo(data));
            ShowSuccessMsg("冲账完成");
            await RefreshSelectPatient();
        }

        /// <summary>
        /// The scheduled upload's input (3603): the record's fields with the hospital and the
        /// patient's visit.
        /// </summary>
        private IDictionary<string, object> BuildUploadInput(object patient, object rec)
        {
            var input = rec is IDictionary<string, object> dict ? new Dictionary<string, object>(dict) : new Dictionary<string, object>();
            input["fixmedins_code"] = RenneZa.His.Common.His.his.HospitalCode;
            input["mdtrt_id"] = ReadField(rec, "mdtrt_id") ?? ReadField(patient, "mdtrt_id");
            return input;
        }
    }
}
