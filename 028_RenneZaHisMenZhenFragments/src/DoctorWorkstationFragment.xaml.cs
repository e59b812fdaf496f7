/*
 * Hosts a screen built from a left, middle and right grid area and several child controls
 * (YzControl, MzBingLi, MzLis, MzPacs, MzEcg, HealthGuid), all tied to the fragment's Model. On
 * load it waits for the HIS local cache, gives each child a reference to this fragment, routes
 * YzControl and MzBingLi events to Model handlers, then initializes YzControl and Model. When
 * Model.IsUseCalling is set it calls Model.QueryHzDatas once and may start a DispatcherTimer that
 * repeats the call, which OnClosed stops. Most public methods pass their arguments straight
 * through to one child control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Calling.Core.Model;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using static System.Collections.Specialized.BitVector32;
using RenneZa.Common.Controls;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊医生站
    /// </summary>
    public partial class DoctorWorkstationFragment : FragmentList
    {
        /// <summary>
        /// Stays null unless calling is enabled and the refresh interval is at least 30 seconds, so
        /// OnClosed checks it before stopping.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer houZhenTimer;
        public static int MODULE_ID = 102000;

        public DoctorWorkstationFragment() : base()
        {
            // Must run before the Model assignments, because tbYiji and the other named controls
            // are created by InitializeComponent.
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.alyiji = tbYiji;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // initData is async void and is not awaited, so Model.MzDocView and the column widths
            // are set before the cache wait and event wiring have finished.
            initData();
            Model.MzDocView = DocView;
            SetActualWidth(true);
        }

        /// <summary>
        /// Splits the grid with star widths in proportion to pixel widths: on init with widths 400,
        /// 5 and 800 (total 1205), column 0 gets 300* and column 2 gets 900*, a 1:3 ratio around
        /// the fixed 5-pixel splitter.
        /// </summary>
        private void SetActualWidth(bool isInit = false)
        {
            var leftWidth = left.ActualWidth; var middleWidth = middle.ActualWidth;
            var rightWidth = right.ActualWidth;
            var totalLength = leftWidth + middleWidth + rightWidth;
            int center = 300;
            // On a splitter double-click this toggles the left pane: widths 300, 5, 900 give
            // center 0 and column 2 1200*, collapsing it; once the left width is under 10, the
            // next double-click restores center to 300.
            if (!isInit)
            {
                center = leftWidth < 10 ? 300 : 0;
            }
            GridContent.ColumnDefinitions[0].Width = new GridLength(center, GridUnitType.Star);
            GridContent.ColumnDefinitions[1].Width = new GridLength(5, GridUnitType.Pixel);
            GridContent.ColumnDefinitions[2].Width = new GridLength(totalLength - 5 - center, GridUnitType.Star);
        }
        public void PostParams(object type)
        {
            var param = type as System.Collections.Specialized.NameValueCollection;
            if (param == null)
            {
                param = new System.Collections.Specialized.NameValueCollection();
            }
            // Points Model.YiZhuVM at YzControl's own model.
            Model.YiZhuVM = YzControl.Model;
        }

        private async void initData()
        {
            // Everything below depends on cached data, so child wiring waits until the cache
            // reports it is loaded, with Loading shown meanwhile.
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
            MzBingLi.ParentFragment = this;
            MzLis.ParentFragment = this;
            MzPacs.ParentFragment = this;
            MzEcg.ParentFragment = this;
            HealthGuid.ParentFragment = this;
            try
            {
                YzControl.ParentFragment = this;
                YzControl.AddYzCheck += Model.AddYzCheck;
                YzControl.SaveYz += Model.SaveYz;
                YzControl.SubmitYz += Model.SubmitYz;
                YzControl.UndoYz += Model.UndoYz;
                YzControl.Print += Model.Print;
                YzControl.TemplateSaveAs += Model.TemplateSaveAs;
                YzControl.ImportTemplate += OpenYzTemplateWindow;
                MzBingLi.SaveBingLi += Model.RefreshJiezhenPatient;

            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "错误");
            }
            YzControl.Init();
            Model.InitData();
            if (Model.IsUseCalling)
            {
                await Model.QueryHzDatas();
                // Intervals under 30 seconds get no timer, so the data is queried only once in
                // that case.
                if (Model.RefreshTickSeconds >= 30)
                {
                    houZhenTimer = new System.Windows.Threading.DispatcherTimer();
                    houZhenTimer.Tick += QueryHzDatas;
                    houZhenTimer.Interval = TimeSpan.FromSeconds(Model.RefreshTickSeconds);
                    houZhenTimer.Start();
                }
            }
        }

        private async void QueryHzDatas(object sender, EventArgs e)
        {
            var now = DateTime.Now;
            // Runs only for hours 6 through 17 local time: a tick at 05:59 or 18:00 is skipped,
            // one at 06:00 or 17:59 queries.
            if (now.Hour > 5 && now.Hour < 18)
            {
                await Model.QueryHzDatas();
            }
        }

        public async Task LoadYz(string id)
        {
            await YzControl.LoadYz(id);
        }

        public List<MzYzRecViewModel> GetAllYiZhuData()
        {
            return YzControl.GetAllYiZhuData();
        }

        public void SetPreviewMode(bool isPreview = false)
        {
            YzControl.SetPreviewMode(isPreview);
            YzControl.ClearYz();
            MzBingLi.SetPreviewMode(isPreview);
            HealthGuid.SetPreviewMode(isPreview);

        }
        public void SetEnableMode(bool isPreview = false)
        {
            MzBingLi.SetIsEnableCRB(Model.IsEnableCRB);

        }

        public void SetPatientInfo(dynamic patientInfo)
        {
            YzControl.SetSelPatientInfo(patientInfo);
        }

        public void AddYz(List<MzYzRecViewModel> yzList, List<MzYzCostRecViewModel> yzfyList)
        {
            YzControl.AddYz(yzList, yzfyList);
        }

        public async Task LoadBingLiRec(dynamic patientInfo)
        {
            await MzBingLi.LoadBingLiRec(patientInfo);
        }
        /// <summary>
        /// Returns MzBingLi.IsNullOrEmptyBingLi() unchanged, the same check OnClosing uses.
        /// </summary>
        public bool CheckBingLiWrighted()
        {
            return MzBingLi.IsNullOrEmptyBingLi();
        }
        public async Task LoadLis(dynamic patientInfo)
        {
            // Returns before patientInfo.Id is read, since that member access on a null dynamic
            // would throw; LoadPacs and LoadEcg guard the same way.
            if (patientInfo == null)
            {
                return;
            }
            await MzLis.LoadLis(patientInfo.Id.ToString(), patientInfo);
        }

        public async Task LoadPacs(dynamic patientInfo)
        {
            if (patientInfo == null)
            {
                return;
            }
            await MzPacs.LoadPacs(patientInfo.Id.ToString());
        }

        public async Task LoadEcg(dynamic patientInfo)
        {
            if (patientInfo == null)
            {
                return;
            }
            await MzEcg.LoadEcg(patientInfo.Id.ToString());
        }

        public void LoadSurgeryApply(dynamic patientInfo)
        {
            if (patientInfo != null)
            {
            }
        }

        public void LoadHealthGuideRec(dynamic patientInfo)
        {
            // Passes patientInfo on without a null check, unlike the LIS, PACS and ECG loaders.
            HealthGuid.LoadHealthGuideRec(patientInfo);
        }

        public void CommandYzTempSave()
        {
            // Clears Model.showTips before YzControl's temporary save runs.
            Model.showTips = false;
            YzControl.CommandYzTempSave();
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a grid row hands off to Model.LoadSaveRecord; the clicked row is not
            // passed.
            Model.LoadSaveRecord();
        }

        /// <summary>
        /// Binds each Model command property to a Model handler, so the XAML bindings reach Model
        /// methods through these ActionCommand objects.
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandQueryPatient = new ActionCommand(Model.OnCommandQueryPatient);
            Model.CommandAddPatient = new ActionCommand(Model.OnCommandAddPatient);
            Model.CommandJieZhen = new ActionCommand(Model.OnCommandJieZhen);
            Model.CommandDelPatient = new ActionCommand(Model.OnCommandDelPatient);
            Model.CommandSavePaitent = new ActionCommand(Model.OnCommandSavePaitent);
            Model.CommandPatientDetail = new ActionCommand(Model.OnCommandPatientDetail);
            Model.CommandQuXiaoJieZhen = new ActionCommand(Model.OnCommandQuXiaoJieZhen);
            Model.CommandJieSuJiuZhen = new ActionCommand(Model.OnCommandJieSuJiuZhen);
            Model.CommandHuiFuJiuZhen = new ActionCommand(Model.OnCommandHuiFuJiuZhen);
            Model.CommandHealthInfo = new ActionCommand(Model.QueryHealthInfo);
            Model.CommandGzHealthCodeVerify = new ActionCommand(Model.GzHealthCodeVerify);//广州门诊扫码

            Model.CommandAddMzCase = new ActionCommand(Model.MzAddMzCase);//添加门诊病历
            Model.CommandDeleteMzCase = new ActionCommand(Model.MzDeleteMzCase);//删除门诊病历
            Model.CommandReloadMzCase = new ActionCommand(Model.MzReloadMzCaseCommand);//刷新门诊病历
            Model.CommandCallingDisplaySetting = new ActionCommand(Model.CallingDisplaySetting);
            Model.CommandCallingPatient = new ActionCommand(Model.SaveCallInfo);
            Model.CommandSkippingPatient = new ActionCommand(Model.SkippingPatien);
            Model.CommandJWReport = new ActionCommand(Model.OnCommandJWReport);
            Model.CommandJKReport = new ActionCommand(Model.OnCommandJKReport);
            // Only CommandFuZhen is given a minInterval, set to 1500.
            Model.CommandFuZhen = new ActionCommand(Model.OnCommandFuZhen, minInterval: 1500);


            // Runs after the commands above are assigned.
            Model.InitPwCommand();
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marking the routed SelectionChanged event handled keeps it from bubbling to ancestor
            // controls, such as a DataGrid or outer selector whose own SelectionChanged handlers
            // would otherwise react to tab switches.
            e.Handled = true;
        }

        private void GridSplitter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SetActualWidth();
        }

        public override void OnClosed(EventArgs e)
        {
            // The timer is created only when calling is on and the interval is at least 30
            // seconds, so it may be null here.
            if (houZhenTimer != null)
            {
                houZhenTimer.Stop();
            }
        }

        public override void OnClosing(CancelEventArgs e)
        {
            // Closing is cancelled whenever MzBingLi.IsNullOrEmptyBingLi() returns false.
            if (!MzBingLi.IsNullOrEmptyBingLi())
            {
                e.Cancel = true;
            }
        }
    }
}
