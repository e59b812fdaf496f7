using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        #region 命令

        /// <summary>
        /// 会诊 
        /// </summary>
        public ICommand CommandValuation
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 特殊医嘱发送窗口命令
        /// </summary>
        public ICommand CommandYzPiShi
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医嘱批量执行
        /// </summary>
        public ICommand CommandYzBatchExecute
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 醫囑批量體溫
        /// </summary>
        public ICommand CommandBatchBodyHeat
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 护理项目
        /// </summary>
        public ICommand CommandNursing
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 批量补费
        /// </summary>
        public ICommand CommandBatchAddFare
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 批量结算
        /// </summary>
        public ICommand CommandBatchDayFare
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 查看病案
        /// </summary>
        public ICommand CommandOpenPatientCaseDoc
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 患者手术
        /// </summary>
        public ICommand CommandPatientSurgery
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// 申请药剂
        /// </summary>
        public ICommand CommandApplyYj
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 患者收费
        /// </summary>
        public ICommand CommandPatientFare
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 转入上级医院
        /// </summary>
        public ICommand CommandToSuperHospital
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 科室会诊
        /// </summary>
        public ICommand CommandDeptConsult
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 远程会诊列表
        /// </summary>
        public ICommand CommandRemoteConsultationList
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 健康档案
        /// </summary>
        public ICommand CommandPersonInformation
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 退药
        /// </summary>
        public ICommand CommandBackDrug
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 合同签署
        /// </summary>
        public ICommand CommandSignContract
        {
            get
            {
                return new ActionCommand((o) =>
                {
                    // The URL carries DateTime.Now.Ticks, and the tab key contains the whole URL,
                    // so the key differs on every click.
                    var formUrl = (VelvavikService.Instance
                        .GetResourceUrl(a => a.ContractSignForm) + "?ppid=" + PatientInfo.PatientId + "&datatoken=" + DateTime.Now.Ticks + "&username=" + RenneZa.His.Common.His.his.UserName);
                    var viewmodel = new PatientWorkDocCaseViewModel() { RequestUrl = formUrl, Name = "合同签署" };
                    Fragment.ParentFragment.FragmentPushTab(new PatientWorkDocCaseFragment(viewmodel), viewmodel.Name, "HetongQianshu" + formUrl);
                });
            }
        }

        /// <summary>
        /// 合作诊疗
        /// </summary>
        public ICommand CommandWitMed
        {
            get
            {
                return new ActionCommand((o) =>
                {
                    var formUrl = (VelvavikService.Instance
                        .GetResourceUrl(a => a.CooperationDiagnosis) + "?++ppid=" + PatientInfo.PatientId + "&datatoken=" + DateTime.Now.Ticks + "&username=" + RenneZa.His.Common.His.his.UserName);
                    var viewmodel = new PatientWorkDocCaseViewModel() { RequestUrl = formUrl, Name = "合作诊疗" };
                    Fragment.ParentFragment.FragmentPushTab(new PatientWorkDocCaseFragment(viewmodel), viewmodel.Name, "HeZuoZhenLiao" + formUrl);
                });
            }
        }

        /// <summary>
        /// 远程会诊
        /// </summary>
        public ICommand CommandRemoteConsultation
        {
            get
            {
                return new ActionCommand((o) =>
                {
                    var formUrl = (VelvavikService.Instance
                        .GetResourceUrl(a => a.RemoteConsultationForm) + "?ppid=" + PatientInfo.PatientId + "&datatoken=" + DateTime.Now.Ticks + "&username=" + RenneZa.His.Common.His.his.UserName);
                    var viewmodel = new PatientWorkDocCaseViewModel() { RequestUrl = formUrl, Name = "远程会诊" };
                    Fragment.ParentFragment.FragmentPushTab(new PatientWorkDocCaseFragment(viewmodel), viewmodel.Name, "YuanChengHuiZhen" + formUrl);
                });
            }
        }

        public ICommand EditHuLiCommand
        {
            get
            {
                return new ActionCommand((o) =>
                {
                    var HuLi = new HuLiJiHuaListFragment(this.PatientInfo);
                    // The tab key includes the patient ID, so keys are distinct per patient.
                    this.Fragment.ParentFragment.FragmentPushTab(HuLi, "护理记划", "HuLiJiHua" + PatientInfo.PatientId);
                });
            }
        }

        public ICommand CommandPrintYzBatch
        {
            get
            {
                return new ActionCommand((o) =>
                {
                    // The command parameter must be a TableView whenever there are rows; otherwise
                    // the column loop fails on null.
                    var tableView = o as System.Windows.Controls.DataGrid;
                    var dataTable = new BchYizhuTableTransfer()
                    {
                        TableName = "PrintYzBatch",
                        Data = YiZhuDatas
                    }.ViewDataTable();
                    // dataTable only decides whether the window opens. The rows shown come from
                    // PatientRoomSelectItems for the patient's department.
                    if (dataTable.Rows.Count > 0)
                    {
                        this.CommandInvoker.Invoke(CommandProcNames.PrintPageLandscapeSettingKey);
                        var PBarcodePrint = new BarcodePrintWindow();
                        // Columns are copied only once, while the print window's grid has none.
                        // Template columns are skipped.
                        if (PBarcodePrint.tableView2.Columns.Count == 0)
                        {
                            foreach (System.Windows.Controls.DataGridColumn column in tableView.Columns)
                            {
                                if (column is System.Windows.Controls.DataGridTemplateColumn)
                                {
                                    continue;
                                }
                                // Each column is deep-cloned because one DataGridColumn instance
                                // cannot belong to two grids.
                                var newColumn = DeepCopy.DeepCloneClass<System.Windows.Controls.DataGridColumn>(column);
                                // The exact type test leaves subclasses of DataGridTextColumn
                                // editable as they were.
                                if (newColumn.GetType() == typeof(System.Windows.Controls.DataGridTextColumn))
                                {
                                    ((System.Windows.Controls.DataGridTextColumn)newColumn).IsReadOnly = true;
                                }
                                PBarcodePrint.tableView2.Columns.Add(newColumn);
                            }
                        }
                        PatientRoomSelectItems p = new PatientRoomSelectItems(PatientInfo.EnterDeptId);
                        PBarcodePrint.tableView2.AppendData(p.ViewDataTable());
                        PBarcodePrint.ShowDialog();
                        // The same command runs again after the modal window closes, so the two
                        // calls bracket the print dialog.
                        this.CommandInvoker.Invoke(CommandProcNames.PrintPageLandscapeSettingKey);
                    }
                });
            }
        }
        #endregion

        private void AddPatientYz(object obj)
        {
            if (!IsOutHospital())
                return;

            // A parameter of "1" sets the flag; null becomes an empty string through
            // Convert.ToString and gives false.
            var editFragment = new YiZhuEditFragment(PatientInfo, Convert.ToString(obj).Equals("1"), YiZhuDatas, StationType)
            {
                ActionFragmentClosed = (result) =>
                {
                    // The list is reloaded only when the editor closes with a true result.
                    if (result)
                    {
                        YiZhuDatas = PatientInfo.viewYiZhuRecs;
                    }
                }
            };


            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(editFragment, true));
        }

        private void MenZhenToZhuYuanYj(object obj)
        {
            // Besides the IsOutHospital check, this also needs IsMzToZy to be set.
            if (!IsOutHospital() || !IsMzToZy)
                return;
            var editFragment = new MzToZyYjFragment(PatientInfo, IsMzToZyOpenYz, IsMzToZyOpenFreeYz)
            {
                ActionFragmentClosed = (result) =>
                {
                    if (result)
                    {
                        YiZhuDatas = PatientInfo.viewYiZhuRecs;
                    }
                }
            };

            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(editFragment, false));
        }

        #region paramter
