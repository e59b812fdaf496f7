/*
 * Backs a view that lists remote consultation records for one patient and acts on the selected
 * record against the ZyOpenPlatformUtil service at RequestUrl. InitData must run after PatientInfo
 * is set: it loads the lookup dictionaries, creates the commands and fires the first list query.
 * Each command reads the shared ConsultationItem selection, asks for confirmation where needed,
 * sends a request, and then updates ConsultationRecords, opens returned links in a browser, or
 * pushes a child fragment. Failures are caught inside each handler and shown as messages rather
 * than thrown back to the caller.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.ZhuanZhen.Model;
using RenneZa.ThirdParty.Interface.ZhuanZhen.Utils;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.ZhuanZhen
{
    public class RemoteConsultationViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Host fragment. Add and detail views are pushed onto its ParentFragment, while the save
        /// result panel is pushed onto this fragment itself.
        /// </summary>
        internal Fragment Fragment { get; set; }

        public RcPatientInfo PatientInfo
        {
            get => GetValue<RcPatientInfo>();
            set => this.SetValue(value);
        }

        public ObservableCollection<object> ConsultationRecords
        {
            get => GetValue<ObservableCollection<object>>();
            set => this.SetValue(value);
        }

        /// <summary>
        /// Holds the selected record as a dynamic object. Handlers read its id member at run time,
        /// so a record without id fails only when a command runs.
        /// </summary>
        public dynamic ConsultationItem
        {
            get => GetValue();
            set => SetValue(value, nameof(ConsultationItem));
        }

        public Dictionary<string, object> ApplyType
        {
            get => GetValue<Dictionary<string, object>>();
            set => SetValue(value);

        }

        public Dictionary<object, object> ApplyLevelDatas
        {
            get => GetValue<Dictionary<object, object>>();
            set => SetValue(value);
        }

        public Dictionary<object, object> ApplySourceDatas
        {
            get => GetValue<Dictionary<object, object>>();
            set => SetValue(value);

        }

        public Dictionary<object, object> SexDatas
        {
            get => GetValue<Dictionary<object, object>>();
            set => SetValue(value);
        }

        public Dictionary<string, object> ApplyLevel
        {
            get => GetValue<Dictionary<string, object>>();
            set => SetValue(value);
        }

        public ICommand CommandAddConsultation
        {
            get => GetValue<ICommand>();
            set => this.SetValue(value);
        }

        public ICommand CommandDetailConsultation
        {
            get => GetValue<ICommand>();
            set => this.SetValue(value);
        }

        public ICommand CommandDelConsultation
        {
            get => GetValue<ICommand>();
            set => this.SetValue(value);
        }

        public ICommand CommandStartConsultation
        {
            get => GetValue<ICommand>();
            set => this.SetValue(value);
        }

        public ICommand CommandSaveConsultation
        {
            get => GetValue<ICommand>();
            set => this.SetValue(value);
        }

        public ICommand CommandDownloadConsultation
        {
            get => GetValue<ICommand>();
            set => this.SetValue(value);
        }

        internal void InitData()
        {
            try
            {
                ApplyLevelDatas = ZyOpenPlatformUtil.ApplyLevel;
                ApplySourceDatas = ZyOpenPlatformUtil.ApplySource;
                SexDatas = ZyOpenPlatformUtil.Sex;
                // The collection is created before the PatientInfo check, so the view always has a
                // collection to bind to, even when no patient is set.
                ConsultationRecords = new ObservableCollection<object>();
                if (PatientInfo == null)
                {
                    return;
                }
                // The commands are created only when a patient exists and RequestUrl is non-empty.
                // Otherwise the command properties stay unassigned and nothing is queried.
                if (!string.IsNullOrEmpty(ZyOpenPlatformUtil.RequestUrl))
                {
                    CommandAddConsultation = new ActionCommand(AddConsultation);
                    CommandDetailConsultation = new ActionCommand(DetailConsultation);
                    CommandDelConsultation = new ActionCommand(DelConsultation);
                    CommandStartConsultation = new ActionCommand(StartConsultation);
                    CommandSaveConsultation = new ActionCommand(SaveConsultation);
                    CommandDownloadConsultation = new ActionCommand(DownloadConsultation);
                    QueryApplyDatas();
                }
            }
            catch (Exception ex)
            {
                this.Messager.Warning(ex.Message);
            }
        }

        /// <summary>
        /// Runs as async void from InitData and from the add fragment's save callback. Every
        /// exception is therefore caught here and shown as a warning, because nothing awaits this
        /// method.
        /// </summary>
        private async void QueryApplyDatas()
        {
            try
            {
                this.Loading?.Show();
                // The old list is cleared before the request, so a failed or empty query leaves an
                // empty list rather than stale rows.
                this.ConsultationRecords.Clear();
                // The patient is read once into a local, so the whole parameter set comes from the
                // same object even if PatientInfo changes during the await.
                var patient = PatientInfo;
                if (patient == null)
                {
                    return;
                }
                var parameter = new Dictionary<string, object>
                {
                    { "cardId", patient.IdNo },
                    {"actBeginTime",DateTimeUtil.DateFormatString(patient.InOrgDate, DateTimeUtil.DateFormatShort) },
                    {"actEndTime",DateTimeUtil.DateFormatString(patient.OutOrgDate, DateTimeUtil.DateFormatShort) },
                     {"hospial",His.Common.His.his.HospitalName },
                     {"name", patient.Name }
                };

                var response = await ZyOpenPlatformUtil.RequestForGet("Consultation/GetConsultationList", parameter).RequestAsync(ZyOpenPlatformUtil.RequestUrl);
                // Expects a response shaped like {"data":{"list":[...]}}. If data or list is
                // missing, the indexer or ToString throws and the catch shows the warning.
                var apply = JsonConvert.DeserializeObject<List<object>>(response.One<Newtonsoft.Json.Linq.JToken>("data")["list"].ToString());
                if (apply?.Count > 0)
                {
                    // A non-empty result replaces the collection instance instead of filling the
                    // cleared one. Views must follow the ConsultationRecords property change, not
                    // only collection changes.
                    this.ConsultationRecords = new ObservableCollection<object>(apply);
                }
            }
            catch (Exception ex)
            {
                this.Messager.Warning(ex.Message);
            }
            finally { this.Loading?.Hide(); }
        }

        private void AddConsultation(object obj)
        {
            AddConsultationFragment fragment = new AddConsultationFragment(this.PatientInfo);
            // After the add fragment saves, the list is reloaded, so the new record appears
            // without a manual refresh.
            fragment.Model.OnSaveedConsulationAction = () =>
            {
                this.QueryApplyDatas();
            };
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment), -1);
        }

        private void DetailConsultation(object obj)
        {
            dynamic detail = this.ConsultationItem;
            if (detail == null)
            {
                this.Messager.Info("请选择转诊记录");
                return;
            }

            // Assigning to a string forces a run-time conversion of the dynamic id. An id of
            // another type throws here, and this method has no catch.
            string id = detail.id;
            ConsultationDetailFragment fragment = new ConsultationDetailFragment(id);
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment), -1);
        }

        private async void DelConsultation(object obj)
        {
            try
            {

                // The selection is captured before the confirm dialog and the await, so the record
                // that is deleted and removed is the one selected when the command started.
                var item = this.ConsultationItem;
                if (item == null)
                {
                    this.Messager.Info("请选择转诊记录");
                    return;
                }
                else if (!WdWinUtils.WinConfirm("确定要删除该转诊申请记录吗?"))
                {
                    return;
                }
                string id = item.id;
                // The id is added to the path as a query string on a POST with a JSON body.
                // Success is assumed when RequestAsync completes without throwing; the response
                // content is not checked.
                var response = await ZyOpenPlatformUtil.RequestForPost(ServiceRequestV2.Post("Consultation/ScriptDelete?id=" + id)
                    .Json())
                    .RequestAsync(ZyOpenPlatformUtil.RequestUrl);
                WdWinUtils.Alert("删除成功");
                // Removes the captured object from ConsultationRecords by equality, then clears
                // the selection so no command acts on the deleted record.
                this.ConsultationRecords.Remove(item);
                this.ConsultationItem = null;
            }
            catch (Exception ex) { WdWinUtils.Alert(ex.Message); }
        }
        private async void StartConsultation(object obj)
        {
            try
            {
                var item = this.ConsultationItem;
                if (item == null)
                {
                    this.Messager.Info("请选择转诊记录");
                    return;
                }
                else if (!WdWinUtils.WinConfirm("确定要开启会诊吗?"))
                {
                    return;
                }
                string id = item.id;
                var response = await ZyOpenPlatformUtil.RequestForGet("Consultation/ScriptStart?id=" + id, new Dictionary<string, object>())
                    .RequestAsync(ZyOpenPlatformUtil.RequestUrl);
                // The data field is expected to be a URL string that opens the consultation
                // session.
                var res = response.One<string>("data");
                try
                {
                    // Internet Explorer is tried first. Any failure to start it falls through to
                    // the Chrome helper, and only a failure of that fallback is shown as an alert.
                    System.Diagnostics.Process.Start("IEXPLORE", res);
                }
                catch
                {
                    try
                    {
                        RenneZa.Common.Util.WdCommUtil.OpenChromeBrowserUrl(res);
                    }
                    catch (Exception ex) { WdWinUtils.Alert(ex.Message); }
                }
            }
            catch (Exception ex) { WdWinUtils.Alert(ex.Message); }
        }
        private void SaveConsultation(object obj)
        {
            var item = this.ConsultationItem;
            if (item == null)
            {
                this.Messager.Info("请选择转诊记录");
                return;
            }

            // The panel's Task runs when the user submits text. A throw inside it, such as the
            // blank-input check, is left to the panel to handle, because no catch in this method
            // covers it.
            Controls.Component.TextInputPanel consultationResultBox = new Controls.Component.TextInputPanel("", "请填写会诊结果...", "") { Task = async (url) =>
               {
                   if (string.IsNullOrWhiteSpace(url))
                   {
                       throw new Exception("会诊结果不能为空");
                   }
                   ServiceRequestV2 param = ServiceRequestV2.Post("Consultation/ScriptSave").Json();
                   // The item captured when the panel opened is used, so changing the list
                   // selection while the panel is open does not change which record is saved.
                   param.Add("id", item.id);
                   param.Add("resultInfo", url, false);
                   var response = await ZyOpenPlatformUtil.RequestForPost(param)
                       .RequestAsync(ZyOpenPlatformUtil.RequestUrl);
                   WdWinUtils.Alert("保存成功");
               }
            };
            consultationResultBox.Width = 500;
            Fragment.FragmentStackPush(new FragmentHolder(consultationResultBox), -1);
        }
        private async void DownloadConsultation(object obj)
        {

            try
            {
                var item = this.ConsultationItem;
                if (item == null)
                {
                    this.Messager.Info("请选择转诊记录");
                    return;
                }
                else if (!WdWinUtils.WinConfirm("确定要下载会诊资料吗?"))
                {
                    return;
                }
                string id = item.id;
                var response = await ZyOpenPlatformUtil.RequestForGet("Consultation/ScriptDownload?id=" + id, new Dictionary<string, object>())
                    .RequestAsync(ZyOpenPlatformUtil.RequestUrl);
                // The data field is expected to be a list of materials, each carrying a resultInfo
                // URL. An empty or missing list does nothing, and no message is shown.
                List<object> list = response.List<object>("data");
                if (list?.Count > 0)
                {
                    // Each material is opened on its own. A failed browser launch for one item
                    // shows an alert, and the loop then goes on to the rest.
                    foreach (dynamic material in list)
                    {
                        string url = material.resultInfo;
                        try
                        {
                            System.Diagnostics.Process.Start("IEXPLORE", url);
                        }
                        catch
                        {
                            try
                            {
                                RenneZa.Common.Util.WdCommUtil.OpenChromeBrowserUrl(url);
                            }
                            catch (Exception ex) { WdWinUtils.Alert(ex.Message); }
                        }
                    }
                }
            }
            catch (Exception ex) { WdWinUtils.Alert(ex.Message); }
        }
    }

}
