/*
 * Drives a modal window for finding medical-insurance patients and undoing their insurance
 * operations. Init fills the option maps and builds the insurance context panel on the UI thread,
 * and that panel's model is later used to create every service. A search runs either a
 * registration query or a settlement query, stores the result and records which one ran in
 * LoadType. The three undo commands check LoadType and the selected YBPatient, ask for
 * confirmation, and get a checked service from InitYBService. After a successful undo they rerun
 * the matching query so the list is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// Most bindable values are kept by name through GetValue and SetValue of the base view model,
    /// so each property name string must match the binding used by the view.
    /// </summary>
    public class YiBaoPatientQueryMgrFgmVM : ModalViewModel
    {
        /// <summary>
        /// The last query result, kept so that filtering by Key can work on it without a new query.
        /// </summary>
        private YBZhuYuanPatientQueryResult _QueryResult;
        /// <summary>
        /// "1" after a successful registration query and "2" after a successful settlement query;
        /// the undo commands use it to refuse work on the wrong kind of list.
        /// </summary>
        private string _LoadType;
        private YiBaoPatientQueryMgrFgm _Fragment;
        /// <summary>
        /// Model of the context panel built in Init; it stays null until Init has run that step,
        /// and LoadData, LoadJieSuanData and InitYBService all call NewContext on it.
        /// </summary>
        private YBContextVM YBPanelVM;

        public YiBaoPatientQueryMgrFgmVM()
        {
            // Begin is the current time of day seven days ago, because adding zero hours, minutes
            // and seconds changes nothing. End is the current time plus 23:59:59. For example, at
            // 10:00 Begin is 10:00 seven days earlier and End is 09:59:59 on the next day.
            DateTime now = DateTime.Now;
            now = now.AddDays(-7);
            now = now.AddHours(0);
            now = now.AddMinutes(0);
            Begin = now.AddSeconds(0);
            now = DateTime.Now;
            now = now.AddHours(23);
            now = now.AddMinutes(59);
            End = now.AddSeconds(59);

            SearchCommand = new ActionCommand(OnSearchCommand,500,null);
            DeleteRuYuanCommand = new ActionCommand(OnDeleteRuYuanCommand,500,null);
            DeleteChuYuanCommand = new ActionCommand(OnDeleteChuYuanCommand,500,null);
            JieSuanUndoCommand = new ActionCommand(OnJieSuanUndoCommand, 500, null);
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue("SearchCommand"); }
            set { this.SetValue(value, "SearchCommand"); }
        }
        public ICommand DeleteRuYuanCommand
        {
            get { return (ICommand)GetValue("DeleteRuYuanCommand"); }
            set { this.SetValue(value, "DeleteRuYuanCommand"); }
        }
        public ICommand DeleteChuYuanCommand
        {
            get { return (ICommand)GetValue("DeleteChuYuanCommand"); }
            set { this.SetValue(value, "DeleteChuYuanCommand"); }
        }
        public ICommand JieSuanUndoCommand
        {
            get { return (ICommand)GetValue("JieSuanUndoCommand"); }
            set { this.SetValue(value, "JieSuanUndoCommand"); }
        }
        public Dictionary<object, object> TypeMap
        {
            get { return (Dictionary<object, object>)GetValue("TypeMap"); }
            set { this.SetValue(value, "TypeMap"); }
        }
        public string Type
        {
            get { return GetString("Type"); }
            set { this.SetValue(value, "Type"); }
        }

        public DateTime? Begin
        {
            get { return (DateTime?)GetValue("Begin"); }
            set { this.SetValue(value, "Begin"); }
        }

        public DateTime? End
        {
            get { return (DateTime?)GetValue("End"); }
            set { this.SetValue(value, "End"); }
        }

        /// <summary>
        /// Bound under the name "Patient" rather than "YBPatient". It holds the row chosen in the
        /// list, which every undo command needs before it can run.
        /// </summary>
        public YBZhuYuanPatientQueryPatient YBPatient
        {
            get { return (YBZhuYuanPatientQueryPatient)GetValue("Patient"); }
            set { this.SetValue(value, "Patient"); }
        }
        public Dictionary<object, object> YBTypeMap
        {
            get { return (Dictionary<object, object>)GetValue("YBTypeMap"); }
            set { this.SetValue(value, "YBTypeMap"); }
        }
        public string YBType
        {
            get { return GetString("YBType"); }
            set { this.SetValue(value, "YBType"); }
        }

        /// <summary>
        /// Plain field-backed property with no change notification, so the view is updated only
        /// through Fragment.ShowPatient.
        /// </summary>
        public YBZhuYuanPatientQueryResult QueryResult { get { return _QueryResult; } set { _QueryResult = value; } }

        public String Key
        {
            get
            {
                return GetString("Key");
            }
            set
            {
                this.SetValue(value, "Key");

                // Each change to Key is passed to the result's filter event, and whatever the
                // filter returns is shown. If there is no result or no filter, ShowPatient is
                // called with null. If Fragment is not set, nothing is shown.
                Fragment?.ShowPatient(QueryResult?.OnQueryResultFilterEvent?.Invoke(value));
            }
        }
        public string LoadType { get => _LoadType; set => _LoadType = value; }
        public YiBaoPatientQueryMgrFgm Fragment { get => _Fragment; set => _Fragment = value; }
        public Dictionary<object, object> JiuZhenTypeMap
        {
            get { return (Dictionary<object, object>)GetValue("JiuZhenTypeMap"); }
            set { this.SetValue(value, "JiuZhenTypeMap"); }
        }
        public string JiuZhenType
        {
            get { return GetString("JiuZhenType"); }
            set {
                this.SetValue(value, "JiuZhenType");
                // The two registration-undo commands are shown only for an empty value (both
                // kinds) or "2". Settlement undo is shown for every value.
                IsShowDeleteChuYuan = string.IsNullOrEmpty(value) || "2".Equals(value);
                IsShowDeleteRuYuan = string.IsNullOrEmpty(value) || "2".Equals(value);
                IsShowJieSuanUndo = true;
            }
        }
        public bool IsShowDeleteRuYuan
        {
            get { return GetBool("IsShowDeleteRuYuan"); }
            set { this.SetValue(value, "IsShowDeleteRuYuan"); }
        }
        public bool IsShowDeleteChuYuan
        {
            get { return GetBool("IsShowDeleteChuYuan"); }
            set { this.SetValue(value, "IsShowDeleteChuYuan"); }
        }
        public bool IsShowJieSuanUndo
        {
            get { return GetBool("IsShowJieSuanUndo"); }
            set { this.SetValue(value, "IsShowJieSuanUndo"); }
        }

        /// <summary>
        /// The method is async void, so callers cannot await it, and any failure reaches the user
        /// only through the catch below. Fragment must be set before this runs, because the panel
        /// is added to Fragment.ybPanel.
        /// </summary>
        public async void Init() {
            try
            {
                TypeMap = new Dictionary<object, object>() { { "消息", "消息" }, { "1", "结 算" } };
                Type = "消息";
                JiuZhenTypeMap = new Dictionary<object, object>() { { "", "住院和门诊" }, { "1", "门诊" }, { "2", "住院" } };
                // Setting JiuZhenType through its setter also sets the three visibility flags, so
                // the delete buttons start hidden for "1".
                JiuZhenType = "1";
                Dictionary<string, string> keyValues = await YbDictSubApi.GetUseMap(Common.His.his.HospitalCode);
                // With no dictionary entries the method returns early. The insurance panel and
                // YBPanelVM are then never created, although the finally block still clears
                // WaitMessage.
                if (keyValues == null || keyValues.Count == 0)
                {
                    WdWinUtils.Alert("未查到医保字典子表数据，维护程序：大表--医保-基础-字典子表！", "提示");

                    return;
                }
                Dictionary<object, object> dictName = new Dictionary<object, object>();
                foreach (KeyValuePair<string, string> pair in keyValues)
                {
                    dictName[pair.Key] = pair.Value;
                }
                YBTypeMap = dictName;

                // The first key becomes the default area. The map is known to be non-empty here,
                // so First cannot fail. A key that is not an integer makes int.Parse throw, and
                // the catch reports it.
                YBType = (from c in dictName select c.Key).First().ToString();
                List<int> ids = new List<int>() { int.Parse(YBType) };
                // The panel is a UI element, so it is built and added on the dispatcher thread.
                // Clearing the container first keeps only one panel present if Init runs again.
                Application.Current.Dispatcher.Invoke(() => {
                    YBContextPanel yBContextPanel = YBService.CreateYbContextPanel(ids);
                    YBPanelVM = yBContextPanel.Model;
                    Fragment.ybPanel.Children.Clear();
                    Fragment.ybPanel.Children.Add(yBContextPanel);
                });

            }
            catch (Exception e)
            {
                ShowErrorMsg("初始化異常：" + e.Message, IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }
        /// <summary>
        /// 住院登记查询 
        /// </summary>
        private void LoadData()
        {
            try
            {
                //医保区域
                int intType;
                // The selected area must be a positive integer. A null value, a non-number or a
                // value of zero or less stops the query before any service is created.
                if (YBType == null || !int.TryParse(YBType, out intType) || intType <= 0)
                {
                    ShowErrorMsg("请选择“医保区域”！", IconType.Error);
                    return;
                }
                YBZhuYuanPatientQueryParams param = new YBZhuYuanPatientQueryParams();
                param.TimeType = this.Type;
                // A null Begin or End makes .Value throw, and the catch shows it as a query error.
                param.Begin = this.Begin.Value;
                param.End = this.End.Value;
                param.MzOrZy = this.JiuZhenType;
                YBService YBService = YBService.New(intType, YBPanelVM.NewContext(), true);
                // A new service with a fresh context is created for each query. The result
                // replaces QueryResult, so later Key filtering uses this list.
                QueryResult = YBService.Interface.ZhuYuanPatientQuery(param);
                Fragment.ShowPatient(QueryResult);
                // LoadType is set only after the query and display have succeeded. If the query
                // throws, the previous LoadType is kept.
                LoadType = "1";
                ShowErrorMsg(string.Format("查询成功！共查询数据数量：{0}", QueryResult.PatientList.Count), IconType.Success);
            }
            catch (Exception e)
            {
                ShowErrorMsg("查询异常：" + e.Message, IconType.Error);
            }
        }
        /// <summary>
        /// 结算查询 住院
        /// </summary>
        private void LoadJieSuanData()
        {
            try
            {
                //医保区域
                int intType;
                if (YBType == null || !int.TryParse(YBType, out intType) || intType <= 0)
                {
                    ShowErrorMsg("请选择“医保区域”！", IconType.Error);
                    return;
                }
                YBZhuYuanPatientQueryParams param = new YBZhuYuanPatientQueryParams();
                param.TimeType = this.Type;
                param.Begin = this.Begin.Value;
                param.End = this.End.Value;
                param.MzOrZy = this.JiuZhenType;
                YBService YBService = YBService.New(intType, YBPanelVM.NewContext(), true);
                // Same flow as LoadData, except that it calls the settlement query and marks the
                // list as settlement data with "2", which enables JieSuanUndo.
                QueryResult = YBService.Interface.PatientJieSuanQuery(param);
                Fragment.ShowPatient(QueryResult);
                LoadType = "2";
                ShowErrorMsg(string.Format("查询成功！共查询数据数量：{0}", QueryResult.PatientList.Count), IconType.Success);
            }
            catch (Exception e)
            {
                ShowErrorMsg("查询异常：" + e.Message, IconType.Error);
            }
        }

        private void OnSearchCommand(object obj)
        {
            // The command parameter picks the query: "2" runs the settlement query, and any other
            // value, including null, runs the registration query.
            if ("2".Equals(obj)) { 
                LoadJieSuanData();
                return; 
            }
            LoadData();
        }

        private void OnDeleteRuYuanCommand(object obj)
        {
            // The checks run in order: the list type, then a selected patient, then the user's
            // confirmation. Only after all three is a service created and the checks in
            // InitYBService run.
            if (!"1".Equals(LoadType)){
                ShowErrorMsg("请先查询住院登记！", IconType.Error);
                return;
            }
            if (YBPatient == null)
            {
                ShowErrorMsg("请选择需撤销登记的病人！", IconType.Error);
                return;
            }
            if (WdWinUtils.AskYesNo("是否确认执行病人（" + YBPatient.PatientName + "）的医保撤销住院登记操作？", "确认") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                YBService YBService = InitYBService();
                if (YBService == null) {
                    return;
                }
                // This is the same object as YBPatient, placed in the context by InitYBService.
                // YBCenterCode has just been refreshed there from the insurance side.
                YBZhuYuanPatientQueryPatient Patient = YBService.Context["Patient"] as YBZhuYuanPatientQueryPatient;
                YBZhuYuanPatient patient = new YBZhuYuanPatient();
                patient.AreaType = Patient.AreaType;
                patient.YiBaoId = Patient.YiBaoId;
                patient.YiBaoPatientId = Patient.YiBaoPatientId;
                patient["ybCenterCode"] = Patient.YBCenterCode;
                YBService.Interface.ZhuYuanDengJiUndo(patient);
                WdWinUtils.Alert("医保撤销住院登记操作执行成功！", "提示");
                // The list is reloaded as a registration query, which also keeps LoadType at "1".
                LoadData();
            }
            catch (Exception e)
            {
                ShowErrorMsg("医保撤销住院登记操作执行异常：" + e.Message, IconType.Error);
            }
        }
        /// <summary>
        /// Same checks and patient copy as OnDeleteRuYuanCommand, but it calls ChuYuanUndo.
        /// </summary>
        private void OnDeleteChuYuanCommand(object obj)
        {
            if (!"1".Equals(LoadType))
            {
                ShowErrorMsg("请先查询住院登记！", IconType.Error);
                return;
            }
            if (YBPatient == null)
            {
                ShowErrorMsg("请选择需撤销登记的病人！", IconType.Error);
                return;
            }
            if (WdWinUtils.AskYesNo("是否确认执行病人（" + YBPatient.PatientName + "）的医保撤销出院登记操作？", "确认") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                YBService YBService = InitYBService();
                if (YBService == null)
                {
                    return;
                }
                YBZhuYuanPatientQueryPatient Patient = YBService.Context["Patient"] as YBZhuYuanPatientQueryPatient;
                YBZhuYuanPatient patient = new YBZhuYuanPatient();
                patient.AreaType = Patient.AreaType;
                patient.YiBaoId = Patient.YiBaoId;
                patient.YiBaoPatientId = Patient.YiBaoPatientId;
                patient["ybCenterCode"] = Patient.YBCenterCode;
                YBService.Interface.ChuYuanUndo(patient);
                WdWinUtils.Alert("医保撤销出院登记操作执行成功！", "提示");
                LoadData();
            }
            catch (Exception e)
            {
                ShowErrorMsg("医保撤销出院登记操作执行异常：" + e.Message, IconType.Error);
            }
        }
        private void OnJieSuanUndoCommand(object obj)
        {
            // Settlement undo requires the list from the settlement query ("2"), not the
            // registration list.
            if (!"2".Equals(LoadType))
            {
                ShowErrorMsg("请先查询住院结算！", IconType.Error);
                return;
            }
            if (YBPatient == null)
            {
                ShowErrorMsg("请选择需撤销结算登记的病人！", IconType.Error);
                return;
            }
            if (WdWinUtils.AskYesNo("是否确认执行病人（" + YBPatient.PatientName + "）住院结算撤销操作？", "确认") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                YBService YBService = InitYBService();
                if (YBService == null)
                {
                    return;
                }
                // No patient is passed here. The only patient data given to this service is what
                // InitYBService put into its context.
                YBService.Interface.JieSuanUndo();
                WdWinUtils.Alert("住院结算撤销操作执行成功！", "提示");
                // The settlement list is reloaded, so LoadType stays "2" and the undone record can
                // be checked.
                LoadJieSuanData();
            }
            catch (Exception e)
            {
                ShowErrorMsg("住院结算撤销操作执行异常：" + e.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Returns a service ready for an undo, or null after showing an error. The caller must
        /// have checked that YBPatient is not null first, because it is read here without a check.
        /// </summary>
        private YBService InitYBService()
        {
            int intType;
            if (YBType == null || !int.TryParse(YBType, out intType) || intType <= 0)
            {
                ShowErrorMsg("請選擇“醫保區域”！", IconType.Error);
                return null;
            }
            YBService YBService = YBService.New(intType, YBPanelVM.NewContext(), true);
            // The patient is read from the new service, meaning the one currently loaded in the
            // insurance panel's context. That patient is then compared with the row chosen in the
            // list.
            YBPatient Patient = YBService.GetPatient();
            if (Patient == null)
            {
                ShowErrorMsg("醫保病人信息獲取不到，請先查詢最新信息！", IconType.Error);
                return null;
            }
            else
            {
                // If the loaded patient's Id differs from the selected row's YiBaoPatientId, the
                // operation is refused. This keeps an undo from running against a different person
                // than the one confirmed.
                if (!Patient.Id.Equals(YBPatient.YiBaoPatientId))
                {
                    ShowErrorMsg("查詢的病人信息與當前病人信息不一致，不進行操作！\r查詢病人編號：" + YBPatient.YiBaoPatientId + "\r當前病人編號：" + Patient.Id + "\r當前病人姓名：" + YBPatient.PatientName + "！", IconType.Error);
                    return null;
                }
                // The selected row is changed in place, so the center code and source data copied
                // here are what the undo commands later read from the context.
                YBPatient.YBCenterCode = Patient.CenterCode;
                YBPatient.SourceData = Patient.SourceData;
            }
            // The context receives the person number and the selected row, and the current HIS
            // user name is passed as input before the service is returned.
            YBService.Context["Person_No"] = YBPatient.YiBaoPatientId;
            YBService.Context["Patient"] = YBPatient;
            YBService.Input(InputProperty.UserName, Common.His.his.UserName);
            return YBService;
        }
    }
}
