using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Collections.ObjectModel;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Valid;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2;
using System.IO.Ports;
using RenneZa.Lis.Agreement;
using System.Security.Policy;
using RenneZa.Common;
using RenneZa.Lis.Models;
using RenneZa.His.Common.Helper;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;
using StackPanel = System.Windows.Controls.StackPanel;
using TextBox = System.Windows.Controls.TextBox;
using Task = System.Threading.Tasks.Task;
using Image = System.Drawing.Image;
using Newtonsoft.Json;
using System.Windows.Media;

namespace RenneZa.Lis.Business.ViewModel
{
    partial class ApplyModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 所属控件
        /// </summary>
        internal Fragment Fragment; 
        /// <summary>
        /// Called with the new value at the end of the IsAddApply setter, after both display flags
        /// have been updated, so a subscriber already sees IsShowApplyInfo and IsShowApplyList
        /// matching the value it receives; the null-conditional call makes having no subscriber
        /// harmless.
        /// </summary>
        internal Action<bool> AddChangeAction;

        /// <summary>
        /// Report printing object; the constructor fills it through ReportHelper.New(), so it is
        /// set from the start unless a caller replaces it through Reporter.
        /// </summary>
        private ReportHelper reporter;//报表打印对象
        public ReportHelper Reporter
        {
            get { return reporter; }
            set { reporter = value; }
        }
        /// <summary>
        /// 是否WzHrJbLis052011批量录入；
        /// </summary>
        private bool isBatchOpt;

        /// <summary>
        /// Unlike most flags here, this one is backed by a plain field rather than the keyed store
        /// behind GetValue and SetValue.
        /// </summary>
        internal bool IsBatchOpt
        {
            get { return isBatchOpt; }
            set { isBatchOpt = value; }
        }
        /// <summary>
        /// 是否已开始选择申请单组合项目
        /// </summary>
        internal bool IsAddApply
        {
            get { return GetBool("IsAddApply"); }
            set
            {
                // The value is stored before the dependent flags are touched, so anything reading
                // IsAddApply in response to the later changes gets the new value.
                SetValue(value, "IsAddApply");
                // Starting or ending the group-item selection shows or hides the apply details and
                // the entry list together; the two cannot be toggled apart through this setter.
                IsShowApplyInfo = value;
                IsShowApplyList = value;
                AddChangeAction?.Invoke(value);
            }
        }
        /// <summary>
        /// 是否预结果回填 不可编辑状态
        /// </summary>
        internal bool IsYjHr
        {
            // The stored flag is masked while IsAddApply is true: storing true and then setting
            // IsAddApply to true makes this read false, and it reads true again once IsAddApply
            // returns to false.
            get { return GetBool("IsYjHr") && !IsAddApply; }
            // Stores the raw flag, so reading it back can differ from what was written.
            set { SetValue(value, "IsYjHr"); }
        }
        /// <summary>
        /// 是否显示申请单内容
        /// </summary>
        public bool IsShowApplyInfo
        {
            get { return GetBool("IsShowApplyInfo"); }
            set { SetValue(value, "IsShowApplyInfo"); }
        }
        /// <summary>
        /// 是否显示申请录入界面列表
        /// </summary>
        public bool IsShowApplyList
        {
            get { return GetBool("IsShowApplyList"); }
            set { SetValue(value, "IsShowApplyList"); }
        }
        public int TableSelectedIndex
        {
            get { return GetInt("TableSelectedIndex"); }
            set
            {
                SetValue(value, "TableSelectedIndex");
                // The selection handler runs on every assignment, after the new index is stored,
                // so it can read TableSelectedIndex and get the new index.
                TableSelecteChanged();
            }
        }
        /// <summary>
        /// 组合项目数据操作层；
        /// </summary>
        internal ApplyGroupModel ApplyGroupModel { get; set; }
        /// <summary>
        /// 申请单数据操作层；
        /// </summary>
        internal ApplyBillModel ApplyBillModel { get; set; }
        /// <summary>
        /// 申请项目数据操作层；
        /// </summary>
        internal ApplyProjectModel ApplyProjectModel { get; set; }
        internal ApplyPatientModel PatientModel { get; set; }
        internal EquipmentResultModel EquipResultModel { get; set; }
        internal ApplyOptRecordModel OptRecordModel { get; set; }
        internal NeedApplyListModel NeedApplyModel { get; set; }
        internal ResultCompareModel ResultCompareModel { get; set; }
        #region 申请单数据