#if false // repeat: YiZhuOperate of another version (OrderState/ChargeState, FragmentReplace, DoctorsAdideFragment); the current version's copy is StationAbolishBtnHandle (StationMenuViewModel.StationAbolishBtnHandle.cs), which the callers now call
        /// <summary>
        /// 医嘱操作
        /// </summary>
        /// <param name="optType"></param>
        /// <returns></returns>
        private async Task YiZhuOperate(YiZhuOptType optType, bool haveChecked = false, string nurseId = "", string nurseName = "")
        {
            // Captured before anything runs, so the check after the refresh can tell whether the
            // operation or refresh moved this date.
            DateTime lastCheckMsgPatientDate = this.PatientInfo.LastCheckMsgPatientDate;
            this.YiZhuDatas = PatientInfo.viewYiZhuRecs;
            List<PatientYiZhuRec> list = ZhuYuanUtils.SelectedYzParentDatas(this.YiZhuDatas);
            if (list == null || list.Count <= 0)
            {
                WdWinUtils.Alert("请选择要操作的数据。", "提示");
            }
            else if (list.Where(w => w.ChargeStatus == ChargeState.Part && !WdWinUtils.EnableExecute(w.ChargeStatusName, ChargeState.Part)).Any())
            {
                WdWinUtils.Alert(string.Format("您选择的医嘱中{0}状态的医嘱不允许{1}，不能进行此操作。", ChargeState.Part.ToDesc(), optType.ToDesc()), "提示");
            }
            else if (list.Where(w => w.OrderStatus == OrderState.Stop).Any() && (optType == YiZhuOptType.StopImmediate || optType == YiZhuOptType.StopInvalid || optType == YiZhuOptType.StopReadjust || optType == YiZhuOptType.StopComplete))
            {
                WdWinUtils.Alert("您选择的医嘱中" + OrderState.Stop.ToDesc() + "状态的医嘱不允许" + optType.ToDesc() + "，不能进行此操作。", "提示");
            }
            else if (list.Where(w => w.OrderStatus == OrderState.StopComplete && (optType == YiZhuOptType.Stop || optType == YiZhuOptType.StopImmediate || optType == YiZhuOptType.StopInvalid || optType == YiZhuOptType.StopReadjust || optType == YiZhuOptType.StopComplete)).Any())
            {
                WdWinUtils.Alert("您选择的医嘱中" + OrderState.StopComplete.ToDesc() + "状态的医嘱不允许" + optType.ToDesc() + "，不能进行此操作。", "提示");
            }
            else if (list.Where(w => w.OrderStatus == OrderState.StopInvalid).Any() && (optType == YiZhuOptType.StopImmediate || optType == YiZhuOptType.StopInvalid || optType == YiZhuOptType.StopReadjust || optType == YiZhuOptType.StopComplete))
            {
                WdWinUtils.Alert("您选择的医嘱中" + OrderState.StopInvalid.ToDesc() + "状态的医嘱不允许" + optType.ToDesc() + "，不能进行此操作。", "提示");
            }
            else if (list.Where(w => w.OrderStatus == OrderState.StopReadjusted).Any() && (optType == YiZhuOptType.StopImmediate || optType == YiZhuOptType.StopInvalid || optType == YiZhuOptType.StopReadjust || optType == YiZhuOptType.StopComplete))
            {
                WdWinUtils.Alert("您选择的医嘱中" + OrderState.StopReadjusted.ToDesc() + "状态的医嘱不允许" + optType.ToDesc() + "，不能进行此操作。", "提示");
            }
            else
            {
                await YzOperateRequest(list, optType, nurseId, nurseName);
            }
            // Runs on every path, including the alert branches, so the list is reloaded even when
            // nothing was sent.
            RefreshCommand.Execute(null);
            // The timestamp is compared at whole-second precision, so 10:00:00.200 and
            // 10:00:00.900 count as unchanged. Only a change in the second or above replaces the
            // whole order fragment with a new one for this patient.
            if (this.PatientInfo.LastCheckMsgPatientDate.ToString("yyyy-MM-dd HH:mm:ss") != lastCheckMsgPatientDate.ToString("yyyy-MM-dd HH:mm:ss"))
            {
                this.Fragment.ParentFragment.FragmentReplace(new DoctorsAdideFragment(new DoctorsAdideFragmentViewModel(this.PatientInfo)));
            }
        }
