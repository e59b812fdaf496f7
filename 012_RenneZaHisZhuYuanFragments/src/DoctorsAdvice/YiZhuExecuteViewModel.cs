using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Udp;
using RenneZa.Service.Client;

using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Api.V2;
using log4net;


namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice {
    /// <summary>
    /// 医嘱执行
    /// </summary>
    public partial class YiZhuExecuteViewModel : ListViewModel<ExpandoObject> {

        /// <summary>
        /// The logger is named after this class, so its entries can be filtered by type.
        /// </summary>
        private readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        #region 字典
        /// <summary>
        /// 医嘱状态
        /// </summary>
        public Dictionary<Object, Object> YiZhuStateDatas {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 给药频率数据源
        /// </summary>
        public Dictionary<Object, Object> GyPinLvMap
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 给药频率数据源
        /// </summary>
        public List<Object> GyPinLvDatas
        {
            get { return (List<Object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 给药途径数据源
        /// </summary>
        public Dictionary<Object, Object> GyTuJinDatas
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 记价状态
        /// </summary>
        public Dictionary<Object, Object> JiJiaTypeDatas
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 科室数据源
        /// </summary>
        public Dictionary<Object, Object> DeptDatas
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 费用状态
        /// </summary>
        public Dictionary<Object, Object> FareTypes {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医嘱类型扩展
        /// </summary>
        public Dictionary<Object, Object> YiZhuItemTypeExt {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }
        #endregion
        /// <summary>
        /// 执行标志
        /// </summary>
        public String AutoFlag { get; set; }

        /// <summary>
        /// The typed value is kept in startTime so the reload check below tests what the caller
        /// passed, not the clamped value.
        /// </summary>
        public DateTime EndTime {
            get { return GetDateTime(); }
            set {
                var startTime = value;
                // Only the date parts are compared. A value dated later than EndShowTime is
                // replaced by EndShowTime itself, time included. For example, the 12th at 08:00
                // with EndShowTime on the 10th stores the 10th's EndShowTime.
                if (startTime.Date > EndShowTime.Date) value = EndShowTime;
                value = DateTimeUtil.DateTimeToEnd(value);
                SetValue(value);
                // Assigning DateTime.MinValue stores a value without reloading the orders. Any
                // other value reloads them through LoadDoctAdviceData.
                if (startTime != DateTime.MinValue) LoadYiZhuExecuteData();
            }
        }

        public DateTime EndShowTime {
            get { return GetDateTime(); }
            set { SetValue(value); }
        }

        internal Fragment Fragment { get; set; }

        public ZhuYuanRegisterInfo PatientInfo {
            get { return (ZhuYuanRegisterInfo)GetValue(); }
            set { SetValue(value); }
        }

        public String PatientKey { get; set; }

        public List<Object> YaoPinHuiZongDatas {
            get { return (List<Object>)GetValue(); }
            set { SetValue(value); }
        }

        public ObservableCollection<PatientYiZhuRec> YiZhuInfoDatas {
            get { return (ObservableCollection<PatientYiZhuRec>)GetValue(); }
            set { SetValue(value); }
        }

        public ObservableCollection<PatientYiZhuRec> YiZhuInfoModelDatas {
            get { return (ObservableCollection<PatientYiZhuRec>)GetValue(); }
            set { SetValue(value); }
        }

        public PatientYiZhuRec YiZhuInfoRow {
            get { return (PatientYiZhuRec)GetValue(); }
            set {
                // This is cleared before the new row is stored, so a flag left over from the
                // previous row never applies to this one.
                IsZhongYao = false;
                // The row must be stored before the two loads below, because they work from the
                // selected row.
                SetValue(value);
                LoadYzRowFareData();
                LoadYzRowExecuteData();
            }
        }

        public bool IsZhongYao {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public ObservableCollection<ZyYzCostRecExt> YiZhuFareDatas {
            get { return (ObservableCollection<ZyYzCostRecExt>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 执行记录
        /// </summary>
        public List<Object> YzExecuteDatas {
            get { return (List<Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医嘱日志
        /// </summary>
        public List<ZyYzOperateRec> OptLogDatas {
            get { return (List<ZyYzOperateRec>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 记价计数
        /// </summary>
        public String YiZhuFareCountInfo {
            // An unset value reads as an empty string rather than null.
            get { return (String)GetValue() ?? string.Empty; }
            set { SetValue(value); }
        }

        /// <summary>
        /// 执行计数
        /// </summary>
        public String YiZhuExecuteCountInfo {
            get { return (String)GetValue() ?? string.Empty; }
            set { SetValue(value); }
        }

        public String YzFareRowCount {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public String YzFareSum {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是/否数据源
        /// </summary>
        public Dictionary<Object, Object> TrueFalseDatas {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医嘱类型数据源
        /// </summary>
        public Dictionary<Object, Object> YiZhuTypeDatas {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        internal List<PatientYiZhuRec> PiShiYzDatas;

        internal List<PatientYiZhuRec> YzDatas { get; set; }

        public bool IsNeedPiShi {
            get { return GetBool(); }
            set { SetValue(value); FilterPiShi(); }
        }

        public bool IsYaoPin {
            // An unset filter reads as true, so material, treatment and drug orders all show until
            // one is unchecked. Each setter re-runs FilterPiShi.
            get { return (bool)(GetValue() ?? true); }
            set { SetValue(value); FilterPiShi(); }
        }

        public bool IsCaiLiao {
            get { return (bool)(GetValue() ?? true); }
            set { SetValue(value); FilterPiShi(); }
        }

        public bool IsZhenLiao {
            get { return (bool)(GetValue() ?? true); }
            set { SetValue(value); FilterPiShi(); }
        }

        /// <summary>
        /// 停止医嘱不产生执行
        /// </summary>
        public bool IsStopNotExecuteYz { get; set; }

        /// <summary>
        /// 审核后执行
        /// </summary>
        public bool IsAuditExecute { get; set; }

        /// <summary>
        /// 抗菌药物生成费用
        /// </summary>
        public bool IsZtAddFrae { get; set; }

        public ICommand CommandYiZhuQuery {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandSelectedRows {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandYiZhuExecute {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public Action<Boolean> OnExecuteYzSuccess;

        public ICommand CommandExit {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CommandRowCheckChange {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 医嘱执行
        /// </summary>
        /// <param name="obj"></param>
#if false // repeat: OnYiZhuExecute of another version (ModifyYiZhuOption, rows read as itemType/yzGroupNo, ExecuteDoctorAdvice); the current version's execute is ExecuteYizhuDo (YiZhuExecuteViewModel.ExecuteYizhuDo.cs), which CommandYiZhuExecute runs
        private async void OnYiZhuExecute(Object obj) {
            //执行前最后一次刪除由收费产生的医嘱
            var fareRecordYz = this.YzDatas.Where(row => (int)row.itemType == 1 && (string)row.yzGroupNo == "-1");
            // The server delete is only called when at least one charge-generated order exists.
            if (fareRecordYz.Any()) {
                // If the delete of charge-generated orders fails, nothing is executed. Execution
                // only runs when none are left or all were deleted.
                if (!RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice.ModifyYiZhuOption.DeleteYiZhuItemSeverResult(fareRecordYz.ToList()))
                    return;
            }
            // Only reached after any charge-generated orders have been removed.
            await ExecuteDoctorAdvice();
        }
#endif

        #region 发生费用后保存的医嘱处理
        /// <summary>
        /// 发生费用后保存的医嘱处理
        /// </summary>
        /// <param name="patientInfo"></param>
        /// <param name="money"></param>
        /// <param name="moduleId"></param>
        /// <returns></returns>
        internal static async Task<Boolean> FareRecordProcess(RenneZa.His.Models.View.ZhuYuanRegisterInfo patientInfo, String money, Int32 moduleId) {
            // When the fareRecordProcess setting is off, the database is not touched and the
            // method reports success.
            if (HisModule.HaveHisParam(moduleId.ToString(), "fareRecordProcess")) {
                SqlParasEntity sqlParasEntity = new SqlParasEntity(OperateType.Update, TableDbSehZhuYuan.TableName);
                // The money string is written to the column exactly as it is passed in.
                sqlParasEntity.SetValue(TableDbSehZhuYuan.Columns.money, money);
                // Only the inpatient row whose zhuYuanRecID matches the patient is updated.
                sqlParasEntity.SetWhere(TableDbSehZhuYuan.Columns.zhuYuanRecID, patientInfo.RegisterId);
                var result = await AgentFactory.CommonService().GeneralExecuteResultAsync(His.Common.His.his.HospitalCode, sqlParasEntity.CommandText, sqlParasEntity.ParamsValues);
                // False is returned only when this update reports failure.
                if (!result)
                    return false;
            }
            return true;
        }
        #endregion
    }
}
