/*
 * Holds the view state and commands for a page that lists a patient's anesthesia records and edits
 * the selected one. Most properties are kept in the base class's named-value store through
 * GetValue and SetValue, so each getter casts whatever was stored under its own name. The
 * constructor creates the report helper, builds the lookup parameter strings from His.his, and
 * binds each command to its handler. The setters for Record, TabSelectedIndex and
 * PrintPaperSize16K store the new value first and then run a follow-up step with it.
 */
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Emr.Main.Fragments;
using RenneZa.His.Common;
using System.Collections.Generic;
using RenneZa.His.Common.Helper;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models;
using RenneZa.Common;
using Xceed.Wpf.AvalonDock.Layout;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;
    public partial class PatientAnesthesiaRecordMgrFgmVM : HuLiBaseFragment
    {
        /// <summary>
        /// Every parameter string reads from His.his, so it must already be set before this view
        /// model is created, or the constructor throws a NullReferenceException.
        /// </summary>
        public PatientAnesthesiaRecordMgrFgmVM()
        {
            this.Report = ReportHelper.New();
            //门诊诊断患者编号
            //病人信息 不需参数传入，参数加在诊断里面
            this.MenJiZhenZhenDuanParams = "1/" + His.his.WsjCode + "/" + His.his.HospitalCode + "/";
            //医生信息查询 需要参数 科室组织机构代码
            this.ZhuYuanDoctorParams = His.his.DepartmentIdInt + "/1";
            //人员信息查询-人员类型(外部系统调用专用) 需要参数 科室组织机构代码
            SurgeryParamsStr = "100026" + "/" + His.his.WsjCode + "/" + His.his.HospitalCode + "/" + "1";
            // The parts are joined the same way as above: with WsjCode A and HospitalCode B,
            // SurgeryParamsStr is 100026/A/B/1 and this string is B/_3.
            MenZhenDoctorParams = His.his.HospitalCode + "/" + "_3";

            AddCommand = new ActionCommand(OnAddCommand);
            // Save and Delete drop the command parameter through a lambda. The other commands pass
            // their handler directly, so the handler receives the parameter.
            SaveCommand = new ActionCommand(_ => SaveRecord());
            DeleteCommand = new ActionCommand(_ => Delete());
            //子项目的命令事件
            AddYongYaoCommand = new ActionCommand(OnAddYongYaoCommand);//用药
            EditYongYaoCommand = new ActionCommand(OnEditYongYaoCommand);
            DeleteYongYaoCommand = new ActionCommand(OnDeleteYongYaoCommand);
            BuildShuZhongCommand = new ActionCommand(OnBuildShuZhongCommand);


            AddItemCommand = new ActionCommand(OnAddItemCommand);
            EditItemCommand = new ActionCommand(OnEditItemCommand);
            DeleteItemCommand = new ActionCommand(OnDeleteItemCommand);
            ItemMgrCommand = new ActionCommand(OnItemMgrCommand);

            AddTimeCommand = new ActionCommand(OnAddTimeCommand);
            EditTimeCommand = new ActionCommand(OnEditTimeCommand);
            DeleteTimeCommand = new ActionCommand(OnDeleteTimeCommand);
            FixEncodingCommand = new ActionCommand(OnFixEncodingCommand);
            RefreshCommand = new ActionCommand(OnRefreshCommand);

        }

        public int TabSelectedIndex
        {
            get => GetInt(nameof(TabSelectedIndex));
            set
            {
                // The index is stored before the preview runs. Each assignment of 1 calls
                // PreviewPrinter again, even when tab 1 is already selected, while any other index
                // is only stored.
                SetValue(value, nameof(TabSelectedIndex));

                if (value == 1)
                {
                    //打印版本
                    this.PreviewPrinter();
                }
            }
        }

        /// <summary>
        /// 患者麻醉信息列表
        /// </summary>
        public List<AnesthesiaRec> RecList
        {
            // If the stored value is a different type, this cast throws InvalidCastException; a
            // stored null casts to null.
            get => (List<AnesthesiaRec>)GetValue(nameof(RecList));
            set => SetValue(value, nameof(RecList));
        }

        /// <summary>
        /// 患者麻醉信息
        /// </summary>
        public AnesthesiaRec Record
        {
            get => (AnesthesiaRec)GetValue(nameof(Record));
            set
            {
                // The value is stored first, and ShowInfo then gets the same value, so a null
                // selection is passed on as it is.
                SetValue(value, nameof(Record));

                //显示详细信息
                ShowInfo(value);
            }
        }

        /// <summary>
        /// Because DataInfo is typed dynamic, member access is resolved at run time, and a missing
        /// member fails only when it is used.
        /// </summary>
        public dynamic DataInfo
        {
            get => GetValue(nameof(DataInfo));
            set { SetValue(value, nameof(DataInfo)); }
        }

        #region 麻醉记录单部分属性声明
        //param:记录名称
        public ICommand AddYongYaoCommand
        {
            // Command properties are kept in the same value store as the data properties, so a
            // later set replaces the handler the constructor bound.
            get => (ICommand)GetValue(nameof(AddYongYaoCommand));
            set => SetValue(value, nameof(AddYongYaoCommand));
        }

        public ICommand EditYongYaoCommand
        {
            get => (ICommand)GetValue(nameof(EditYongYaoCommand));
            set => SetValue(value, nameof(EditYongYaoCommand));
        }

        public ICommand DeleteYongYaoCommand
        {
            get => (ICommand)GetValue(nameof(DeleteYongYaoCommand));
            set => SetValue(value, nameof(DeleteYongYaoCommand));
        }

        public ICommand AddItemCommand
        {
            get => (ICommand)GetValue(nameof(AddItemCommand));
            set => SetValue(value, nameof(AddItemCommand));
        }


        public ICommand AddTagItemCommand
        {
            get => (ICommand)GetValue(nameof(AddTagItemCommand));
            set => SetValue(value, nameof(AddTagItemCommand));
        }

        public ICommand ItemMgrCommand
        {
            get => (ICommand)GetValue(nameof(ItemMgrCommand));
            set => SetValue(value, nameof(ItemMgrCommand));
        }

        public ICommand FixEncodingCommand
        {
            get => (ICommand)GetValue(nameof(FixEncodingCommand));
            set => SetValue(value, nameof(FixEncodingCommand));
        }
        #endregion

        // The empty record: the fields the page's readers take from a new record, all unset.
        private static readonly string _EMPTY_DATA = @"{""RecDate"":null,""OP_START_DATETIME"":null,""OP_END_DATETIME"":null,""RuShouShuShi"":null,""LiShouShuShi"":null,""SurgeryBegin"":null,""SurgeryEnd"":null,""ASAType"":"""",""BloodGroup"":""""}";

        // The intraoperative list's built-in rows, names reserved against hand-added entries: nothing names any, so none.
        private static readonly HashSet<string> _Y_ITEMS = new HashSet<string>();

        /// <summary>
        /// Report, TemplateId and Fragment use plain backing fields rather than the value store, so
        /// assigning them never calls SetValue.
        /// </summary>
        private ReportHelper _report;
        /// <summary>
        /// 报表打印插件
        /// </summary>
        public ReportHelper Report
        {
            get => _report;
            set => _report = value;
        }


        /// <summary>
        /// 是否使用16K纸
        /// </summary>
        public bool PrintPaperSize16K
        {
            get => GetBool(nameof(PrintPaperSize16K));
            set
            {
                // The flag is stored before SetIs16KConfig is called with it, so it stays stored
                // even if SetIs16KConfig throws.
                SetValue(value, nameof(PrintPaperSize16K));
                //保存16K记录单配置
                SetIs16KConfig(value);
            }
        }

        private string _templateid;
        public string TemplateId { get => _templateid; set => _templateid = value; }

        /// <summary>
        /// 门诊诊断传参
        /// </summary>
        public string MenJiZhenZhenDuanParams { get=>GetString(nameof(MenJiZhenZhenDuanParams));set=>SetValue(value, nameof(MenJiZhenZhenDuanParams)); }
        /// <summary>
        /// These strings live in the value store, so assigning one replaces what the constructor
        /// built.
        /// </summary>
        public string ZhuYuanDoctorParams { get => GetString(nameof(ZhuYuanDoctorParams)); set => SetValue(value, nameof(ZhuYuanDoctorParams)); }
        public string SurgeryParamsStr { get => GetString(nameof(SurgeryParamsStr)); set => SetValue(value, nameof(SurgeryParamsStr)); }
        public string MenZhenDoctorParams { get => GetString(nameof(MenZhenDoctorParams)); set => SetValue(value, nameof(MenZhenDoctorParams)); }//门诊医生传参




        private PatientAnesthesiaRecordMgrFgm _itemFrag;
        public PatientAnesthesiaRecordMgrFgm Fragment { get => _itemFrag; set => _itemFrag = value; }

        private Dictionary<object, object> _itemMap;


        #region 麻醉记录单数据

        /// <summary>
        /// 工作人员映射表（姓名映射id）
        /// </summary>
        public Dictionary<object, object> YiShiMap { get => (Dictionary<object, object>)GetValue(nameof(YiShiMap)); set => SetValue(value, nameof(YiShiMap)); }
        /// <summary>
        /// Keys and values are typed object, so keys are matched by their run-time type and value:
        /// a boxed int 1 and the string "1" are different keys.
        /// </summary>
        public Dictionary<object, object> GotoMap { get => (Dictionary<object, object>)GetValue(nameof(GotoMap)); set => SetValue(value, nameof(GotoMap)); }
        public Dictionary<object, object> ASAMap { get => (Dictionary<object, object>)GetValue(nameof(ASAMap)); set => SetValue(value, nameof(ASAMap)); }
        public Dictionary<object, object> BloodGroupList { get => (Dictionary<object, object>)GetValue(nameof(BloodGroupList)); set => SetValue(value, nameof(BloodGroupList)); }
        public Dictionary<object, object> AnesthesiaEffectMap { get => (Dictionary<object, object>)GetValue(nameof(AnesthesiaEffectMap)); set => SetValue(value, nameof(AnesthesiaEffectMap)); }

        #region 药物统计
        /// <summary>
        /// The list is stored as a whole object, so adding or removing items in place does not go
        /// through SetValue; only assigning a new list does.
        /// </summary>
        public List<object> YongYaoList
        {
            get => (List<object>)GetValue(nameof(YongYaoList));
            set => SetValue(value, nameof(YongYaoList));
        }

        /// <summary>
        /// Because the selected entry is typed dynamic, reading its members is resolved at run
        /// time.
        /// </summary>
        public dynamic SelectedYongYao
        {
            get => GetValue(nameof(SelectedYongYao));
            set => SetValue(value, nameof(SelectedYongYao));
        }
        #endregion

        #region 输注统计
        /// <summary>
        /// ShuZhongList holds dynamic items, whereas YongYaoList holds plain object items.
        /// </summary>
        public List<dynamic> ShuZhongList
        {
            get => (List<dynamic>)GetValue(nameof(ShuZhongList));
            set => SetValue(value, nameof(ShuZhongList));
        }

        public dynamic SelectedShuZhong
        {
            get => GetValue(nameof(SelectedShuZhong));
            set => SetValue(value, nameof(SelectedShuZhong));
        }

        /// <summary>
        /// In the constructor this command is bound to OnBuildShuZhongCommand, which receives the
        /// command parameter.
        /// </summary>
        public ICommand BuildShuZhongCommand
        {
            get => (ICommand)GetValue(nameof(BuildShuZhongCommand));
            set => SetValue(value, nameof(BuildShuZhongCommand));
        }
        #endregion

        /// <summary>
        /// In the constructor this command is bound to OnEditItemCommand, which receives the
        /// command parameter.
        /// </summary>
        public ICommand EditItemCommand
        {
            get => (ICommand)GetValue(nameof(EditItemCommand));
            set => SetValue(value, nameof(EditItemCommand));
        }
        #endregion
    }
}