#endif

#if false // repeat: YzOperateRequest of another version (foreign service client); the copy built is StationMenuViewModel.StationAbolishBtnHandle.cs
        /// <summary>
        /// 医嘱操作请求
        /// </summary>
        /// <param name="yzDatas"></param>
        /// <param name="optType"></param>
        /// <param name="stopDate"></param>
        /// <returns></returns>
        private async Task YzOperateRequest(List<PatientYiZhuRec> yzDatas, YiZhuOptType optType, string nurseId, string nurseName, long stopDate = 0)
        {
            this.BusinessRunning = true;
            try
            {
                IVelvavikHelpService service = VelvavikService.Instance;
                string message = "";
                // Stop verifies with type "1" and code "005"; every other operation uses "0" and
                // "003". A non-empty message means the check failed, and nothing is sent.
                message = ViewModelUtilities.SecurityVerify(messageType: ((optType != YiZhuOptType.Stop) ? "0" : "1"), messageCode: ((optType != YiZhuOptType.Stop) ? "003" : "005"), userCode: EnvContext.LoginPerson.Num, userPassword: EnvContext.LoginPerson.Password, userId: EnvContext.LoginPerson.ID);
                if (!string.IsNullOrEmpty(message))
                {
                    WdWinUtils.Alert(message);
                    return;
                }
                OtherInfo otherInfo = OtherInfo.GetInstance();
                otherInfo.AddInfo(ReqKeys.YzdjOperType, ((int)optType).ToString());
                otherInfo.AddInfo(ReqKeys.YzdjChageOrderTXT, ZhuYuanUtils.GetFilterCondition(yzDatas));
                // Assumes yzDatas has at least one record. The bill code, name and parent name all
                // come from the first record.
                otherInfo.AddInfo(ReqKeys.VBillcode, yzDatas[0].BillCode);
                // A stopDate of 0 means no stop date and is sent as DateTime.MinValue. Any other
                // value goes through WPFUtils.GetDateTime.
                otherInfo.AddInfo(ReqKeys.Stopdate, (stopDate == 0) ? DateTime.MinValue : WPFUtils.GetDateTime(stopDate));
                otherInfo.AddInfo(ReqKeys.CurrnetOper, EnvContext.LoginPerson.ID);
                otherInfo.AddInfo(ReqKeys.Vbrid, PatientInfo.BingNo);
                otherInfo.AddInfo(ReqKeys.VhosID, PatientInfo.ID);
                otherInfo.AddInfo(ReqKeys.PostNameValidate, "False");
                otherInfo.AddInfo(ReqKeys.bHasCheck, ReqValues.DefaultFalse);
                otherInfo.AddInfo(ReqKeys.VoperType, optType.GetDescription());
                otherInfo.AddInfo(ReqKeys.AttributeCode, "");
                otherInfo.AddInfo(ReqKeys.VHuliID, nurseId);
                otherInfo.AddInfo(ReqKeys.VHulixm, nurseName);
                // Only Stop goes out as a submit message; every other operation type is sent for
                // audit.
                string messageType = (optType == YiZhuOptType.Stop) ? ReqValues.MessageTypeSubmit : ReqValues.MessageTypeAudit;
                string messageCode = (optType == YiZhuOptType.Stop) ? ReqValues.ZhuyuanYzLsStop : ReqValues.ZhuyuanYzLsCheck;
                // Summary text joins the first record's names, e.g. bill "A" and parent "B" give
                // "A...B".
                string data = string.Format("{0}...{1}", yzDatas[0].BillName, yzDatas[0].ParentOrderName);
                var result = await service.SaveDataAsync(0, messageType, messageCode, data);

                // On failure the service message is shown and YiZhuDatas is not reloaded.
                if (!result.IsSuccess)
                {
                    WdWinUtils.Alert(result.Message, "温馨提示");
                    return;
                }
                this.YiZhuDatas = PatientInfo.viewYiZhuRecs;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
                throw ex;
            }
            finally
            {
                // Cleared on every exit, including the early returns after a failed verification
                // or an unsuccessful save.
                this.BusinessRunning = false;
            }

        }
