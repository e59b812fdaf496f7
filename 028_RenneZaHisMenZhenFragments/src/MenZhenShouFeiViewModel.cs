/*
 * Holds the bindable state of the outpatient charging view: patient details, list filters,
 * dictionaries for the drop-downs, and the patient lists shown. Each property stores its value
 * under its own name through GetValue/SetValue or the typed GetBool/GetString/GetInt/GetDateTime
 * helpers, so the key string must match in getter and setter. Most setters only store, but a few
 * also act: TabIndex starts a new query, BrlxDict rebuilds BrlxDictYB, SelBrlxValue refreshes the
 * document-type dictionary and calls LoadChuFangFare, and HaveChargedPatientItem passes the new
 * item to OnHaveChargedPatientItemChanged. Anything bound to those properties therefore runs that
 * extra work on every assignment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊收费的ViewModel
    /// (门诊管理)
    /// </summary>
    public partial class MenZhenShouFeiViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 省医保模块的Model
        /// </summary>
        private YBPatient ybPatientM;

        /// <summary>
        /// 省医保功能类
        /// </summary>
        private YBService ybServiceM;

        /// <summary>
        /// 窗口是否已打开并不能再点击其菜单
        /// </summary>
        private bool isMenuCheck;

        /// <summary>
        /// 收费界面
        /// </summary>
        private bool isChuFangHeBingShouFei;

        /// <summary>
        /// The setter is internal, so only code in the same assembly can attach the fragment; code
        /// outside can only read it.
        /// </summary>
        public MenZhenShouFeiFragments Fragment { get; internal set; }
        /// <summary>
        /// Static readonly, so the SFLB of the "MZ2" entry is read once, when the class is first
        /// initialized, and all instances share it.
        /// </summary>
        private static readonly string JiFeiChuFangNo = HisGlobalConst.BaseDJLX["MZ2"].SFLB;

        /// <summary>
        /// A plain auto-property, unlike the others here, so its value is not kept in the
        /// GetValue/SetValue store.
        /// </summary>
        public List<BaseDjlx> _BaseRegTypeList { get; set; }//用于保存 挂号类型djlx 的数据

        /// <summary>
        /// 是否用异地医保(别个地方制卡,这里医保显示）省医保注册用的
        /// </summary>
        public bool IsShowNonlocalYb
        {
            // Reads the bool stored under "IsShowNonlocalYb"; the setter writes the same key, so
            // renaming one string without the other would break the pair.
            get { return GetBool("IsShowNonlocalYb"); }
            set { this.SetValue(value, "IsShowNonlocalYb"); }
        }

        /// <summary>
        /// 是否用异地医保(别个地方制卡,这里医保显示）省医保注册用的
        /// </summary>
        public bool IsNonlocalYb
        {
            get { return GetBool("IsNonlocalYb"); }
            set { this.SetValue(value, "IsNonlocalYb"); }
        }


        /// <summary>
        /// 省医保用户通过岗位查询时的岗位属性(显示信息)
        /// </summary>
        public string YbShowInfo
        {
            get { return GetString("YbShowInfo"); }
            set { this.SetValue(value, "YbShowInfo"); }
        }

        /// <summary>
        /// 体检格式化字符串
        /// </summary>
        public string TjFmtStr
        {
            get { return GetString("TjFmtStr"); }
            set { this.SetValue(value, "TjFmtStr"); }
        }

        /// <summary>
        /// 标识此窗口是用何种方式初始化的
        /// ""为初始值
        /// "qrCode"为扫码方式
        /// "hbcx"为混编查询方式                                                                                                                                                     
        /// </summary>
        public string QueryKey
        {
            get { return GetString("QueryKey"); }
            set { this.SetValue(value, "QueryKey"); }
        }

        /// <summary>
        /// Changing the tab is treated as a new search rather than a plain field update.
        /// </summary>
        public int TabIndex
        {
            get { return GetInt("TabIndex"); }
            set
            {
                // The value is stored before the query runs, so OnCommandQuery sees the new tab.
                this.SetValue(value, "TabIndex");
                //重新查询(每页改为200条)
                this.PageSize = 200;
                // The page is reset to the first one before querying, after the page size is set
                // to 200; if the order were reversed, the query would use the old paging. There is
                // no check for an unchanged value, so assigning the same tab still queries again.
                this.PageIndex = 0;
                this.OnCommandQuery(null);
            }
        }

        public DateTime BeginDate
        {
            // When nothing has been stored, DateTime.Now is the default, and it is evaluated on
            // each read, so an unset BeginDate and EndDate both mean now and can differ by a few
            // ticks between reads.
            get { return GetDateTime(DateTime.Now, "BeginDate"); }
            set { this.SetValue(value, "BeginDate"); }
        }

        public DateTime EndDate
        {
            get { return GetDateTime(DateTime.Now, "EndDate"); }
            set { this.SetValue(value, "EndDate"); }
        }


        /// <summary>
        /// 患者收费信息
        /// </summary>
        public string PatientChargeInfo
        {
            get { return GetString("PatientChargeInfo"); }
            set { this.SetValue(value, "PatientChargeInfo"); }
        }

        /// <summary>
        /// 患者预存款等信息
        /// </summary>
        public string PatientChargeTip
        {
            get { return GetString("PatientChargeTip"); }
            set { this.SetValue(value, "PatientChargeTip"); }
        }

        public string Brlx
        {
            get { return GetString("Brlx"); }
            set { this.SetValue(value, "Brlx"); }
        }


        /// <summary>
        /// 病人类型Dictionary
        /// </summary>
        public Dictionary<object, object> BrlxDict
        {
            // The cast of a stored null yields null, so before the first assignment this returns
            // null rather than an empty dictionary.
            get { return (Dictionary<object, object>)this.GetValue("BrlxDict"); }
            set
            {
                this.SetValue(value, "BrlxDict");

                // Derives the list for insured patients by dropping every entry whose value text
                // is exactly "自费"; for example, a three-entry dictionary with one "自费" value gives
                // two entries. Keys are kept as they are and are already unique, so ToDictionary
                // cannot hit duplicates. Assigning null throws from Where, and an entry whose
                // value is null throws from ToString.
                BrlxDictYB = value.Where(d => !d.Value.ToString().Equals("自费")).ToDictionary(d => d.Key, d => d.Value);
            }
        }

        /// <summary>
        /// 病人类型Dictionary
        /// </summary>
        public Dictionary<object, object> BrlxDictYB
        {
            get { return (Dictionary<object, object>)this.GetValue("BrlxDictYB"); }
            set { this.SetValue(value, "BrlxDictYB"); }
        }


        /// <summary>
        /// 选中的病人类型Key
        /// </summary>
        public int SelBrlxIndex
        {
            get { return GetInt("SelBrlxIndex"); }
            set { this.SetValue(value, "SelBrlxIndex"); }
        }

        /// <summary>
        /// 选中的病人类型Value
        /// </summary>
        public string SelBrlxValue
        {
            get { return GetString("SelBrlxValue"); }
            set
            {
                // The new type is stored first, so anything that reads SelBrlxValue during the two
                // calls below sees the new value. The document-type dictionary is rebuilt before
                // LoadChuFangFare is called with an empty string.
                this.SetValue(value, "SelBrlxValue");

                // 单据类型Dictionary
                ChangeDjlxDict(value);
                //病人类型选择时如出来新的患者,则处理
                LoadChuFangFare("");
            }
        }




        /// <summary>
        /// 单据类型Dictionary
        /// </summary>
        public Dictionary<object, object> DjlxDict
        {
            get { return (Dictionary<object, object>)this.GetValue("DjlxDict"); }
            set { this.SetValue(value, "DjlxDict"); }
        }

        /// <summary>
        /// 选中的单据类型Key
        /// </summary>
        public int SelDjlxIndex
        {
            get { return GetInt("SelDjlxIndex"); }
            set { this.SetValue(value, "SelDjlxIndex"); }
        }

        /// <summary>
        /// 选中的单据类型value
        /// </summary>
        public string SelDjlxValue
        {
            get { return GetString("SelDjlxValue"); }
            set { this.SetValue(value, "SelDjlxValue"); }
        }

        public string YiLiaoZhenHao
        {
            get { return GetString("YiLiaoZhenHao"); }
            set
            {
                this.SetValue(value, "YiLiaoZhenHao");
            }
        }

        public string Brxm
        {
            get { return GetString("Brxm"); }
            set { this.SetValue(value, "Brxm"); }
        }

        /// <summary>
        /// 性别Dictionary
        /// </summary>
        public Dictionary<object, object> SexDict
        {
            get { return (Dictionary<object, object>)this.GetValue("SexDict"); }
            set { this.SetValue(value, "SexDict"); }
        }

        /// <summary>
        /// 选中的性别Key
        /// </summary>
        public int SelSexIndex
        {
            get { return GetInt("SelSexIndex"); }
            set { this.SetValue(value, "SelSexIndex"); }
        }

        /// <summary>
        /// 选中的性别Value
        /// </summary>
        public string SelSexValue
        {
            get { return GetString("SelSexValue"); }
            set { this.SetValue(value, "SelSexValue"); }
        }

        /// <summary>
        /// 年龄
        /// </summary>
        public string Age
        {
            get { return GetString("Age"); }
            set { this.SetValue(value, "Age"); }
        }

        /// <summary>
        /// 年龄单位Dictionary
        /// </summary>
        public Dictionary<object, object> NldwDict
        {
            get { return (Dictionary<object, object>)this.GetValue("NldwDict"); }
            set { this.SetValue(value, "NldwDict"); }
        }

        /// <summary>
        /// 年龄单位Dictionary
        /// </summary>
        public int SelNldwIndex
        {
            get { return GetInt("SelNldwIndex"); }
            set { this.SetValue(value, "SelNldwIndex"); }
        }

        /// <summary>
        /// 年龄单位Dictionary
        /// </summary>
        public string SelNldwValue
        {
            get { return GetString("SelNldwValue"); }
            set { this.SetValue(value, "SelNldwValue"); }
        }

        /// <summary>
        /// 证件类型Dictionary
        /// </summary>
        public Dictionary<object, object> ZjlxDict
        {
            get { return (Dictionary<object, object>)this.GetValue("ZjlxDict"); }
            set { this.SetValue(value, "ZjlxDict"); }
        }

        /// <summary>
        /// 选中的证件类型Key
        /// </summary>
        public int SelZjlxIndex
        {
            get { return GetInt("SelZjlxIndex"); }
            set { this.SetValue(value, "SelZjlxIndex"); }
        }

        /// <summary>
        /// 选中的证件类型key
        /// </summary>
        public string SelZjlxValue
        {
            get { return GetString("SelZjlxValue"); }
            set { this.SetValue(value, "SelZjlxValue"); }
        }

        /// <summary>
        /// 临床诊断
        /// </summary>
        public string Diag
        {
            get { return GetString("Diag"); }
            set { this.SetValue(value, "Diag"); }
        }

        /// <summary>
        /// 证件号码
        /// </summary>
        public string Zjhm
        {
            get { return GetString("Zjhm"); }
            set { this.SetValue(value, "Zjhm"); }
        }

        /// <summary>
        /// 家庭地址
        /// </summary>
        public string Jtdz
        {
            get { return GetString("Jtdz"); }
            set { this.SetValue(value, "Jtdz"); }
        }

        /// <summary>
        /// 挂号有效期
        /// </summary>
        public Visibility DateVis
        {
            // GetValue is read twice; when no value is stored the view gets Collapsed, so the
            // validity-date area stays hidden until something sets it.
            get { return GetValue("DateVis") == null ? Visibility.Collapsed : (Visibility)GetValue("DateVis"); }
            set { this.SetValue(value, "DateVis"); }
        }
        /// <summary>
        /// 最近结算过的患者
        /// </summary>
        public ObservableCollection<object> JieSuanPatientList
        {
            // Returns null until a collection has been assigned, so callers that add items must
            // make sure it was set first.
            get { return (ObservableCollection<object>)this.GetValue("JieSuanPatientList"); }
            set { this.SetValue(value, "JieSuanPatientList"); }
        }
        /// <summary>
        /// 获取已开药方的患者
        /// </summary>
        public ObservableCollection<object> HaveChargePatientList
        {
            get
            {
                // Like JieSuanPatientList, this is null until assigned; the cast does not create
                // an empty collection.
                return (ObservableCollection<object>)GetValue("HaveChargePatientList");
            }
            set
            {
                SetValue(value, "HaveChargePatientList");
            }
        }

        /// <summary>
        /// Typed dynamic, so member access on the selected row is resolved at run time, and a
        /// missing member throws only when it is used.
        /// </summary>
        public dynamic HaveChargedPatientItem
        {
            get
            {
                return GetValue("HaveChargedPatientItem");
            }
            set
            {
                SetValue(value, "HaveChargedPatientItem");
                // Called after the store, so the handler and any binding that reads
                // HaveChargedPatientItem see the same item. It also runs when the value is null or
                // unchanged, because the setter does no check first.
                OnHaveChargedPatientItemChanged(value);
            }
        }
    }
}
