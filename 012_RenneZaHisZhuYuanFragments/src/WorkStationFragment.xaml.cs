/*
 * Hosts the inpatient workstation as one shared instance, held in a static field that the
 * constructor sets and OnClosed clears. The constructor links the patient, menu, order, report and
 * fee panels to this fragment and to its view model. On load it waits for the local cache and
 * picks the station type. It then sizes the columns, starts a UDP listener for nurse stations and
 * starts a three-minute timer. Each poll asks two services for unhandled patient notices and shows
 * a banner whose patient buttons select that patient. Tab and patient changes reload the selected
 * tab for the current patient.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Specialized;
using System.Windows;
using System.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Text;
using System.Linq;

using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Model;
using RenneZa.Common.Constant;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Udp;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.MedicalCommunity;
using RenneZa.His.Dip.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using static RenneZa.His.Common.His;

namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// WorkStation.xaml 的交互逻辑
    /// </summary>
    public partial class WorkStationFragment : FragmentList
    {
        /// <summary>
        /// Copied into Model.ModuleId by the public constructor.
        /// </summary>
        public static int MODULE_ID = 804000;

        /// <summary>
        /// True only for instances built through the private constructor that takes a code;
        /// OnFragmentLoaded then derives the station type from his.IsDoctor instead of the value
        /// from PostParams.
        /// </summary>
        private readonly bool loadOnePatient;

        /// <summary>
        /// Created once in InitTimeOrBroadcast and stopped in OnClosed.
        /// </summary>
        private DispatcherTimer timer;
        private WorkstationMsg workstationMsg;
        /// <summary>
        /// Set by the public constructor and cleared in OnClosed, so CreateWorkStation reuses
        /// whichever instance was built last until it is closed.
        /// </summary>
        private static WorkStationFragment workStation;


        /// <summary>
        ///  医生1  护理2
        /// </summary>
        private int StationType;

        /// <summary>
        /// Set as the last step of OnFragmentLoaded; TabChangeLoadData does nothing until then.
        /// </summary>
        private bool IsInited;

        /// <summary>
        /// The banner currently on screen; CloseNotifier closes it and resets this field before a
        /// new one is built.
        /// </summary>
        private INotifyBuilder builder;

        new public IFragmentSwitcher Switcher { get { return base.Switcher; } }

        /// <summary>
        /// With no live instance, a new one is built and haveExists is false. Otherwise the
        /// existing instance selects the patient and is switched to, and haveExists is true.
        /// </summary>
        public static WorkStationFragment CreateWorkStation(string zhuYuanCode, out bool haveExists)
        {
            if (workStation == null)
            {
                haveExists = false;
                // The result is not assigned here; the chained public constructor stores the new
                // instance in workStation, which is what gets returned.
                new WorkStationFragment(zhuYuanCode);
            }
            else
            {
                haveExists = true;
                workStation.SelectPatientByCode(zhuYuanCode);
                workStation.Switcher.FragmentSwitch(workStation);
            }

            return workStation;
        }

        public WorkStationFragment()
        {
            InitializeComponent();
            workStation = this;

            Model.ModuleId = MODULE_ID;

            PatientInfo.ParentFragment = this;
            PatientInfo.Model.Fragment = this;

            StationMenu.ParentFragment = this;
            StationMenu.Model.Fragment = this;

            DocAdvice.ParentFragment = this;
            DocAdvice.Model.Fragment = this;
            PacsReport.ParentFragment = this;
            LisReport.ParentFragment = this;
            EcgReport.ParentFragment = this;
            PatientFares.ParentFragment = this;

            //是否选择了一个患者，并进入工作站
            PacsReport.MenZhenZhuYuanFlag(true);
            LisReport.MenZhenZhuYuanFlag(true);
            EcgReport.MenZhenZhuYuanFlag(true);

            Model.StationMenuModel = StationMenu.Model;
            Model.DocAdviceModel = DocAdvice.Model;
            Model.PatientInfoModel = PatientInfo.Model;
            // Lets the view model reload the selected tab whenever the patient changes.
            Model.PatientChangedAction = TabChangeLoadData;
            Model.DipGroupVM = xcdip.ViewModel;

            //绑定菜单的医嘱执行成功
            Model.StationMenuModel.CommandSuccessExecute = new ActionCommand(OnExecuteSuccess, 500);

        }

        /// <summary>
        /// this() runs first and wires the panels, so Model.PatientInfoModel exists before the code
        /// is stored.
        /// </summary>
        private WorkStationFragment(string zhuYuanCode) : this()
        {
            loadOnePatient = true;
            Model.PatientInfoModel.ZhuYuanCode = zhuYuanCode;
        }

        /// <summary>
        /// Precondition: the collection must hold a "类型" entry whose text parses as an integer. The
        /// value is only used when loadOnePatient is false.
        /// </summary>
        public void PostParams(object type)
        {
            var configParams = type as NameValueCollection ?? new NameValueCollection();
            StationType = int.Parse(configParams["类型"].ToString());
        }

        /// <summary>
        /// The station type must be set before InitTimeOrBroadcast, because that method checks it
        /// and BindNotice sends it to both services.
        /// </summary>
        protected async override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            Model.defaultIndex = HisConfiguration.GetIntConfig(CacheConstant.ZyStationDefaultIndex, 1);

            //等待基础缓存加载完毕
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);
            await Task.Delay(100);

            ZhuYuanUtils.HaveLoadStaticMapFlag = false;
            if (loadOnePatient)
            {
                if (his.IsDoctor)
                    Model.StationType = 1;
                else
                    Model.StationType = 2;
            }
            else
            {
                Model.StationType = StationType;
            }
            Model.VisibleOrHieden = new ActionCommand(OnVisibleOrHieden, 500);

            // Wraps the method in a lambda so the model can trigger the same tab reload used on
            // patient change.
            Model.TabChangeLoadData = () => TabChangeLoadData();
            SetActualWidth();
            InitTimeOrBroadcast();
            MCService.New(ModuleUtil.YGT_YSWN)?.PostLoginInfo(1);
            IsInited = true;
        }


        internal void OnVisibleOrHieden(object obj)
        {
            Model.IsShowInfo = !Model.IsShowInfo;
            SetActualWidth();
        }

        /// <summary>
        /// Uses the three panels' rendered widths as the total. Column 0 gets a star weight of 45,
        /// or 350 when info is shown; column 1 is a fixed 5 px divider; column 2 gets the rest.
        /// Example: total 1400 with info shown gives weights 350 and 1045.
        /// </summary>
        private void SetActualWidth()
        {
            var sumwidth = this.left.ActualWidth + this.middle.ActualWidth + this.right.ActualWidth;
            int toLeftWidth = 45;
            if (Model.IsShowInfo)
                toLeftWidth = 350;

            GridContent.ColumnDefinitions[0].Width = new GridLength(toLeftWidth, GridUnitType.Star);
            GridContent.ColumnDefinitions[1].Width = new GridLength(5, GridUnitType.Pixel);
            GridContent.ColumnDefinitions[2].Width = new GridLength(sumwidth - 5 - toLeftWidth, GridUnitType.Star);
        }

        /// <summary>
        /// Only the first call sets anything up, because it is guarded by timer. If the nurse
        /// listener fails to start, the error is ignored and polling still starts. The first
        /// BindNotice call runs at once with sender "0"; later calls from the timer come every
        /// three minutes.
        /// </summary>
        private void InitTimeOrBroadcast()
        {
            if (timer == null)
            {
                if (Model.StationType == 2)
                {
                    //直接定时刷新，巡视单是流动的，就算此时没人也可能会有
                    try
                    {
                        workstationMsg = new WorkstationMsg(his.HospitalCode, SysConstant.BroadcastPort);
                        workstationMsg.DataReceivedAction += WorkStations_DataReceived;
                        workstationMsg.HospitalEquipID = "He";
                        workstationMsg.Start();
                    }
                    catch (Exception) { }
                }

                BindNotice("0", null);

                timer = new DispatcherTimer();
                timer.Tick += BindNotice;
                timer.Interval = new TimeSpan(0, 3, 0);
                timer.Start();
            }
        }

        /// <summary>
        /// Decodes the datagram as UTF-8 and refreshes notices only when it exactly equals this
        /// station type's broadcast prefix, the split text and the department id. Other messages
        /// are ignored.
        /// </summary>
        private void WorkStations_DataReceived(ReceiveDatasEventArgs datasEventArgs)
        {
            var data = datasEventArgs.RecDates;
            string receiveMsg = Encoding.UTF8.GetString(data);

            bool likeType = false;
            if (Model.StationType == 1)
            {
                if (receiveMsg.Equals(SysConstant.BroadcastDoctor + SysConstant.SplitText + his.DepartmentIdInt.ToString()))
                {
                    likeType = true;
                }
            }
            else if (Model.StationType == 2)
            {
                if (receiveMsg.Equals(SysConstant.BroadcastNurse + SysConstant.SplitText + his.DepartmentIdInt.ToString()))
                {
                    likeType = true;
                }
            }
            if (likeType)
            {
                // A null sender is not "0", so this refresh also reloads the doctor state.
                BindNotice(null, null);
            }
        }

        /// <summary>
        /// Clearing the static field makes the next CreateWorkStation call build a fresh instance.
        /// </summary>
        public override void OnClosed(EventArgs e)
        {
            workStation = null;
            if (timer != null) timer.Stop();
            if (workstationMsg != null) workstationMsg.Stop();
            //关闭通知
            CloseNotifier();
        }


        /// <summary>
        /// 查询横幅
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BindNotice(object sender, EventArgs e)
        {
            // All errors are swallowed, so a failed poll leaves the current banner and the timer
            // untouched.
            try
            {
                //查询可用的通知
                Dictionary<string, object> ftzyDic = new Dictionary<string, object>();
                Dictionary<string, object> ztzyDic = new Dictionary<string, object>();
                Dictionary<string, object> ftzyhzDic = new Dictionary<string, object>();
                Dictionary<string, object> ztzyhzDic = new Dictionary<string, object>();
                Dictionary<string, object> fshzDic = new Dictionary<string, object>();
                Dictionary<string, object> zshzDic = new Dictionary<string, object>();

                // Each row goes into one bucket by Flag, keyed by RegisterId, so a repeated id
                // keeps its last name. Flags other than 3, 0, 2, 5 and 1 are dropped, and a null
                // result counts as empty.
                var rows = await ServiceRequestV2.Get("UnHandleZyNewsList").Arg("is_leader", his.DepartmentId).Arg("station_type", Model.StationType.ToString()).RequestList<ZyNewsNotifyRec>("明细列表加载失败");
                foreach (var dr in rows ?? new List<ZyNewsNotifyRec>())
                {
                    string flag = dr.Flag, sickName = dr.SickName, regiId = dr.RegisterId;
                    if (flag == "3")
                        ftzyDic[regiId] = sickName;
                    else if (flag == "0")
                        ztzyDic[regiId] = sickName;
                    else if (flag == "2")
                        ftzyhzDic[regiId] = sickName;
                    else if (flag == "5")
                        ztzyhzDic[regiId] = sickName;
                    else if (flag == "1")
                        fshzDic[regiId] = sickName;
                }

                // Rows are read dynamically. The value stored is operatorId, keyed by resId, so
                // these buttons show and carry the operator id rather than a patient name.
                var doctorRows = await ServiceRequestV2.Get("UnHandleZyNewsDoctorList").Arg("is_leader", his.DepartmentId).Arg("station_type", Model.StationType.ToString()).RequestList();
                foreach (var dr in doctorRows ?? new List<object>())
                {
                    string operatorId = ((dynamic)dr).operatorId;
                    string regiId = ((dynamic)dr).resId;
                    zshzDic[regiId] = operatorId;
                }

                // A sound plays, then after a one-second pause a new banner replaces the old one.
                // It is built with int.MaxValue duration and AutoClose(false), so it stays until
                // closed in code or by the user.
                if (ftzyDic.Count > 0 || ztzyDic.Count > 0 || zshzDic.Count > 0 || fshzDic.Count > 0 || ftzyhzDic.Count > 0 || ztzyhzDic.Count > 0)
                {
                    PlayWav();
                    CloseNotifier();
                    await Task.Delay(1000);
                    var bd = Notifier.Builder("", " ", IconType.Info, int.MaxValue);
                    BuildMultyButtons(bd, ftzyDic, "您有{0}位患者需要本科室处理（未处理）");
                    BuildMultyButtons(bd, ztzyDic, "您有{0}位患者需要本科室处理（已处理）");
                    BuildMultyButtons(bd, ztzyhzDic, "您有{0}位患者需要护士执行相关医嘱（已处理）");
                    BuildMultyButtons(bd, fshzDic, "您有{0}位患者需要医师处理（未处理）");
                    BuildMultyButtons(bd, ftzyhzDic, "您有{0}位患者需要护士执行相关医嘱（未处理）");
                    BuildMultyButtons(bd, zshzDic, "您有{0}位患者医嘱相关需要本科室医师处理");

                    builder = bd.AutoClose(false);
                    builder.Notice();
                }
                else
                {
                    // With nothing pending, a banner from an earlier poll is removed.
                    CloseNotifier();
                }

                // Only the first call from InitTimeOrBroadcast passes "0"; timer ticks and
                // broadcasts also refresh the doctor state.
                if (!"0".Equals(sender?.ToString()))
                {
                    //更新医生状态
                    Model.PatientInfoModel.LoadLongVirtueState("");
                }
            }
            catch (Exception) { }
        }

        internal void CloseNotifier()
        {
            builder?.Close();
            builder = null;
        }

        /// <summary>
        /// Returns the filler character repeated length minus haveLenth times; zero or negative
        /// gives "". Example: 17 and 12 give five characters.
        /// </summary>
        private string GetEmptyString(int length, int haveLenth)
        {
            string istr = "";
            int leath = length - haveLenth;
            for (int i = 0; i < leath; i++)
            {
                istr += "差";
            }
            return istr;
        }

        /// <summary>
        /// Adds one clickable button per entry while the joined names stay within 15 characters.
        /// Example with three-character names: after four names the text length is 16; the fifth
        /// pushes it to 19 and is not added, and the fourth button gets endStr. If the first name
        /// alone is too long, that bucket adds no buttons.
        /// </summary>
        private void BuildMultyButtons(INotifyBuilder notifier, Dictionary<string, object> map, string type)
        {
            string endStr = "请点更多关闭以下通知";
            int weiLength = 15;
            MultyButton oldButton = null;
            int i = 0;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> item in map)
            {
                MultyButton multBtn = new MultyButton();
                if (i++ == 0)
                {
                    // Only the first button carries the heading and the total count, including
                    // entries cut off later.
                    multBtn.StartText = string.Format("{0}（共{1}条）", type, map.Count);
                }
                else
                {
                    multBtn.StartText = "，";
                }
                //这里的病区处理后还要对上一个进行赋值
                multBtn.CommandKey = item.Key;
                multBtn.CommandValue = item.Value.ToString();
                multBtn.ClickedAction = ClickedAction;

                //提示不能超过一排
                sb.Append(item.Value);
                if (sb.Length > weiLength)
                {
                    if (oldButton == null)
                        break;
                    oldButton.EndText = endStr;
                    sb.Append(endStr);
                    break;
                }
                sb.Append("，");

                oldButton = multBtn;
                notifier.MulteButton(multBtn);
            }

            if (oldButton != null)
                oldButton.EndText += GetEmptyString(weiLength + 2, sb.Length);
        }

        /// <summary>
        /// Receives the button's CommandKey, which is the register id or resId from the service
        /// rows.
        /// </summary>
        private void ClickedAction(string zyCode)
        {
            this.Model.PatientInfoModel.SelectPatientByCode(zyCode);
        }

        /// <summary>
        /// Called through the 500-delay ActionCommand set in the constructor when a menu order
        /// succeeds; passes obj's text as the state argument.
        /// </summary>
        private void OnExecuteSuccess(object obj)
        {
            this.Model.PatientInfoModel.LoadLongVirtueState(obj.ToString());
        }

        /// <summary>
        /// Loads the file from the application base directory before playing. A missing or
        /// unreadable file is ignored, so the banner still shows.
        /// </summary>
        private void PlayWav()
        {
            try
            {
                SoundPlayer player = new SoundPlayer();
                string path = AppDomain.CurrentDomain.BaseDirectory + @"Resources\Media\医生提示音.wav";
                player.SoundLocation = path;
                player.Load();
                player.Play();
            }
            catch { }
        }

        /// <summary>
        /// Does nothing without a selected register id or before loading finishes. Tabs 1, 2, 3, 4
        /// and 6 load lab, imaging, ECG, fee and group results; other indexes, including 0 and 5,
        /// load nothing here.
        /// </summary>
        private async void TabChangeLoadData()
        {
            string regiId = Model.PatientRow?.RegisterId;
            if (string.IsNullOrEmpty(regiId) || !IsInited)
                return;

            switch (Model.TabSelectedIndex)
            {
                case 1:
                    await LisReport.LoadLis(regiId.ToString(), Model.PatientRow);
                    break;
                case 2:
                    await PacsReport.LoadPacs(regiId.ToString());
                    break;
                case 3:
                    await EcgReport.LoadEcg(regiId.ToString());
                    break;
                case 4:
                    PatientFares.LoadFares(Model.PatientRow);
                    break;
                case 6:
                    Model?.DipGroupVM?.LoadGroupResult(his.HospitalCode, regiId);
                    break;
            }
        }

        /// <summary>
        /// Used by CreateWorkStation when the instance already exists.
        /// </summary>
        private void SelectPatientByCode(string zyCode)
        {
            Model.PatientInfoModel.SelectPatientByCode(zyCode);
        }
    }
}