#endif
        #endregion
        #region Method
#if false // repeat: ReadjustPatientYz of another version (OrderStateViewModel, ControlSource, WPFInit); the current version's readjust is CheckYzStatusHandler (StationMenuViewModel.StationAbolishBtnHandle.cs), which CommandReadjustYz now runs
        /// <summary>
        /// 医嘱重整
        /// </summary>
        /// <param name="obj"></param>
        private async void ReadjustPatientYz(object obj)
        {
            if (!IsOutHospital(true))
            {
                return;
            }
            ControlSource.IsBusy = true;
            var viewmodel = WdWinUtils.GetViewModel<OrderStateViewModel>(src: this.OrderStateViewModelSource);
            viewmodel.YiZhuOptType = YiZhuOptType.StopReadjust;
            var dResult = WdWinUtils.ShowDialog(viewmodel, "");
            // The stop request is sent only when the dialog marks IsYZStop. Cancel then resets the
            // view with WPFInit and skips the refresh.
            if (viewmodel.IsYZStop)
            {
                if (dResult.HasValue && dResult.Value == DialogResultType.Cancel)
                {
                    WPFInit();
                    return;
                }

                // The stop date comes from the selected item's Id, and no nurse is attached to a
                // readjustment.
                await YzOperateRequest(viewmodel.YiZhuDatas, YiZhuOptType.StopReadjust, string.Empty, string.Empty, viewmodel.StopedDateItem.Id);
            }

            this.RefreshCommand.Execute(null);
        }