        private List<DictSysParam> SysParams;
        #endregion
        internal List<object> HospitalGroupDatas
        {
            // The getter casts the stored object directly, so a value of another type stored under
            // this key makes the read throw an InvalidCastException.
            get { return (List<object>)GetValue("HospitalGroupDatas"); }
            set { SetValue(value, "HospitalGroupDatas"); }
        }

        internal string HospitalEquipmentId
        {
            // Reads and writes pass straight through to ApplyBillModel, which the constructor does
            // not create; until ApplyBillModel is assigned, any access throws a
            // NullReferenceException.
            get { return ApplyBillModel.EquipmentId; }
            set { ApplyBillModel.EquipmentId = value; }
        }
        internal List<TestType> HosTestTypes;
        internal Dictionary<object, object> SexDatas
        {
            // The cast means only a Dictionary<object, object> may be stored under this key.
            get { return (Dictionary<object, object>)GetValue("SexDatas"); }
            set { SetValue(value, "SexDatas"); }
        }
        internal List<DbEquipTestGroup> HospitalEquipGroups
        {
            get { return (List<DbEquipTestGroup>)GetValue("HospitalEquipGroups"); }
            set { SetValue(value, "HospitalEquipGroups"); }
        }
        internal ObservableCollection<TestGroup> HospitalApplyGroups
        {
            get { return (ObservableCollection<TestGroup>)GetValue("HospitalApplyGroups"); }
            set { SetValue(value, "HospitalApplyGroups"); }
        }
        internal Dictionary<object, object> DeptMap;
        internal Dictionary<object, object> BiaoBenTypeMap;
        internal Dictionary<object, object> BiaoBenTranMap;

        /// <summary>
        /// Maps a blood-collection tube type to the disinfection and hemostasis instructions used
        /// with it. Instructions may repeat across tube types, but each key must be distinct,
        /// because the collection initializer calls Add and a repeated key throws ArgumentException
        /// when the view model is constructed.
        /// </summary>
        internal Dictionary<object, object> JqBiaoBenMap = new Dictionary<object, object>(){
                { LisStr.采血管类型_EDTA_K2管_K2_EDTA, LisStr.酒精消毒_镊子压迫止血},
                { LisStr.采血管类型_抗凝管, LisStr.碘伏消毒_镊子压迫止血 },
                { LisStr.采血管类型_肝素管, LisStr.碘伏消毒_棉签压迫止血},
                { LisStr.采血管类型_凝胶分离管, LisStr.酒精消毒_镊子压迫止血},
                { LisStr.采血管类型_生化管, LisStr.酒精消毒_球压迫止血  },
                { LisStr.采血管类型_生化管体检专用管不加分离胶, LisStr.酒精消毒_镊子压迫止血 },
                { LisStr.采血管类型_体检专用管不加分离胶, LisStr.酒精消毒_球压迫止血},
                { LisStr.采血管类型_体检专用管加EDTA_K2抗, LisStr.酒精消毒_球压迫止血 },
                { LisStr.采血管类型_体检专用管加分离胶, LisStr.酒精消毒_球压迫止血},
                { LisStr.采血管类型_真空采血管, LisStr.碘伏消毒_镊子压迫止血}, 
                { LisStr.采血管类型_微量采血管, LisStr.碘伏消毒_镊子压迫止血 },
                { LisStr.采血管类型_真空采血管_蓝盖子, LisStr.酒精消毒_镊子压迫止血 },
                { LisStr.采血管类型_真空采血管_红盖子, LisStr.酒精消毒_镊子压迫止血 },
                { LisStr.采血管类型_真空采血管_黄盖子, LisStr.酒精消毒_镊子压迫止血 },
                { LisStr.采血管类型_真空采血管_绿盖子, LisStr.酒精消毒_镊子压迫止血 },
                { LisStr.采血管类型_真空采血管_灰盖子, LisStr.酒精消毒_镊子压迫止血 },
                { LisStr.采血管类型_真空采血管_紫盖子, LisStr.酒精消毒_镊子压迫止血 },
                { LisStr.采血管类型_紫帽微量采血管, LisStr.碘伏消毒_镊子压迫止血 },
                { LisStr.采血管类型_EDTA_K2真空管, LisStr.酒精消毒_镊子压迫止血 },
                { LisStr.采血管类型_枸橼酸三钠管_TPL, LisStr.酒精消毒_镊子压迫止血 },
                { LisStr.采血管类型_肝素钠抗凝管_LPT, LisStr.酒精消毒_镊子压迫止血 },
                { LisStr.采血管类型_EDTA_K3管, LisStr.酒精消毒_镊子压迫止血 },
                { LisStr.采血管类型_儿童采血拭子, LisStr.碘伏消毒_镊子压迫止血 },
                { LisStr.采血管类型_枸橼酸钠管, LisStr.酒精消毒_镊子压迫止血 }
        }; 
        internal Dictionary<object, object> DeptPtMap;
         
