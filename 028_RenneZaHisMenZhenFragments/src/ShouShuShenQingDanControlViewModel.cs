/*
 * Backs an outpatient surgery request form. Each form field is a property stored and read under
 * its own name through the base class's GetValue/SetValue. The constructor seeds CheckObject with
 * error entries for the two required fields. The internal InitializeComboBoxData fills the option
 * lists, and LoadPatientInfo copies in the patient and defaults both times and the requesting
 * doctor. Save and Print refuse to run until LoadPatientInfo has received a non-null patient, and
 * Print flattens every field into a string dictionary for a named report. Fragment must be
 * assigned before Save, Print or the select commands run, because they call Fragment.Messager
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;

namespace RenneZa.His.MenZhen.Fragments
{
    public class ShouShuShenQingDanControlViewModel : ListViewModel<object>
    {
        /// <summary>
        /// The record last passed to LoadPatientInfo; it stays null until then, and CommandSave and
        /// CommandPrint treat null as "still loading".
        /// </summary>
        private dynamic patientInfo;
        /// <summary>
        /// Holds the names of the fields that InitRequiredFeilds flags in CheckObject.
        /// </summary>
        private HashSet<string> requiredFeilds = null;
        /// <summary>
        /// Host fragment that supplies Messager for user feedback and Close for CommandClose.
        /// </summary>
        public Fragment Fragment;

        public ShouShuShenQingDanControl Fragment1 { get; internal set; }

        public ShouShuShenQingDanControlViewModel()
        {
            // Runs before any caller can assign Fragment, so CheckObject exists before bindings or
            // data loading touch it.
            InitRequiredFeilds();
        }

        #region 属性

        /// <summary>
        /// Holds an ExpandoObject keyed by field name; each entry is itself an ExpandoObject with
        /// Error and ErrorMessage members, so bindings can read CheckObject.ShouShuMingCheng.Error.
        /// </summary>
        public dynamic CheckObject
        {
            get
            {
                return GetValue("CheckObject");
            }
            set
            {
                SetValue(value, nameof(CheckObject));
            }
        }

        // 申请科室
        public object ShenQingKeShi
        {
            get { return GetValue("ShenQingKeShi"); }
            set { SetValue(value, "ShenQingKeShi"); }
        }

        // 申请时间
        public DateTime? ShenQingShiJian
        {
            // GetValue returns object, and unboxing a null object to DateTime? yields null, which
            // LoadPatientInfo uses to tell an unset time from a set one.
            get { return (DateTime?)GetValue("ShenQingShiJian"); }
            set { SetValue(value, "ShenQingShiJian"); }
        }

        // 门诊号
        public string MenZhenHao
        {
            get { return GetString("MenZhenHao"); }
            set { SetValue(value, "MenZhenHao"); }
        }

        // 病室床号
        public string BingShiChuangHao
        {
            get { return GetString("BingShiChuangHao"); }
            set { SetValue(value, "BingShiChuangHao"); }
        }

        // 姓名
        public string XingMing
        {
            get { return GetString("XingMing"); }
            set { SetValue(value, "XingMing"); }
        }

        // 性别
        public string XingBie
        {
            get { return GetString("XingBie"); }
            set { SetValue(value, "XingBie"); }
        }

        // 年龄
        public string NianLing
        {
            get { return GetString("NianLing"); }
            set { SetValue(value, "NianLing"); }
        }

        // 病人性质
        public string BingRenXingZhi
        {
            get { return GetString("BingRenXingZhi"); }
            set { SetValue(value, "BingRenXingZhi"); }
        }

        // 个例
        public string GeLi
        {
            get { return GetString("GeLi"); }
            set { SetValue(value, "GeLi"); }
        }

        // 手术类别
        public string ShouShuLeiBie
        {
            get { return GetString("ShouShuLeiBie"); }
            set { SetValue(value, "ShouShuLeiBie"); }
        }

        // 手术时间
        public DateTime? ShouShuShiJian
        {
            get { return (DateTime?)GetValue("ShouShuShiJian"); }
            set { SetValue(value, "ShouShuShiJian"); }
        }

        // 术前诊断
        public string ShuQianZhenDuan
        {
            get { return GetString("ShuQianZhenDuan"); }
            set { SetValue(value, "ShuQianZhenDuan"); }
        }

        // 术前备注
        public string ShuQianBeiZhu
        {
            get { return GetString("ShuQianBeiZhu"); }
            set { SetValue(value, "ShuQianBeiZhu"); }
        }

        // 手术名称
        public string ShouShuMingCheng
        {
            get { return GetString("ShouShuMingCheng"); }
            set { SetValue(value, "ShouShuMingCheng"); }
        }

        // 主刀医师
        public string ZhuDaoYiShi
        {
            get { return GetString("ZhuDaoYiShi"); }
            set { SetValue(value, "ZhuDaoYiShi"); }
        }

        // 巡回护士
        public string XunHuiHuShi
        {
            get { return GetString("XunHuiHuShi"); }
            set { SetValue(value, "XunHuiHuShi"); }
        }

        // 一助
        public string YiZhu
        {
            get { return GetString("YiZhu"); }
            set { SetValue(value, "YiZhu"); }
        }

        // 二助
        public string ErZhu
        {
            get { return GetString("ErZhu"); }
            set { SetValue(value, "ErZhu"); }
        }

        // 三助
        public string SanZhu
        {
            get { return GetString("SanZhu"); }
            set { SetValue(value, "SanZhu"); }
        }

        // 麻醉会诊
        public bool MaZuiHuiZhen
        {
            // The single stored value behind the two MaZuiHuiZhenYes/MaZuiHuiZhenNo views below.
            get { return GetBool("MaZuiHuiZhen"); }
            set { SetValue(value, "MaZuiHuiZhen"); }
        }

        // 麻醉会诊复选框处理 - 是
        public bool MaZuiHuiZhenYes
        {
            // Only a true assignment has an effect: checking Yes sets MaZuiHuiZhen to true, so
            // MaZuiHuiZhenNo then reads false; assigning false to either view leaves the stored
            // value as it was.
            get { return MaZuiHuiZhen; }
            set { if (value) MaZuiHuiZhen = true; }
        }

        // 麻醉会诊复选框处理 - 否
        public bool MaZuiHuiZhenNo
        {
            // Mirror of MaZuiHuiZhenYes: checking No sets MaZuiHuiZhen to false, and assigning
            // false here changes nothing.
            get { return !MaZuiHuiZhen; }
            set { if (value) MaZuiHuiZhen = false; }
        }

        // 麻醉方法
        public string MaZuiFangFa
        {
            get { return GetString("MaZuiFangFa"); }
            set { SetValue(value, "MaZuiFangFa"); }
        }

        // 麻醉医师
        public string MaZuiYiSheng
        {
            get { return GetString("MaZuiYiSheng"); }
            set { SetValue(value, "MaZuiYiSheng"); }
        }

        // 手术室
        public string ShouShuShi
        {
            get { return GetString("ShouShuShi"); }
            set { SetValue(value, "ShouShuShi"); }
        }

        // HBSAg
        public string HBSAg
        {
            get { return GetString("HBSAg"); }
            set { SetValue(value, "HBSAg"); }
        }

        // 抗-HCV
        public string KangHCV
        {
            get { return GetString("KangHCV"); }
            set { SetValue(value, "KangHCV"); }
        }

        // 抗-HIV
        public string KangHIV
        {
            get { return GetString("KangHIV"); }
            set { SetValue(value, "KangHIV"); }
        }

        // 梅毒RPR
        public string MeiDuRPR
        {
            get { return GetString("MeiDuRPR"); }
            set { SetValue(value, "MeiDuRPR"); }
        }

        // 感染诊断
        public string GanRanZhenDuan
        {
            get { return GetString("GanRanZhenDuan"); }
            set { SetValue(value, "GanRanZhenDuan"); }
        }

        // 审批医师
        public string ShenPiYiShi
        {
            get { return GetString("ShenPiYiShi"); }
            set { SetValue(value, "ShenPiYiShi"); }
        }

        // 申请医师
        public string ShenQingYiShi
        {
            get { return GetString("ShenQingYiShi"); }
            set { SetValue(value, "ShenQingYiShi"); }
        }

        // 手术等级
        public string ShouShuDengJi
        {
            get { return GetString("ShouShuDengJi"); }
            set { SetValue(value, "ShouShuDengJi"); }
        }

        /// <summary>
        /// Typed as object items, unlike the string lists below, and InitializeComboBoxData does
        /// not fill it.
        /// </summary>
        public ObservableCollection<object> KeShiList
        {
            get { return (ObservableCollection<object>)GetValue("KeShiList"); }
            set { SetValue(value, "KeShiList"); }
        }

        public ObservableCollection<string> XingBieList
        {
            get { return (ObservableCollection<string>)GetValue("XingBieList"); }
            set { SetValue(value, "XingBieList"); }
        }

        public ObservableCollection<string> GeLiList
        {
            get { return (ObservableCollection<string>)GetValue("GeLiList"); }
            set { SetValue(value, "GeLiList"); }
        }

        public ObservableCollection<string> ShouShuLeiBieList
        {
            get { return (ObservableCollection<string>)GetValue("ShouShuLeiBieList"); }
            set { SetValue(value, "ShouShuLeiBieList"); }
        }

        public ObservableCollection<string> MaZuiFangFaList
        {
            get { return (ObservableCollection<string>)GetValue("MaZuiFangFaList"); }
            set { SetValue(value, "MaZuiFangFaList"); }
        }

        public ObservableCollection<string> ShouShuShiList
        {
            get { return (ObservableCollection<string>)GetValue("ShouShuShiList"); }
            set { SetValue(value, "ShouShuShiList"); }
        }

        public ObservableCollection<string> SiXiangList
        {
            get { return (ObservableCollection<string>)GetValue("SiXiangList"); }
            set { SetValue(value, "SiXiangList"); }
        }

        public ObservableCollection<string> ShouShuDengJiList
        {
            get { return (ObservableCollection<string>)GetValue("ShouShuDengJiList"); }
            set { SetValue(value, "ShouShuDengJiList"); }
        }

        #endregion

        #region 初始化

        /// <summary>
        /// Copies five fields from the dynamic record and defaults a few form values; the null
        /// checks on times and doctor mean a second call keeps values already present.
        /// </summary>
        internal void LoadPatientInfo(dynamic patientInfo)
        {
            this.patientInfo = patientInfo;
            if (patientInfo != null)
            {
                // Each member is read with ?.ToString() ?? "", so a null MainSheetId, Name, Sex,
                // Age or PatientNature becomes an empty string rather than null.
                MenZhenHao = patientInfo.MainSheetId?.ToString() ?? "";
                XingMing = patientInfo.Name?.ToString() ?? "";
                XingBie = patientInfo.Sex?.ToString() ?? "";
                NianLing = patientInfo.Age?.ToString() ?? "";
                BingRenXingZhi = patientInfo.PatientNature?.ToString() ?? "";
            }

            // Both times default to the current moment only when still null, so a time already
            // loaded or chosen is kept.
            if (ShenQingShiJian == null)
            {
                ShenQingShiJian = DateTime.Now;
            }
            if (ShouShuShiJian == null)
            {
                ShouShuShiJian = DateTime.Now;
            }
            // Whitespace-only counts as empty here, so a blank requesting doctor is replaced by
            // His.Common.His.his.UserName.
            if (string.IsNullOrWhiteSpace(ShenQingYiShi))
            {
                ShenQingYiShi = His.Common.His.his.UserName;
            }
        }

        /// <summary>
        /// Every call assigns fresh collection instances through the setters, so items added to an
        /// earlier list are discarded.
        /// </summary>
        internal void InitializeComboBoxData()
        {
            XingBieList = new ObservableCollection<string> { "男", "女", "未知" };
            GeLiList = new ObservableCollection<string> { "是", "否" };
            ShouShuLeiBieList = new ObservableCollection<string> { "急症", "择期", "普通" };
            MaZuiFangFaList = new ObservableCollection<string> { "全麻", "局麻", "静脉麻醉", "局麻+静脉麻醉", "硬膜外麻醉" };
            ShouShuShiList = new ObservableCollection<string> { "百级手术间", "千级手术间", "一万级手术间" };
            SiXiangList = new ObservableCollection<string> { "轻度", "中度", "重度" };
            ShouShuDengJiList = new ObservableCollection<string> { "一级手术", "二级手术", "三级手术", "四级手术" };
        }

        internal void InitRequiredFeilds()
        {
            try
            {
                // Field names are pipe-separated; "ShouShuMingCheng|ShuQianZhenDuan" splits into
                // two names, and the HashSet would drop a repeated name.
                var requiredStr = "ShouShuMingCheng|ShuQianZhenDuan";
                requiredFeilds = new HashSet<string>(requiredStr.Split('|'));
                // Adding through the IDictionary view lets string keys become members that dynamic
                // code and bindings can reach by name.
                IDictionary<string, object> rt = new System.Dynamic.ExpandoObject();
                foreach (var feild in requiredFeilds)
                {
                    dynamic obj = new System.Dynamic.ExpandoObject();
                    obj.Error = true;
                    // The message is simply the field's property name, e.g. "ShuQianZhenDuan".
                    obj.ErrorMessage = feild;
                    rt[feild] = obj;
                }
                // Assigned only after every entry is built, so the setter receives the finished
                // dictionary.
                CheckObject = rt;
            }
            catch (Exception ex)
            {
                // When reached from the constructor, Fragment is still unassigned, so the ?. chain
                // skips the message and the exception is swallowed.
                Fragment?.Messager?.Error("门诊日志加载申请待检查列表错误：" + ex.Message);
            }
        }

        #endregion

        #region 命令
        
        /// <summary>
        /// Each read of the property builds a new ActionCommand. The checks run in order (patient
        /// loaded, surgery name, pre-op diagnosis), and the first failure shows one warning and
        /// stops. The two text checks match the two names InitRequiredFeilds flags.
        /// </summary>
        public ICommand CommandSave { get => new ActionCommand(async param =>
        {
            if (patientInfo == null)
            {
                Fragment.Messager.Warning("数据加载中...");
                return;
            }
            if (string.IsNullOrWhiteSpace(ShouShuMingCheng))
            {
                Fragment.Messager.Warning("请输入手术名称！");
                return;
            }
            if (string.IsNullOrWhiteSpace(ShuQianZhenDuan))
            {
                Fragment.Messager.Warning("请输入术前诊断！");
                return;
            }
            try
            {
                // Loading is shown before messaging and hidden in finally, so it is hidden even if
                // the success message throws.
                Loading?.Show(null);
                Fragment.Messager.Success("保存成功");
            }
            catch (Exception ex)
            {
                Fragment.Messager.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }); }
        /// <summary>
        /// Needs only a loaded patient; unlike CommandSave it does not check the surgery name or
        /// diagnosis, so blank required fields still print.
        /// </summary>
        public ICommand CommandPrint { get => new ActionCommand(obj =>
        {
            if (patientInfo == null)
            {
                Fragment.Messager.Warning("数据加载中...");
                return;
            }
            // Looks up the report named "门诊-医技-手术申请单" for this module's ModuleId; the resulting
            // uri and the parameter dictionary go to ReportHelper.Print.
            var uri = HisModule.HisReport(ModuleId, "门诊-医技-手术申请单", "");
            var para = new Dictionary<string, object>();
            // ShenQingKeShi is an object, so it is printed through ToString, and null becomes an
            // empty string.
            para.Add("ShenQingKeShi", ShenQingKeShi?.ToString() ?? "");
            // Times use a 24-hour, zero-padded "yyyy-MM-dd HH:mm:ss" layout, and an unset time
            // becomes an empty string.
            para.Add("ShenQingShiJian", ShenQingShiJian?.ToString("yyyy-MM-dd HH:mm:ss") ?? "");
            // The string fields go in as returned by their getters. Dictionary.Add throws on a
            // repeated key, so each parameter name here must stay unique.
            para.Add("MenZhenHao", MenZhenHao);
            para.Add("BingShiChuangHao", BingShiChuangHao);
            para.Add("XingMing", XingMing);
            para.Add("XingBie", XingBie);
            para.Add("NianLing", NianLing);
            para.Add("BingRenXingZhi", BingRenXingZhi);
            para.Add("GeLi", GeLi);
            para.Add("ShouShuLeiBie", ShouShuLeiBie);
            para.Add("ShouShuShiJian", ShouShuShiJian?.ToString("yyyy-MM-dd HH:mm:ss") ?? "");
            para.Add("ShuQianZhenDuan", ShuQianZhenDuan);
            para.Add("ShuQianBeiZhu", ShuQianBeiZhu);
            para.Add("ShouShuMingCheng", ShouShuMingCheng);
            para.Add("ZhuDaoYiShi", ZhuDaoYiShi);
            para.Add("XunHuiHuShi", XunHuiHuShi);
            para.Add("YiZhu", YiZhu);
            para.Add("ErZhu", ErZhu);
            para.Add("SanZhu", SanZhu);
            // The boolean is turned into the text 是 or 否 for the report rather than passed as
            // true/false.
            para.Add("MaZuiHuiZhen", MaZuiHuiZhen ? "是" : "否");
            para.Add("MaZuiFangFa", MaZuiFangFa);
            para.Add("MaZuiYiSheng", MaZuiYiSheng);
            para.Add("ShouShuShi", ShouShuShi);
            para.Add("HBSAg", HBSAg);
            para.Add("KangHCV", KangHCV);
            para.Add("KangHIV", KangHIV);
            para.Add("MeiDuRPR", MeiDuRPR);
            para.Add("GanRanZhenDuan", GanRanZhenDuan);
            para.Add("ShenPiYiShi", ShenPiYiShi);
            para.Add("ShenQingYiShi", ShenQingYiShi);
            para.Add("ShouShuDengJi", ShouShuDengJi);
            // The hospital name is the one parameter keyed in Chinese, taken from
            // His.Common.His.his.HospitalName.
            para.Add("医院名称", His.Common.His.his.HospitalName);
            ReportHelper.Print(uri, para);
        }); }
        /// <summary>
        /// Uses ?., so it does nothing while Fragment is unassigned.
        /// </summary>
        public ICommand CommandClose { get => new ActionCommand(obj =>
        {
            Fragment?.Close();
        }); }
        /// <summary>
        /// Each selection command below only shows its own command name through Messager.Info.
        /// </summary>
        public ICommand CommandSelectDisease { get => new ActionCommand(obj =>
        {
            Fragment.Messager.Info("CommandSelectDisease");
        }); }
        public ICommand CommandSelectSurgery { get => new ActionCommand(obj =>
        {
            Fragment.Messager.Info("CommandSelectSurgery");
        }); }
        public ICommand CommandSelectZhuDaoYiShi { get => new ActionCommand(obj =>
        {
            Fragment.Messager.Info("CommandSelectZhuDaoYiShi");
        }); }
        public ICommand CommandSelectXunHuiHuShi { get => new ActionCommand(obj =>
        {
            Fragment.Messager.Info("CommandSelectXunHuiHuShi");
        }); }
        public ICommand CommandSelectYiZhu { get => new ActionCommand(obj =>
        {
            Fragment.Messager.Info("CommandSelectYiZhu");
        }); }
        public ICommand CommandSelectErZhu { get => new ActionCommand(obj =>
        {
            Fragment.Messager.Info("CommandSelectErZhu");
        }); }
        public ICommand CommandSelectSanZhu { get => new ActionCommand(obj =>
        {
            Fragment.Messager.Info("CommandSelectSanZhu");
        }); }
        public ICommand CommandSelectMaZuiYiSheng { get => new ActionCommand(obj =>
        {
            Fragment.Messager.Info("CommandSelectMaZuiYiSheng");
        }); }
        public ICommand CommandSelectShenPiYiShi { get => new ActionCommand(obj =>
        {
            Fragment.Messager.Info("CommandSelectShenPiYiShi");
        }); }

        #endregion
    }
}