#endif

        /// <summary>
        /// 复制医嘱
        /// </summary>
        /// <param name="obj"></param>
        private void CopyPatientYz(object obj)
        {
            var ls = ZhuYuanUtils.SelectedYzParentDatas(this.YiZhuDatas);
            if (ls == null || ls.Count <= 0)
            {
                WdWinUtils.Alert(NoSelectRowDataMsg, "询问提醒");
            }
            else
            {
                // Selection is still checked first, so an empty selection gets the no-row message
                // instead.
                WdWinUtils.Alert("复制医嘱功能暂无实现方法，如有需求请联系开发人员。", "询问提醒");
            }
        }

        /// <summary>
        /// 医嘱创建为套嘱
        /// </summary>
        /// <param name="obj"></param>
        private void CreateYzModel(object obj)
        {
            // All selected rows are taken, child rows included, unlike the operations that use
            // only parent rows.
            var viewmodel = ZhuYuanUtils.SelectedYzDatas(this.YiZhuDatas);
            if (viewmodel.Count == 0)
            {
                WdWinUtils.Alert(NoSelectRowDataMsg, "询问提醒");
                return;
            }
            // The collection is new, but the records in it are the same objects as in YiZhuDatas.
            var yzTemplateFragment = new YiZhuTemplateFragment(null, new ObservableCollection<PatientYiZhuRec>(viewmodel));

            Fragment.ParentFragment.FragmentPushTab(yzTemplateFragment, "创建医嘱模板", yzTemplateFragment.GetType().FullName);
        }

