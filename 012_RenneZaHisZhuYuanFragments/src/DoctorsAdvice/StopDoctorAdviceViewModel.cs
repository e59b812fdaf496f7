/*
 * Drives a dialog that stops a patient's selected doctor's orders. InitData loads lookup
 * dictionaries from the local cache and builds the commands. It sets IsInited and then assigns the
 * stop time, which recalculates execution and price for the loaded orders through StopDateChange.
 * Clicking a row shows that order's execution records and next execution time. StopYiZhu checks
 * the chosen orders against the stop time, asks for confirmation when some already have execution
 * records, sends the stop request, broadcasts a notice on the LAN and closes through
 * CloseFragment, which reports the outcome to ActionSubmited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using System.Dynamic;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Lis.Udp;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public class StopDoctorAdviceViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 授权关闭后的选择操作时间，用于 停止医嘱
        /// </summary>
        public DateTime DayLastTime;

        /// <summary>
        /// 授权关闭后的选择操作，用于 停止医嘱
        /// </summary>
        public Action<bool> ActionSubmited { get; set; }
        /// <summary>
        /// 授权窗体
        /// </summary>
        internal Fragment Fragment { get; set; }
        //病人护理主键
        public string PatientKey { get; set; }
        /// <summary>
        /// 绑定的集合数据
        /// </summary>
        public List<PatientYiZhuRec> YiZhuInfoDatas
        {
            // YiZhuInfoDatas is read without null checks in OnSelectedRows, so the caller must
            // assign it before the select-all or stop commands run.
            get => GetValue<List<PatientYiZhuRec>>();
            set => SetValue(value);
        }
        /// <summary>
        /// 绑定的集合数据
        /// </summary>
        public List<object> NotExecuteDate
        {
            get => GetValue<List<object>>();
            set => SetValue(value);
        }
        /// <summary>
        /// 行单击的数据行
        /// </summary>
        public PatientYiZhuRec YiZhuInfoRow
        {
            get => GetValue<PatientYiZhuRec>();
            set
            {
                // The value is stored before YzRowSelectChanged runs, so that method reads the new
                // row through the getter.
                SetValue(value);
                YzRowSelectChanged();
            }
        }

        /// <summary>
        /// 频次
        /// </summary>
        public Dictionary<object, object> GyPinLvMap
        {
            get => GetValue<Dictionary<object, object>>();
            set => SetValue(value);
        }
        public List<object> GyPinLvDatas
        {
            get => GetValue<List<object>>();
            set => SetValue(value);
        }
        /// <summary>
        /// 给药途径
        /// </summary>
        public Dictionary<object, object> GyTuJinDatas
        {
            get => GetValue<Dictionary<object, object>>();
            set => SetValue(value);
        }
        /// <summary>
        /// 医嘱类型
        /// </summary>
        public Dictionary<object, object> YiZhuTypeDatas
        {
            get => GetValue<Dictionary<object, object>>();
            set => SetValue(value);
        }

        /// <summary>
        /// 医嘱状态
        /// </summary>
        public Dictionary<object, object> YiZhuStateDatas
        {
            get => GetValue<Dictionary<object, object>>();
            set => SetValue(value);
        }
        /// <summary>
        /// 停止医嘱的时间
        /// </summary>
        public DateTime YzStopDate
        {
            get => GetDateTime();
            set
            {
                // Every assignment runs StopDateChange, including those made by StopYiZhu and
                // StopDateTypeChanged, but nothing is recalculated until IsInited is true.
                SetValue(value);
                StopDateChange();
            }
        }
        /// <summary>
        /// 下次执行时间
        /// </summary>
        public DateTime NextExecuteDate
        {
            get => GetDateTime();
            set => SetValue(value);
        }
        /// <summary>
        /// 科室字典
        /// </summary>
        public Dictionary<object, object> DeptMap
        {
            get => GetValue<Dictionary<object, object>>();
            set => SetValue(value);
        }
        /// <summary>
        /// 行选中的命令
        /// </summary>
        public ICommand CommandRowCheckedChange
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }
        /// <summary>
        /// 行取消选中的命令
        /// </summary>
        public ICommand CommandRowUnCheckedChange
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }
        /// <summary>
        /// 停止医嘱的命令
        /// </summary>
        public ICommand CommandStopYz
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        /// <summary>
        /// 选中所有行
        /// </summary>
        public ICommand CommandSelectedRows
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        public ICommand CommandClose
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }
        /// <summary>
        /// 单选选中事件
        /// </summary>
        public ICommand RadioChangeCommand
        {
            get => GetValue<ICommand>();
            set => SetValue(value);
        }

        public StopDoctorAdviceViewModel()
        {
            // Sets the value to 23:59:59 of the day the view model is created.
            DayLastTime = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
        }

        private void OnRowCheckedChange(object obj)
        {
            ZhuYuanUtils.DataGridRowCheckBoxGroupChange(this.YiZhuInfoDatas, this.YiZhuInfoRow, true);
        }

        private void OnRowUnCheckedChange(object obj)
        {
            ZhuYuanUtils.DataGridRowCheckBoxGroupChange(this.YiZhuInfoDatas, this.YiZhuInfoRow, false);
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        internal void InitData()
        {
            // Any exception is reported, but the steps after the failing one never run and
            // IsInited stays false.
            try
            {
                this.YiZhuTypeDatas = ZhuYuanUtils.YiZhuTypeDatas;
                this.YiZhuStateDatas = ZhuYuanUtils.YiZhuStateDatas;
                List<dynamic> gytujindata = HisLocalCacheUtil.LoadHowGiveData(true);
                // ToDictionary throws on a duplicate key; the catch below then reports it, and the
                // commands and IsInited are never set.
                GyTuJinDatas = gytujindata.ToDictionary(k => k.cHowId, v => v.cHowName);

                List<dynamic> gypinglvdatas = HisLocalCacheUtil.LoadGiveRateData(true);
                this.GyPinLvDatas = gypinglvdatas;
                this.GyPinLvMap = gypinglvdatas.ToDictionary(k => k.cGiveCode, v => v.cGiveName);

                List<dynamic> hisdata = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null);
                // Department ids are turned into strings, so lookups in DeptMap need string keys.
                this.DeptMap = hisdata.ToDictionary(k => k.Id.ToString(), v => v.Name);
                CommandRowCheckedChange = new ActionCommand(OnRowCheckedChange);
                CommandRowUnCheckedChange = new ActionCommand(OnRowUnCheckedChange);
                CommandStopYz = new ActionCommand(StopYiZhu, 500L);
                CommandClose = new ActionCommand(CloseFragment, 500L);
                CommandSelectedRows = new ActionCommand(OnSelectedRows, 0L);
                RadioChangeCommand = new ActionCommand(StopDateTypeChanged, 0L);
                // IsInited is set before YzStopDate so that this assignment runs StopDateChange
                // once with the current time.
                IsInited = true;
                this.YzStopDate = DateTime.Now;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }
        /// <summary>
        /// 停止医嘱
        /// </summary>
        /// <param name="obj"></param>
        private async void StopYiZhu(object obj)
        {
            // A parameter of "2" sets the stop time to 07:59 today (08:00 minus one minute). A
            // parameter of "3" sets it to DateTimeUtil.DateTimeToEnd of now minus nine minutes.
            // Any other value keeps the time already chosen.
            if ("2".Equals(obj?.ToString()))
                this.YzStopDate = DateTime.Now.Date.AddHours(8).AddMinutes(-1);
            else if ("3".Equals(obj?.ToString()))
                this.YzStopDate = DateTimeUtil.DateTimeToEnd(DateTime.Now).AddMinutes(-9);
            List<PatientYiZhuRec> yzdata = ZhuYuanUtils.SelectedYzDatas(this.YiZhuInfoDatas);
            // A null or empty selection is rejected before any other check.
            if (yzdata == null || yzdata.Count == 0)
            {
                WdWinUtils.Alert("请选择要停止的医嘱");
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (var item in yzdata)
            {
                var yzsenddate = item.SendDate;
                // The stop time must be strictly later than each order's SendDate, so equal times
                // are refused. The first order that fails aborts the whole stop, even if others
                // would pass.
                if (this.YzStopDate.CompareTo(yzsenddate) <= 0)
                {
                    WdWinUtils.Alert("[" + item.YzThing + "]的开始时间大于停止时间,不能停止");
                    return;
                }
                // A null execution list compares as false here, so only orders with at least one
                // execution record are listed for confirmation.
                if (item.YzExecuteDatas?.Count > 0)
                {
                    sb.AppendLine(item.YzThing);
                }
            }
            if (sb.Length > 0)
            {
                // The question is inserted at position 0 only after all order names have been
                // gathered, so it appears above them.
                sb.Insert(0, "以下医嘱已有执行记录,停医嘱要删除未执行的记录,是否继续?\r\n");
                if (!WdWinUtils.WinConfirm(sb.ToString()))
                {
                    return;
                }
            }

            try
            {
                // The request is built from the full list through YzSelectedOptLog, not from
                // yzdata, and the stop time is sent as a long timestamp.
                var ret = await ZhuYuanUtils.DoctorStopYiZhu(ZhuYuanUtils.YzSelectedOptLog(this.YiZhuInfoDatas), YiZhuOptType.DoctorStop, PatientKey, DateTimeUtil.DateTimeToLongTimeStamp(YzStopDate));
                WdWinUtils.Alert("停止成功!");
                LANBroadcast.New("255.255.255.255", 9999).BroadcastMessage(RenneZa.His.Common.SysConstant.BroadcastNurse, RenneZa.His.Common.His.his.DepartmentId, RenneZa.His.Common.SysConstant.SplitText);
                // Passing "0" makes CloseFragment report true to ActionSubmited.
                this.CloseFragment("0");
            }
            catch (Exception exe)
            {
                WdWinUtils.Alert(exe.Message);
            }
        }

        private void CloseFragment(object obj)
        {
            // The callback receives true only when the parameter is "0". The close command passes
            // whatever parameter the view binds.
            ActionSubmited?.Invoke("0".Equals(obj?.ToString()));
            // Fragment is dereferenced without a check, so it must be assigned. When there is no
            // parent fragment, nothing is closed.
            this.Fragment.ParentFragment?.FragmentClose(this.Fragment);
        }


        /// <summary>
        /// 选中所有行
        /// </summary>
        /// <param name="obj"></param>
        internal void OnSelectedRows(object obj)
        {
            // A parameter of "0" selects every row. Any other value, null included, clears every
            // row.
            bool isSelected = "0".Equals(obj?.ToString());
            foreach (var item in YiZhuInfoDatas)
            {
                item.IsSelected = isSelected;
            }
        }
        /// <summary>
        /// 停止医嘱设置时间的选择方式。当前时间or本天时间
        /// </summary>
        /// <param name="obj"></param>
        internal void StopDateTypeChanged(object obj)
        {
            // The guard keeps the stop time unchanged before InitData finishes.
            if (!IsInited) return;
            // int.Parse throws on a null or non-numeric parameter. Indexes other than 1 and 2
            // leave the stop time as it is.
            int index = int.Parse(obj.ToString());
            if (index == 1)
            {
                // Index 1 gives 08:00 today, one minute later than the "2" option in StopYiZhu.
                YzStopDate = DateTime.Now.Date.AddHours(8);
            }
            else if (index == 2)
            {
                YzStopDate = DateTimeUtil.DateTimeToEnd(DateTime.Now).AddMinutes(-9);
            }
        }
        /// <summary>
        /// IsInited becomes true only when InitData reaches its end without an exception.
        /// </summary>
        private bool IsInited = false;
        /// <summary>
        /// 医嘱行单击事件
        /// </summary>
        private void YzRowSelectChanged()
        {
            var row = this.YiZhuInfoRow;
            // A null row leaves the previous execution list and next time on display.
            if (row == null) return;
            // The bound list is the row's own YzExecuteDatas list, not a copy made here.
            this.NotExecuteDate = row.YzExecuteDatas;
            // A row with no next perform time shows the default date.
            this.NextExecuteDate = row.NextPerformTime ?? default(DateTime);
        }
        /// <summary>
        /// 停止时间改变
        /// </summary>
        private void StopDateChange()
        {
            if (!IsInited) return;
            // Recalculates every loaded order against the new stop time, passing an empty list of
            // operation records and the frequency data loaded in InitData.
            YiZhuExecuteViewModel.CalculateExecuteAndPrice(YiZhuInfoDatas, new List<ZyYzOperateRec>(), GyPinLvDatas, this.YzStopDate);
        }

    }
}
