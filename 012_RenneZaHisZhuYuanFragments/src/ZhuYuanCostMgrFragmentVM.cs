/*
 * Holds the state and commands for an inpatient cost management screen. The constructor sets the
 * default filters: all in-hospital patients, all special types, cost colour "over", and a date
 * range from the start of the previous month until now. It then binds each command to a handler
 * method of this partial class. Every property keeps its value in the ModalViewModel store through
 * GetValue/SetValue, keyed by the property's own name. Two setters also update dependent state:
 * IsShowChuYuan flips IsShowZaiYuan, and PatientFilterType picks the DateTitle text, partly based
 * on Key.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using log4net;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.Controls.ViewModel;
using RenneZa.His.YiBao.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        /// <summary>
        /// The logger is looked up by a fixed string name rather than by type, so renaming the
        /// class does not change the log category.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZhuYuanCostMgrFragmentVM");
        private ZhuYuanCostMgrFragment _fragment;
        /// <summary>
        /// This is a plain public field, unlike the properties below, so assigning it does not go
        /// through SetValue.
        /// </summary>
        public List<WDMenuItemViewModel> _PatientCostMenu;
        private YBContextVM YBPanelVM;

        public ZhuYuanCostMgrFragmentVM()
        {
            // Assigning through the property also runs its setter, so DateTitle starts as the
            // admission-time title; this filter value never reads Key.
            PatientFilterType = PatientFilterType.所有在院病人;
            PatientTeShuType = PatientTeShuType.全部;
            CostColor = CostColorType.超过;
            CostColorValue = "";
            // The date is formatted with day forced to 01 and time to midnight, then parsed back.
            // Any time in month M becomes 00:00:00 on day 1 of month M-1, and a January date rolls
            // back to December of the previous year via AddMonths.
            Begin = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01 00:00:00"));
            // Round-tripping through a seconds-precision format drops the sub-second part, so End
            // is now truncated to whole seconds.
            End = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // Through the setter this also makes IsShowZaiYuan Collapsed, so the two start out
            // opposite.
            IsShowChuYuan = Visibility.Visible;
            Domain = new RenneZa.His.ZhuYuan.Fragments.Cost.CostDomain();
            JieSuanName = "门诊";
            SearchCommand = new ActionCommand(OnSearchCommand, 500);

            YuJiaoJinCommand = new ActionCommand(OnYuJiaoJinCommand, 500);

            CostDetailCommand = new ActionCommand(OnCostDetailCommand, 500);

            JieSuanCommand = new ActionCommand(OnJieSuanCommand, 500);

            // Lambdas like this discard the command parameter and call a parameterless method.
            TuiHaoCommand = new ActionCommand(o => TuiHao(), 500);

            JieSuanQueryCommand = new ActionCommand(OnJieSuanQueryCommand, 500);

            // OperateCommand is the only command built with 5000 instead of 500 as the second
            // ActionCommand argument.
            OperateCommand = new ActionCommand(OnOperateCommand, 5000);

            OpenMenuCommand = new ActionCommand(OnOpenMenuCommand, 500);

            YuJieSuanCommand = new ActionCommand(OnYuJieSuanCommand, 500);

            EditPatientCommand = new ActionCommand(OnEditPatientCommand, 500);

            UploadCost2YBCommand = new ActionCommand(OnUploadCost2YBCommand, 500);

            CommandImportFareCompare = new ActionCommand(ImportFareCompare, 500);
            CommandAddAreaCommanRecord = new ActionCommand(UploadAreaCommanRecord, 500);
            CommandGzHealthCodeVerify = new ActionCommand(o => GzHealthCodeAsync(), 500);
            CopyIdNoCommand = new ActionCommand(OnCopyIdNo, 500);

            SelectAllCommand = new ActionCommand(OnCheckAllCommand, 500);

            CleanCommand = new ActionCommand(OnCheckAllCancelCommand, 500);

            PrintDayCostCommand = new ActionCommand(OnPrintDayCostCommand, 500);

            RuYuanPingZhengCommand = new ActionCommand(o => PrintRuYuanPingZheng(), 500);

            TestCommand = new ActionCommand(o => BackupHospFiles(), 500);
            UndoPayCommand = new ActionCommand(o => Refund(), 500);

            CopyPatientCommand = new ActionCommand(OnCopyPatientCommand, 500);

            FixSettlementCommand = new ActionCommand(OnFixSettlementCommand, 500);

            JieSuanAudit2ndCommand = new ActionCommand(OnJieSuanAudit2ndCommand, 500);
            JWReportCommand = new ActionCommand(o => ShowJWReport(), 500);

        }


        public bool IsShowJWReport
        {
            get { return GetBool("IsShowJWReport"); }
            set
            {
                SetValue(value, "IsShowJWReport");
            }
        }

        /// <summary>
        /// The setter keeps IsShowZaiYuan as the opposite of this value. Visible collapses it, and
        /// both Collapsed and Hidden make it Visible. Only this direction is enforced: setting
        /// IsShowZaiYuan directly leaves IsShowChuYuan unchanged.
        /// </summary>
        public Visibility IsShowChuYuan
        {
            get { return (Visibility)GetValue("IsShowChuYuan"); }
            set
            {
                SetValue(value, "IsShowChuYuan");
                if (value == Visibility.Visible) { IsShowZaiYuan = Visibility.Collapsed; }
                else { IsShowZaiYuan = Visibility.Visible; }
            }
        }

        public Visibility IsShowZaiYuan
        {
            get { return (Visibility)GetValue("IsShowZaiYuan"); }
            set
            {
                SetValue(value, "IsShowZaiYuan");
            }
        }

        /// <summary>
        /// Commands use the same name-keyed store as the data properties, so each one can be
        /// reassigned after construction through its setter.
        /// </summary>
        public ICommand SearchCommand { get { return (ICommand)GetValue("SearchCommand"); } set { SetValue(value, "SearchCommand"); } }

        public ICommand YuJiaoJinCommand { get { return (ICommand)GetValue("YuJiaoJinCommand"); } set { SetValue(value, "YuJiaoJinCommand"); } }
        public ICommand CostDetailCommand { get { return (ICommand)GetValue("CostDetailCommand"); } set { SetValue(value, "CostDetailCommand"); } }
        public ICommand JieSuanCommand { get { return (ICommand)GetValue("JieSuanCommand"); } set { SetValue(value, "JieSuanCommand"); } }

        public ICommand YuJieSuanCommand { get { return (ICommand)GetValue("YuJieSuanCommand"); } set { SetValue(value, "YuJieSuanCommand"); } }
        public ICommand TuiHaoCommand { get { return (ICommand)GetValue("TuiHaoCommand"); } set { SetValue(value, "TuiHaoCommand"); } }
        public ICommand JieSuanQueryCommand { get { return (ICommand)GetValue("JieSuanQueryCommand"); } set { SetValue(value, "JieSuanQueryCommand"); } }
        public ICommand OperateCommand { get { return (ICommand)GetValue("OperateCommand"); } set { SetValue(value, "OperateCommand"); } }
        public ICommand OpenMenuCommand { get { return (ICommand)GetValue("OpenMenuCommand"); } set { SetValue(value, "OpenMenuCommand"); } }

        public ICommand EditPatientCommand { get { return (ICommand)GetValue("EditPatientCommand"); } set { SetValue(value, "EditPatientCommand"); } }
        public ICommand CopyIdNoCommand { get { return (ICommand)GetValue("CopyIdNoCommand"); } set { SetValue(value, "CopyIdNoCommand"); } }
        public ICommand UploadCost2YBCommand { get { return (ICommand)GetValue("UploadCost2YBCommand"); } set { SetValue(value, "UploadCost2YBCommand"); } }

        public ICommand ExcelCommand { get { return (ICommand)GetValue("ExcelCommand"); } set { SetValue(value, "ExcelCommand"); } }
        public ICommand CommandImportFareCompare { get { return (ICommand)GetValue("CommandImportFareCompare"); } set { SetValue(value, "CommandImportFareCompare"); } }
        public ICommand CommandAddAreaCommanRecord { get { return (ICommand)GetValue("CommandAddAreaCommanRecord"); } set { SetValue(value, "CommandAddAreaCommanRecord"); } }
        public ICommand CommandGzHealthCodeVerify { get { return (ICommand)GetValue("CommandGzHealthCodeVerify"); } set { SetValue(value, "CommandGzHealthCodeVerify"); } }
        /// <summary>
        /// Begin and End are nullable, so readers must handle a cleared range even though the
        /// constructor fills both.
        /// </summary>
        public DateTime? Begin { get { return (DateTime?)GetValue("Begin"); } set { SetValue(value, "Begin"); } }

        public DateTime? End { get { return (DateTime?)GetValue("End"); } set { SetValue(value, "End"); } }

        /// <summary>
        /// Setting the filter also chooses the DateTitle caption, so DateTitle depends on which
        /// filter was assigned last.
        /// </summary>
        public PatientFilterType PatientFilterType
        {
            get { return (PatientFilterType)GetValue("PatientFilterType"); }
            set
            {
                SetValue(value, "PatientFilterType");
                // The caption is only recomputed here. A later change to Key does not update
                // DateTitle until PatientFilterType is assigned again.
                switch (value)
                {
                    case PatientFilterType.所有在院病人:
                    case PatientFilterType.未分配床位病人:
                    case PatientFilterType.等待结算:
                        DateTitle = "入院时间(24H制):";
                        break;
                    // For these two filters the caption depends on Key at the moment of
                    // assignment. With Key empty, null or only spaces, the caption is the
                    // discharge-time title; with Key "abc" it is the admission-time title.
                    case PatientFilterType.在院病人:
                    case PatientFilterType.全部病人:
                        // IsNullOrWhiteSpace treats a Key of only blanks the same as no Key.
                        if (string.IsNullOrWhiteSpace(Key))
                        {
                            DateTitle = "出院时间(24H制):";
                        }
                        else
                        {
                            DateTitle = "入院时间(24H制):";
                        }
                        break;
                    case PatientFilterType.出院病人:
                        DateTitle = "出院时间(24H制):";
                        break;
                    // Any other enum value falls back to the admission-time caption, so DateTitle
                    // is always set by this switch.
                    default:
                        DateTitle = "入院时间(24H制):";
                        break;
                }
            }
        }
        /// <summary>
        /// The list maps integer keys to display strings and is stored as a whole; replacing the
        /// dictionary goes through SetValue.
        /// </summary>
        public Dictionary<int, string> PatientCostTypeList { get { return (Dictionary<int, string>)GetValue("PatientCostTypeList"); } set { SetValue(value, "PatientCostTypeList"); } }
        /// <summary>
        /// PatientCostType is read with GetInt rather than a cast, unlike the enum-typed properties
        /// here.
        /// </summary>
        public int PatientCostType { get { return GetInt("PatientCostType"); } set { SetValue(value, "PatientCostType"); } }
        public PatientTeShuType PatientTeShuType
        {
            get { return (PatientTeShuType)GetValue("PatientTeShuType"); }
            set { SetValue(value, "PatientTeShuType"); }
        }
        /// <summary>
        /// The operator, doctor, department, treatment and diagnosis values below are plain string
        /// slots read with GetString; the setters change no other state.
        /// </summary>
        public String OperatorId { get { return GetString("OperatorId"); } set { SetValue(value, "OperatorId"); } }
        public String Operator { get { return GetString("Operator"); } set { SetValue(value, "Operator"); } }
        public String ZhuYuanDoctorId { get { return GetString("ZhuYuanDoctorId"); } set { SetValue(value, "ZhuYuanDoctorId"); } }
        public String MenZhenDoctorId { get { return GetString("MenZhenDoctorId"); } set { SetValue(value, "MenZhenDoctorId"); } }
        public String ZhuYuanKeShiId { get { return GetString("ZhuYuanKeShiId"); } set { SetValue(value, "ZhuYuanKeShiId"); } }
        public String ZhuYuanKeShi { get { return GetString("ZhuYuanKeShi"); } set { SetValue(value, "ZhuYuanKeShi"); } }
        public String ZhenLiaoServiceId { get { return GetString("ZhenLiaoServiceId"); } set { SetValue(value, "ZhenLiaoServiceId"); } }
        public String ZhenLiaoParams { get { return GetString("ZhenLiaoParams"); } set { SetValue(value, "ZhenLiaoParams"); } }
        public String ZhenLiao { get { return GetString("ZhenLiao"); } set { SetValue(value, "ZhenLiao"); } }
        public String ZhenLiaoId { get { return GetString("ZhenLiaoId"); } set { SetValue(value, "ZhenLiaoId"); } }
        public String ZhenDuan { get { return GetString("ZhenDuan"); } set { SetValue(value, "ZhenDuan"); } }

        /// <summary>
        /// Key affects DateTitle only through the PatientFilterType setter, which reads it for the
        /// 在院病人 and 全部病人 filters.
        /// </summary>
        public string Key { get { return GetString("Key"); } set { SetValue(value, "Key"); } }
    }
}
