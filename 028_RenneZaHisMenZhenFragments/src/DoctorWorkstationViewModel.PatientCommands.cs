using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Interface.MellaTix;
using Ihis = RenneZa.His.Common.His;
using JzSdk;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 打印医嘱
        /// </summary>
        internal void Print(List<MzYzRecViewModel> yzLst, int type)
        {
            // The flow number comes from the selected waiting visit first, then from the selected
            // finished visit. Printing needs one of them.
            var MzSickNo = "";
            if (SelectedJiuZhenItem != null)
            {
                MzSickNo = SelectedJiuZhenItem.FlowNo.ToString();
            }
            else if (SelectedJieSuJiuZhenItem != null)
            {
                MzSickNo = SelectedJieSuJiuZhenItem.FlowNo.ToString();
            }
            if (string.IsNullOrWhiteSpace(MzSickNo))
            {
                Messager.Warning("请先选中患者!");
                return;
            }
            var win = new MzSelectPrintWindow(yzLst, MzSickNo);
            Fragment.FragmentStackPush(new FragmentHolder(win), -1);
            return;
        }

        private void ImportYz(List<MzYzRecViewModel> yzList, List<MzYzCostRecViewModel> yzfyList)
        {
            try
            {
                Fragment.AddYz(yzList, yzfyList);
            }
            catch (Exception ex)
            {
                // Errors from adding orders are shown to the user and not rethrown.
                Messager.Error(ex.Message);
            }

        }

#if false // another version's OnCommandRefresh: nothing calls it; it names RefreshList, DialogConfigs, DoctorWorkstationViewModel.loadData, HideWait, which no part has
        public override async void OnCommandRefresh(object parameter)
        {
            // Tabs 4 and 7 only reload the list and skip the background load.
            if (MainTabIndex == 4 || MainTabIndex == 7)
            {
                Refresh();
                return;
            }
            const double _progress = 0d;
            var config = new DialogConfigs
            {
                Message = "加载中...",
                OnlyWaiting = false,
                Progress = _progress,
            };

            // loadData runs on a pool thread and is awaited without blocking the caller, so
            // HideWait runs afterwards.
            await Task.Run(() =>
            {
                this.loadData();
            });

            HideWait();
        }