        #region 命令
        /// <summary>
        /// The command properties hold their ICommand in the keyed store like the other bound
        /// values, so a binding reads whatever command was last assigned, and nothing is assigned
        /// in the constructor.
        /// </summary>
        public ICommand CommandNewApply
        {
            get { return (ICommand)GetValue("CommandNewApply"); }
            set { SetValue(value, "CommandNewApply"); }
        }
        public ICommand CommandQrCodeRegister
        {
            get { return (ICommand)GetValue("CommandQrCodeRegister"); }
            set { SetValue(value, "CommandQrCodeRegister"); }
        }
        public ICommand CommandScanCode
        {
            get { return (ICommand)GetValue("CommandScanCode"); }
            set { SetValue(value, "CommandScanCode"); }
        }
        public ICommand CommandSaveApply
        {
            get { return (ICommand)GetValue("CommandSaveApply"); }
            set { SetValue(value, "CommandSaveApply"); }
        }
        public ICommand CommandDeleteApply
        {
            get { return (ICommand)GetValue("CommandDeleteApply"); }
            set { SetValue(value, "CommandDeleteApply"); }
        }
        
        /// <summary>
        /// Command for cancelling an application; its name is spelled as the binding key expects,
        /// and the getter and setter must use the same spelling.
        /// </summary>
        public ICommand CommandCancleApply
        {
            get { return (ICommand)GetValue("CommandCancleApply"); }
            set { SetValue(value, "CommandCancleApply"); }
        }
        public ICommand CommandDayApplyDatas
        {
            get { return (ICommand)GetValue("CommandDayApplyDatas"); }
            set { SetValue(value, "CommandDayApplyDatas"); }
        }
        /// <summary>
        /// 回填模式界面点击状态改变；
        /// </summary>
        public ICommand CommandChangeApplyState
        {
            // Stored under its own key like the other commands; it is bound to the state clicks in
            // the back-fill mode screen.
            get { return (ICommand)GetValue("CommandChangeApplyState"); }
            set { SetValue(value, "CommandChangeApplyState"); }
        }

        /// <summary>
        /// 打印申请单
        /// </summary>
        public ICommand CommandPrintApplyNo
        {
            get { return (ICommand)GetValue("CommandPrintApplyNo"); }
            set { SetValue(value, "CommandPrintApplyNo"); }
        }
        #endregion

        /// <summary>
        /// Starts empty for each instance, so ids collected in one view model are not shared with
        /// another.
        /// </summary>
        private List<string> addGroupIds = new List<string>();

        /// <summary>
        /// Static, so every ApplyModel instance shares one value, which is 0 until something
        /// assigns it.
        /// </summary>
        public static int MODULE_ID;


        /// <summary>
        /// Only the report helper is created here; the data models, the maps and the commands all
        /// stay unset until they are assigned after construction.
        /// </summary>
        public ApplyModel() : base()
        {

            this.Reporter = ReportHelper.New();
        }
    }
}
