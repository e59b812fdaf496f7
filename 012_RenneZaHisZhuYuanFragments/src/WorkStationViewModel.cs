/*
 * Coordinates an inpatient workstation by wiring a patient list, a doctor's-advice panel and a
 * station menu together through callbacks that are attached when each child view model is
 * assigned. Selecting a patient row sets PatientRow, which builds the header message and raises
 * PatientChangedAction. It then hands the list, the patient and the list filter to the menu and
 * loads that patient's advices. Loaded advices, the print filter and the selected advice row are
 * forwarded to the menu, and the menu's refresh command reloads advices for the current patient.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Input;
using log4net;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Dip.Fragments;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;
using RenneZa.His.ZhuYuan.Fragments.PatientInfo;


namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// 加载住院病人列表
    /// </summary>
    public class WorkStationViewModel : ListViewModel<ExpandoObject>
    {
        private readonly ILog log;
        public Action PatientChangedAction;
        /// <summary>
        /// Set to 1 by the constructor and copied into PatientInfoModel.FilterIndex every time
        /// StationType is set.
        /// </summary>
        internal int defaultIndex;//默认加载病人列表的下标位置

        /// <summary>
        /// 是否显示病人信息
        /// </summary>
        public bool IsShowInfo { get { return (bool?)GetValue("IsShowInfo") ?? true; } set { SetValue(value, "IsShowInfo"); } }

        /// <summary>
        /// 病人信息消息
        /// </summary>
        public string PatientInfoMsg { get { return GetString("PatientInfoMsg"); } set { SetValue(value, "PatientInfoMsg"); } }

        public ZhuYuanRegisterInfo PatientRow
        {
            get { return (ZhuYuanRegisterInfo)GetValue("PatientRow"); }
            set
            {
                SetValue(value, "PatientRow");
                if (value != null)
                {
                    // PatientRow.MedicinalRate reads the value just stored by SetValue, so it
                    // comes from the same object as value. An empty BedNo shows 【无】病床, and a
                    // NurseLevel of "2" adds 【2级护理】. An empty NurseLevel adds nothing.
                    PatientInfoMsg = string.Format("医保属性：{0}    姓名：{1}    性别：{2}    年龄：{3}    住院天数：{4}天    【{5}】病床    {6}    等级：{7}    医生：{8}  医疗结清比例：{9}",
                        value.YbAttribute,
                        value.Name,
                        value.SexName,
                        value.AgeInfo,
                        value.TotalDays,
                        string.IsNullOrEmpty(value.BedNo) ? "无" : value.BedNo,
                        !string.IsNullOrEmpty(value.EnterDiagName) ? value.EnterDiagName : "无入院诊断",
                        string.IsNullOrEmpty(value.NurseLevel) ? "" : ("【" + value.NurseLevel + "级护理】"), //护理等级
                        value.ZyDoctorName, // 主治医师
                        PatientRow.MedicinalRate
                        );
                    // Raised only for a non-null patient. Clearing the row empties the message
                    // without notifying.
                    if (PatientChangedAction != null)
                        PatientChangedAction();
                }
                else
                    PatientInfoMsg = "";
            }
        }

        /// <summary>
        /// 科室类型
        /// </summary>
        public int StationType
        {
            get { return GetInt("StationType"); }
            set
            {
                SetValue(value, "StationType");
                // All three child models are dereferenced here, so PatientInfoModel,
                // DocAdviceModel and StationMenuModel must be assigned before StationType, or a
                // NullReferenceException follows.
                PatientInfoModel.StationType = value;
                PatientInfoModel.FilterIndex = defaultIndex;
                DocAdviceModel.StationType = value;
                StationMenuModel.StationType = value;
            }
        }

        private PatientListViewModel patientInfoModel;
        /// <summary>
        /// 病人列表视图模型
        /// </summary>
        public PatientListViewModel PatientInfoModel
        {
            get { return patientInfoModel; }
            set
            {
                patientInfoModel = value;
                if (value != null)
                {
                    // 设置点击的回调函数
                    patientInfoModel.PatientRowSelected = new ActionCommand(PatientRowChange, 300);
                }
            }
        }

        private PatientDocAdvicesViewModel doctAdvicesModel;
        /// <summary>
        /// 医嘱视图模型
        /// </summary>
        public PatientDocAdvicesViewModel DocAdviceModel
        {
            get { return doctAdvicesModel; }
            set
            {
                doctAdvicesModel = value;
                if (value != null)
                {
                    // These callbacks write into menuModel, so StationMenuModel must be assigned
                    // before any of them fires. A payload that is not a List<PatientYiZhuRec>
                    // becomes an empty list rather than null.
                    doctAdvicesModel.AfterLoadedDoctorAdvices = new ActionCommand(obj =>
                    {
                        menuModel.YiZhuDatas = obj as List<PatientYiZhuRec> ?? new List<PatientYiZhuRec>();
                    }, 500);
                    doctAdvicesModel.CanPrintDoctorAdvices = new ActionCommand((canPrint) =>
                    {
                        // The payload is unboxed to int, so it must be a boxed int; any other type
                        // throws InvalidCastException.
                        menuModel.YzDatasFilterType = (int)canPrint;
                    }, 500);
                    // 设置点击 RowData 的回调函数
                    doctAdvicesModel.RowDataSelectChenged = new ActionCommand(yzRowData =>
                    {
                        menuModel.YiZhuRowData = (PatientYiZhuRec)yzRowData;
                    }, 500);
                }
            }
        }

        private StationMenuViewModel menuModel;
        /// <summary>
        /// 工作站菜单视图模型
        /// </summary>
        public StationMenuViewModel StationMenuModel
        {
            get { return menuModel; }
            set
            {
                menuModel = value;
                if (value != null)
                {
                    // 设置刷新医嘱信息的回调函数
                    menuModel.CommandRefreshYz = new ActionCommand(RefreshYiZhuInfo, 500);
                }
            }
        }

        /// <summary>
        /// 医生病人管理 TabItem 选项卡下标
        /// </summary>
        public int TabSelectedIndex { get { return GetInt("TabSelectedIndex"); } set { SetValue(value, "TabSelectedIndex"); if (TabChangeLoadData != null) TabChangeLoadData(); } }

        public PatientDipGroupFgmVM DipGroupVM { get { return (PatientDipGroupFgmVM)GetValue("DipGroupVM"); } set { SetValue(value, "DipGroupVM"); } }

        public ICommand VisibleOrHieden { get { return (ICommand)GetValue("VisibleOrHieden"); } set { SetValue(value, "VisibleOrHieden"); } }

        /// <summary>
        /// Invoked after every TabSelectedIndex assignment, including one that repeats the current
        /// index.
        /// </summary>
        internal Action TabChangeLoadData;

        /// <summary>
        /// 公共选中事件响应函数
        /// </summary>
        /// <param name="obj"></param>
        internal void PatientRowChange(object obj)
        {
            // A null selection clears the current patient and the four advice data sets. The
            // menu's patient, list and filter keep their previous values.
            if (obj == null)
            {
                PatientRow = null;
                DocAdviceModel.YiZhuInfoDatas = null;
                DocAdviceModel.YiZhuFareDatas = null;
                DocAdviceModel.YiZhuExecuteDatas = null;
                DocAdviceModel.YiZhuOptLogDatas = null;
                return;
            }
            var row = obj as ZhuYuanRegisterInfo;
            // Objects that are not ZhuYuanRegisterInfo are ignored, and the current patient stays
            // selected.
            if (row == null) return;
            PatientRow = row;
            StationMenuModel.PatientList = patientInfoModel.PatientInfoDatas;
            StationMenuModel.PatientInfo = row;
            // A null FilterIndex on the patient list is passed to the menu as 0.
            StationMenuModel.FilterIndex = patientInfoModel.FilterIndex.GetValueOrDefault();
            DocAdviceModel.LoadAdviceDatas(row.RegisterId, true);
        }

        /// <summary>
        /// 做医嘱时候刷新医嘱状态
        /// </summary>
        /// <param name="obj"></param>
        internal void RefreshYiZhuInfo(object obj)
        {
            var patRow = PatientRow;
            if (patRow == null) return;
            // The flag is true only when obj's ToString() is "1". For example, the string "1" or
            // the int 1 gives true, while null, 0 or "true" give false. Without a current patient,
            // nothing is reloaded.
            DocAdviceModel.LoadAdviceDatas(patRow.RegisterId, obj != null && "1".Equals(obj.ToString()));
        }

        public WorkStationViewModel()
        {
            // The logger is looked up by this fixed name rather than by type.
            log = LogManager.GetLogger("RenneZa.His.ZhuYuan.Fragments.WorkStationViewModel");
            defaultIndex = 1;
        }
    }
}
