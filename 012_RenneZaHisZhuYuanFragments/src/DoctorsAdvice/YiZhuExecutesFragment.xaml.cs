/*
 * Provides the doctor's-order execution sheet screens: a list fragment and a dialog fragment, each
 * putting its module id on its model, plus a view model that holds the sheet's filters. The view
 * model starts with today's date range and the "全部" type. Init then fills the give-route code map
 * from the local cache and extends the type list from a system parameter read under the dialog's
 * module id. The select-patient command opens a selection dialog seeded with the current type,
 * date range, department rows and prior selection, and stores back the ticked patients and their
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;
using RenneZa.Service.Client;
using static RenneZa.His.Common.HisCache.HisLocalCacheUtil;
using static RenneZa.His.Common.HisModule;
using FragmentDialog = RenneZa.Emr.Main.Fragments.BingLiSystemSettings.FragmentDialog;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// YiZhuExecutesFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YiZhuExecutesFragment : FragmentList
    {
        public static int MODULE_ID = 804900;

        public YiZhuExecutesFragment()
        {
            this.InitializeComponent();
            Model.ModuleId = YiZhuExecutesFragment.MODULE_ID;
            Model.Title = "医嘱执行单";
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // Data loading runs only after the base class has finished its own load handling.
            this.Model.InitDatas();
        }

    }

    public class YiZhuZhiXingDanFgmVM : ModalViewModel
    {
        /// <summary>
        /// Holds ids from system-parameter entries whose third part is "Ignore". Only Init adds to
        /// it and nothing here clears it, so calling Init twice keeps the ids from the first call.
        /// </summary>
        public HashSet<string> IgnoreIdsSet = new HashSet<string>();

        public YiZhuZhiXingDanFgmVM()
        {
            Title = "医嘱执行单";
            // Formats the current time with the short date format and parses it back, which drops
            // the time of day: at 14:35 both Begin and End become 00:00 of today.
            Begin = DateTime.Parse(DateTime.Now.ToString(DateTimeUtil.DateFormatShort));
            End = DateTime.Parse(DateTime.Now.ToString(DateTimeUtil.DateFormatShort));
            // Keys equal values for these built-in entries, while Init adds entries keyed by id
            // with the name as value.
            TypeList = new Dictionary<object, object>()
            {
                {"全部","全部" },
                {"长期医嘱","长期医嘱" },
                {"临时医嘱","临时医嘱" },
                {"出院医嘱","出院医嘱" },
                {"住院病案首页","住院病案首页" },
                {"护理记录","护理记录" },
                {"体温单","体温单" }
            };
            Type = "全部";
            IsYiZhuAll = true;

            SelectPatientCommand = new ActionCommand(OnSelectPatientCommand, 500, null);
        }

        /// <summary>
        /// 给药途径编码与名称对照
        /// </summary>
        public Dictionary<object, object> GeiYaoTuJinMap
        {
            get => (Dictionary<object, object>)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 选择病人
        /// </summary>
        public ICommand SelectPatientCommand
        {
            get => (ICommand)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 病人名称
        /// </summary>
        public String PatientNames
        {
            get => this.GetString();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 有效值列表
        /// </summary>
        public Dictionary<object, object> TypeList
        {
            get => (Dictionary<object, object>)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 摆药配置
        /// </summary>
        private string geiYaoRateConf;
        /// <summary>
        /// Field-backed property, so setting it does not go through SetValue. It becomes "ShuoMing"
        /// only when that token appears in the parameter, and otherwise stays null.
        /// </summary>
        public string GeiYaoRateConf { get => geiYaoRateConf; set => geiYaoRateConf = value; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? Begin
        {
            get => (DateTime?)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? End
        {
            get => (DateTime?)this.GetValue();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 单据类型
        /// </summary>
        public string Type {
            get => this.GetString();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 停止医嘱打印
        /// </summary>
        public Boolean IsPrintStoped
        {
            get => this.GetBool();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 全部医嘱
        /// </summary>
        public Boolean IsYiZhuAll
        {
            get => this.GetBool();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 药品部分
        /// </summary>
        public Boolean IsYiZhuYaoPing
        {
            get => this.GetBool();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 诊疗部分
        /// </summary>
        public Boolean IsYiZhuZhenLiao
        {
            get => this.GetBool();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 给药途径
        /// </summary>
        public String GeiYaoTuJin
        {
            get => this.GetString();
            set => this.SetValue(value);
        }

        /// <summary>
        /// 选择的病人
        /// </summary>
        private List<ZhuYuanRegisterInfo> patientList;
        /// <summary>
        /// Field-backed property that is null until the first selection and is passed back into the
        /// selection dialog so the earlier choice can be shown.
        /// </summary>
        public List<ZhuYuanRegisterInfo> PatientList { get => patientList; set => patientList = value; }

        /// <summary>
        /// 是否在预览中
        /// </summary>
        public bool IsPreview
        {
            get => this.GetBool();
            set => this.SetValue(value);
        }
        
        public void Init()
        {
            try
            {
                // Set before any loading, so it stays true even when the load fails and the catch
                // runs.
                this.IsPreview = true;
                List<object> data = RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadHowGiveData(true);
                // A duplicate or null cHowId makes ToDictionary throw, and that error reaches the
                // same catch and message.
                this.GeiYaoTuJinMap = data.ToDictionary(k => ((dynamic)k).cHowId, v => ((dynamic)v).cHowName);

                // Read under the dialog fragment's module id with an empty default, so an unset
                // parameter leaves TypeList as built in the constructor.
                string value1 = RenneZa.His.Common.HisModule.HisParam(YiZhuZhiXingDanFgm.MODULE_ID, RenneZa.His.Common.HisSysParam.SYS_PA_100279, "", false);
                if (!string.IsNullOrEmpty(value1))
                {
                    // Each ';'-separated entry is either "ShuoMing" or "name:id" with an optional
                    // ":Ignore". For example, "X:07:Ignore" sets TypeList["07"] = "X" and adds
                    // "07" to IgnoreIdsSet. An entry without ':' (including an empty one from a
                    // trailing ';') throws on s1[1], which ends parsing in the catch and keeps the
                    // entries already added.
                    foreach (string str in value1.Split(';'))
                    {
                        if ("ShuoMing".Equals(str))
                        {
                            this.GeiYaoRateConf = "ShuoMing";
                            continue;
                        }

                        string[] s1 = str.Split(':');
                        // The indexer overwrites an existing key, so when an id is repeated the
                        // last name wins.
                        this.TypeList[s1[1]] = s1[0];

                        if (s1.Length > 2 && "Ignore".Equals(s1[2]))
                        {
                            IgnoreIdsSet.Add(s1[1]);
                        }
                    }

                    // The entries were added to the existing instance without calling the setter,
                    // so a copy is passed through the setter.
                    this.TypeList = new Dictionary<object, object>(this.TypeList);
                }
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("【有效值列表】配置错误，请联系系统管理员。" + e.Message);
            }
        }
        
        private void OnSelectPatientCommand(object obj)
        {
            // Rows for the current department id are handed to the selection dialog as its ward
            // list.
            List<object> wards = LoadTableData(Department, new Dictionary<string, object> {
                {"id", RenneZa.His.Common.His.his.DepartmentId }
            });

            PatientSelectFgm fgm = new PatientSelectFgm();
            // The casts throw if Begin or End is null.
            fgm.Model.Init(patientList, Type, (DateTime)Begin, (DateTime)End, wards);

            FragmentDialog dialog = new FragmentDialog(fgm, null);
            if (dialog.ShowDialog() == true)
            {
                String names = "";
                // For two ticked patients A and B, names becomes "A,B," with a trailing comma. If
                // the dialog's list is null, names stays "" and PatientList becomes null.
                List<ZhuYuanRegisterInfo> patients = fgm.Model.PatientList?.FindAll(p => p.IsSelected);
                patients?.ForEach(p => names = names + p.Name + ",");
                this.PatientNames = names;
                this.PatientList = patients;
            }
            else
            {
                // Cancelling discards any earlier selection instead of keeping it.
                this.PatientList = new List<ZhuYuanRegisterInfo>();
                this.PatientNames = "";
            }
        }
    }

    /// <summary>
    /// 医嘱执行单
    /// </summary>
    public partial class YiZhuZhiXingDanFgm : DialogFragmentModal
    {
        /// <summary>
        /// Init reads the type-list parameter under this module id.
        /// </summary>
        public static int MODULE_ID = 804005;

        public YiZhuZhiXingDanFgm()
        {
            this.InitializeComponent();
            this.Model.ModuleId = YiZhuZhiXingDanFgm.MODULE_ID;
        }
    }
}