#if false // repeat: DoctorOptYiZhu of another version (ControlValiaditionFragment, UserPowerManager, PWRWin); the current version's doctor order menu is MenuClickEventHandler (StationMenuViewModel.MenuClickEventHandler.cs), which CommandDoctorOptYz now runs
        /// <summary>
        /// 医生操作医嘱
        /// </summary>
        /// <param name="obj"></param>
        private async void DoctorOptYiZhu(object obj)
        {
            #region 检验医嘱
            YiZhuDatas = PatientInfo.viewYiZhuRecs;
            List<PatientYiZhuRec> list = ZhuYuanUtils.SelectedYzParentDatas(YiZhuDatas);
            if (list == null || list.Count == 0)
            {
                WdWinUtils.Alert("请选择要操作的数据。", "提示");
                return;
            }
            if ((from w in list
                 where w.ChargeStatus == ChargeState.Part && !WdWinUtils.EnableExecute(w.ChargeStatusName, ChargeState.Part)
                 select w).Any())
            {
                WdWinUtils.Alert(string.Format("您选择的医嘱中{0}状态的医嘱不允许{1}，不能进行此操作。", ChargeState.Part.ToDesc(), YiZhuOptType.DoctorOptComplete.ToDesc()), "提示");
                return;
            }
            #endregion
            // Any selected order with this bill code needs confirmation; answering No cancels
            // before the validation window opens.
            if (list.Where(s => s.BillCode == "101373").Any())
            {
                if (DialogResultType.No.Equals(WdWinUtils.Ask("请确认是否接受会诊，如果接受本次操作将转为住院医生进行接诊！")))
                {
                    WdWinUtils.Alert("操作已取消");
                    return;
                }
            }
            var ft = new ControlValiaditionFragment();
            ft.ViewModel.TitleName = "医嘱执行";
            ft.ViewModel.Items = YiZhuDatas;
            ft.ViewModel.PATIENT_INFO = this.PatientInfo;
            // Permission is checked by the current user's register type and the submenu id; the
            // post check uses a fixed post code.
            ft.ViewModel.PowerValidation(s => UserPowerManager.Instance.PowerValidation(EnvironmentManager.Instance.CurrentUser.RegisterType, s.SubmenuModel.Id));
            ft.ViewModel.PostValidation(s => UserPowerManager.Instance.PostValidation("2200", s.SubmenuModel.Id));
            ft.ViewModel.OperationRoleValidation((s) =>
            {
                // Each item passes role validation only when IsOutHospital returns true.
                if (!s.IsOutHospital())
                    return false;
                return true;
            });
            ft.ViewModel.Accomplish = async (s) =>
            {

                var item = this.YiZhuDatas.FirstOrDefault(o => o.ParId == 0);
                // The quantity check applies only when the first top-level record (ParId 0) has
                // this order code.
                if (item != null && item.OrderCode == "102022")
                {
                    // The check needs at least one selected partly charged order with Durations 2.
                    // Then either more than 6 New orders in the whole list or more than 6 such
                    // selected orders trigger it. For example, 7 New orders plus 1 qualifying
                    // selection asks for confirmation.
                    bool check1 = this.YiZhuDatas.Where(x => x.OrderStatus == OrderState.New).Count() > 6;
                    bool check2 = list.Where(x => x.ChargeStatus == ChargeState.Part && x.Durations == 2).Count() > 6;
                    bool check3 = list.Where(x => x.ChargeStatus == ChargeState.Part && x.Durations == 2).Count() > 0;

                    if (check3 && (check1 || check2))
                    {
                        if (DialogResultType.No == WdWinUtils.Ask("当前病区存在超量开单(超过5例)的行为，这将给医监医管带来压力，确认开立？", "提示"))
                        {
                            return false;
                        }
                        // Without this post permission on the ward, the PWRWin dialog must return
                        // VALIDATION_SUCCESS to continue.
                        if (!UserPowerManager.Instance.PostValidation("2360", this.PatientInfo.BingQuSz007))
                        {
                            var dr = PWRWin.Show();
                            if (dr != IBaseViewModel.VALIDATION_SUCCESS)
                            {
                                return false;
                            }
                        }
                    }
                }

                this.YiZhuDatas = PatientInfo.viewYiZhuRecs;
                await YiZhuOperate(YiZhuOptType.DoctorOptComplete);
                // Reports failure to the validation window whenever Deleted is true.
                return this.Deleted == true ? false : true;
            };
            ft.BeforeClosed = (s) =>
            {
                // Closing is never held up; the busy indicator is cleared only after s.DelayTime
                // has passed.
                Task.Delay(s.DelayTime).ContinueWith(ss => { s.IndicatorCore.IsBusy = false; });
                return true;
            };
            ft.CreateWindow(1365, 725, ControlReSizeMode.Right, ControlWindowBehaviour.Auto, false, "医嘱执行");
        }
#endif
        #endregion

    }
}