#endif

        internal async void OnCommandQueryPatient(object obj)
        {
            var win = new SearchPatientPanel(this);
            win.ActionFragmentClosed = async (res) =>
            {
                dynamic result = res;
                // Only a result flagged __isLoadData acts. jzConft "1" loads the visit, while "2"
                // only switches to tab 1.
                if (result.__isLoadData)
                {
                    string index = result.jzConft;
                    if (index == "1")
                    {
                        SelectedJiuZhenItem = result;
                        Fragment.FragmentStackClear(0);
                        await LoadJiuZhenPatient(result);
                    }
                    else if (index == "2")
                    {
                        Fragment.SelMainTabControlIndex = 1;
                    }

                }
                // On tab 7 the report view is shown again whenever the search closes, whether or
                // not a patient was loaded.
                if (MainTabIndex == 7)
                    ReportVis = Visibility.Visible;
            };
            Fragment.FragmentStackPush(new FragmentHolder(win), -1);

        }

        internal void OnCommandAddPatient(object obj)
        {
            // A new patient is registered against the chosen consulting room, so one must be
            // selected.
            if (string.IsNullOrWhiteSpace(SelZhenShiValue))
            {
                Messager.Warning("请选择诊室");
                return;
            }

            int formType = PatientInfoWindow.ADD;
            var win = new PatientInfoWindow(null, SelKeShiValue, SelZhenShiValue, formType);
            win.ActionFragmentSuccClosed += (res) => AddPatientResult(res, true);


            // On tab 7 the report view is hidden while the form is open and restored when it
            // closes.
            if (MainTabIndex == 7)
            {
                ReportVis = Visibility.Collapsed;
                win.FragmentClosed += delegate
                {
                    ReportVis = Visibility.Visible;
                };
            }
            Fragment.FragmentStackPush(new FragmentHolder(win), -1);

        }

        private async void AddPatientResult(object patient, bool isAdd)
        {
            if (!isAdd)
            {
                Refresh();
                return;
            }
            SelectedJiuZhenItem = patient;
            Fragment.FragmentStackClear(0);

            await LoadJiuZhenPatient(patient);

            // On tab 7 the new patient is also handed to the consultation view, which switches to
            // its index 1.
            if (MainTabIndex == 7)
            {
                Fragment.ConsultationVM.Patient = SelectedJiuZhenItem;
                Fragment.ConsultationVM.changeSelIndex(1);
            }
        }

        private Dictionary<string, object> getJWParams(MzJzRec jzInfo, List<MzDiagRecord> digList)
        {
            Dictionary<string, object> _params = null;
            try
            {
                _params = new Dictionary<string, object>() {
                                        { "service_doctor_id", jzInfo.JzDoctorId },
                                        { "service_doctor_name", HisUtils.FindDoctorNameById(jzInfo.JzDoctorId+"", "") },
                    { "service_patient_id", jzInfo.IdentifyCode },
                                        { "service_patient_name", jzInfo.SickName },
                                        { "service_diagnoses", digList?.FirstOrDefault()?.IcdCountry ?? "" },
                                        { "service_diagnoses_name", digList?.FirstOrDefault()?.IcdNameCountry ?? "" },
                                        { "method", "jwhl.1.0" }
                                    };
            }
            catch (Exception ex)
            {
                // On failure the caller receives null rather than a partial dictionary.
                WdWinUtils.Alert(ex.Message, "错误");
            }
            return _params;
        }

        private async Task LoadJiuZhenPatient(dynamic patient)
        {
            try
            {
                if (patient != null)
                {
                    var jzInfo = (MzJzRec)patient;
                    // The same load call is made in getHouZhenStatus. Ids go as strings, and the
                    // whole response object is read dynamically for orders, diagnosis and vital
                    // signs.
                    var response = await HttpPost(JzSdkServerPath.WSGER_JZ_LOAD_JZ_PATIENT, new { jzId = jzInfo.Id + "", loginUserId = Ihis.his.UserId + "" });
                    string code = response.code + "";
                    string message = response.message + "";
                    var content = response.content;

                    if (code != "0")
                    {
                        Messager.Error(message);
                        return;
                    }
                    // Appending "" turns a missing field into a string before it is deserialized.
                    // Orders and diagnoses use separate converters.
                    var yzRecs = JsonConvert.DeserializeObject<List<MzYzRecViewModel>>(content + "", new ModelConverter<MzYzRecViewModel>());
                    var digList = JsonConvert.DeserializeObject<List<MzDiagRecord>>(response.diagnosis + "", new ModelConverter<MzDiagRecord>());
                    Fragment.ShouJu.Init(yzRecs, jzInfo);

                    Fragment.ShouJu.JiuZhenPatientInfo.DoctorAdvice = Fragment.ShouJu;
                    Fragment.ShouJu.digRecordVM.TheLstData = digList;
                    Fragment.ShouJu.SelectedJiuZhenItem = jzInfo;
                    Fragment.ShouJu.jzInfo = jzInfo;



                    #region 加密
                    // getJWParams reads the first diagnosis, so a visit without diagnoses sends
                    // empty diagnosis fields in the parameter dictionary.
                    var _params = getJWParams(jzInfo, digList);
                    try
                    {
                        // Both ciphertexts and the check value are stored on ShouJu before vital
                        // signs are read. A failure here skips the vital-sign fields but not the
                        // tab switch below.
                        var res = JwBridge.EnScript(_params);
                        string yz_ciphertext = res.Value<string>("yz_ciphertext");
                        string di_ciphertext = res.Value<string>("di_ciphertext");
                        Fragment.ShouJu.yz_ciphertext = yz_ciphertext;
                        Fragment.ShouJu.di_ciphertext = di_ciphertext;
                        Fragment.ShouJu.yz_check_val = JwBridge.CheckScript();
                        decimal temperature;
                        // Temperature and weight are set only when the value parses as a decimal;
                        // otherwise the previous values on JiuZhenPatientVm stay.
                        if (decimal.TryParse(response.temperature + "", out temperature))
                        {
                            Fragment.ShouJu.JiuZhenPatientVm.temperature = temperature;
                        }

                        decimal weight;
                        if (decimal.TryParse(response.weight + "", out weight))
                        {
                            Fragment.ShouJu.JiuZhenPatientVm.weight = weight;
                        }
                        Fragment.ShouJu.JiuZhenPatientVm.SF = response.sf + "";
                        Fragment.ShouJu.JiuZhenPatientVm.ZL = response.zl + "";
                        Fragment.ShouJu.JiuZhenPatientVm.ZS = response.zs + "";
                    }
                    catch (Exception ex)
                    {
                        WdWinUtils.Alert(ex.Message, "错误");
                    }
                    #endregion

                    // The tab moves to index 2 only when the visit already has at least one order.
                    // SelMainTabControlIndex is set to 1 in either case.
                    if (yzRecs.Count > 0)
                    {
                        Fragment.MainTabControlIndex = 2;

                    }

                    Fragment.SelMainTabControlIndex = 1;

                    JzSdkPanel.UpdateRecordYWInfo();
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
                // Any failure in loading falls back to SelMainTabControlIndex 0.
                Fragment.SelMainTabControlIndex = 0;
            }
        }

        internal async void OnCommandJieZhen(object obj)
        {
            if (SelectedJiuZhenItem != null && SelectedJiuZhenItem is MzJzRec)
            {

                try
                {
                    int jzConf = ((MzJzRec)SelectedJiuZhenItem).JzConf;
                    string showMessage;
                    string content;
                    // States 1, 8 and 9 lead to finishing the visit and state 2 to accepting it.
                    // State 4 leaves without a message, and any other state is refused.
                    switch (jzConf)
                    {
                        case 1:
                        case 8:
                        case 9:
                            showMessage = "确定就诊完成吗?";
                            content = "就诊完成";
                            break;
                        case 2:
                            showMessage = "确定接诊吗?";
                            content = "接诊";
                            break;
                        case 4:

                            return;
                        default:
                            showMessage = "该患者当前状态不允许进行此操作!";
                            Messager.Info(showMessage);
                            return;

                    }

                    // AlertConfirm gives true when the doctor declines; that cancels the action.
                    if (WdWinUtils.AlertConfirm(showMessage)) { return; }

                    var jzInfo = (MzJzRec)SelectedJiuZhenItem;
                    var response = await HttpPost(JzSdkServerPath.WSGET_JZ_JIE_SUO_BJZ, new { id = jzInfo.Id });
                    // Only code "0" updates the row, and both actions set JzConf to 3 locally.
                    // Other codes give no message.
                    if ("0".Equals(response.code + ""))
                    {
                        ((MzJzRec)SelectedJiuZhenItem).JzConf = 3;
                        Messager.Info(content + "成功!");
                    }
                }
                catch (Exception ex)
                {
                    Messager.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns false when no visit is selected. It also returns false when the load fails and
        /// its content still carries a temperature or weight other than "0". In every other case it
        /// returns true.
        /// </summary>
        internal async Task<bool> getHouZhenStatus()
        {
            var jzInfo = (MzJzRec)SelectedJiuZhenItem;
            if (jzInfo == null) return false;
            var response = await HttpPost(JzSdkServerPath.WSGER_JZ_LOAD_JZ_PATIENT, new { jzId = jzInfo.Id + "", loginUserId = Ihis.his.UserId + "" });
            string code = response.code + "";
            var content = response.content;
            if (!"0".Equals(code))
            {
                var vitals = JsonConvert.DeserializeAnonymousType(content + "", new { temperature = "0", weight = "0" });
                if (vitals != null)
                {
                    if (vitals.temperature != "0") return false;
                    if (vitals.weight != "0") return false;
                }
            }
            return true;
        }

        internal async void OnCommandJWReport(object obj)
        {
            var doctor = (Ihis)Ihis.his;
            var doctorInfo = new Dictionary<string, string>(){
                    { "inpatientArea", doctor.OrganizationCode },
                    { "doctorUserId", doctor.UserId+"" },
                    { "doctorName", doctor.UserName },
                    { "zhushu", ""},
                    { "bingshi", "" },
                    { "fuzhu", "" },
                    { "jwToken",  RenneZa.His.Common.Util.HisConfiguration.GetConfig("jwToken")},
                    { "yyId", Ihis.his.OrganizationCode },                   
                { "bl_xx", "{}" },
                { "method", "jwbg.1.0" }
            };
            // Pairs are joined as key=value with "&", for example "zhushu=&method=jwbg.1.0". The
            // whole string is Base64-encoded into the page's query.
            string docStr = string.Join("&", doctorInfo.Select(x => $"{x.Key}={x.Value}"));
            string url = "file:///" + Directory.GetCurrentDirectory() + @"/HtmlView/hocIndex.html" + "?"
                + RenneZa.Common.Util.StringUtil.Base64Encode(docStr, System.Text.Encoding.UTF8);
            // The page opens in the program's web view, pushed over the workstation.
            var win = new RenneZa.His.Common.Fragments.WebViewFragment(768, 1024) { Margin = new Thickness(50) };
            win.FragmentLoadedAction = () => win.CallUrlFromSys(url, "静维健康服务处方");
            Fragment.FragmentStackPush(new FragmentHolder(win, false), -1);
        }
        internal async void OnCommandJKReport(object obj)
        {
            var jzInfo = (MzJzRec)SelectedJiuZhenItem;
            if (jzInfo == null) { Messager.Warning("请先选中患者!"); return; }
            var res = await HttpPost(JzSdkServerPath.WSGET_HOC_YZ_TO_OPEN_DOCK,
                new { jzId = jzInfo.Id + "", appKey = "YOUR_APP_KEY" });

            // Code "1" is a message from the server and stops here. Code "0" opens the panel with
            // the whole response, and any other code shows its message.
            if ("0".Equals(res.code + "") || "1".Equals(res.code + ""))
            {
                if ("1".Equals(res.code + ""))
                {
                    Messager.Info(res.message + "");
                    return;
                }

                var arg = new JzSdkOpen() { JZInfo = res };
                var win = new JzSdkOpenPanel(arg);
                Fragment.FragmentStackPush(new FragmentHolder(win), -1);
            }
            else
            {
                Messager.Info(res.message + "");
            }
        }

        internal void VisitHocDrAdviceManage(MzJzRec MzJzRec, List<MzDiagRecord> ZyDialog)
        {
            var serverUrl = "/hoc/doctor/advice/manage";
            try
            {
                var doctor = (Ihis)Ihis.his;
                var doctorInfo = new Dictionary<string, object>(){
                    { "inpatientArea", doctor.OrganizationCode },
                    { "doctorUserId", doctor.UserId },
                    { "doctorName", doctor.UserName },
                                        { "patientInpatientId", MzJzRec.FlowNo},
                    { "patientName", MzJzRec.SickName },
                    { "patientGender", MzJzRec.Sex },
                    { "outpatientId", MzJzRec.RegisterId },
                    { "diagnosisInfo", "诊断：" +String.Join(",",ZyDialog.Select(dialogItem => dialogItem.IcdNameCountry)) },
                    { "advicelist", "" },
                    { "redirectPath", "/" }
                };
                // Joined as key=value pairs with "&". diagnosisInfo lists every diagnosis name
                // with commas, for example "诊断：A,B".
                string docStr = String.Join("&", doctorInfo.Select(x => $"{x.Key}={x.Value}"));
                OpenLink(serverUrl, docStr);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "错误");
            }
        }
        internal void VisitHocDrIndex()
        {
            string serverUrl = "/hoc/doctor/index";
            string _params = "method=jwkj.1.0";
            OpenLink(serverUrl, _params);
        }

        internal void OpenLink(string modelName, string _params)
        {
            try
            {
                // The address is webUrl + "hoc" + modelName + "?" + params. VisitHocDrIndex yields
                // webUrl + "hoc/hoc/doctor/index?method=jwkj.1.0". Process.Start hands the address
                // to the shell, which opens the default browser.
                Process.Start(MellaTixPlug.webUrl + "hoc" + modelName + "?" + _params);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "错误");
            }
        }

        internal void OnCommandSavePaitent(object obj)
        {
        }
    }
}
