/*
 * Lets staff change the execution time of a patient's selected doctor's orders and close the
 * screen afterwards. The constructor runs InitData, which fills lookup dictionaries from the local
 * HIS cache and wires every command. The host then calls LoadAdviceDatas to supply the patient key
 * and order rows, and assigns Fragment. The update command takes the ticked rows and pushes a date
 * picker onto the fragment stack. Once the user confirms a date, it posts the order numbers,
 * patient key and timestamp to the service and writes the new time into each ticked record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.View;
using System.Dynamic;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
   //修改执行时间
    public class UpdateExecuteDateViewModel : ListViewModel<ExpandoObject>
    {

        /// <summary>
        /// Hosting fragment. OnUpdateExecuteDate uses it without a null check to push the date
        /// picker, so the host must assign it before that command can run; Exit uses it to ask the
        /// parent to close this fragment.
        /// </summary>
        private Fragment _fragment;
        internal Fragment Fragment
        {
            get { return _fragment; }
            set { _fragment = value; }
        }
        /// <summary>
        /// 医嘱类型
        /// </summary>
        public Dictionary<object, object> DoctAdviceType
        {
            get
            {
                return GetValue("DoctAdviceType") as Dictionary<object, object>;
            }
            set { SetValue(value, "DoctAdviceType"); }
        }
        /// <summary>
        /// 是否
        /// </summary>
        public Dictionary<object, object> TrueFalseDatas
        {
            get
            {
                return GetValue("TrueFalseDatas") as Dictionary<object, object>;
            }
            set { SetValue(value, "TrueFalseDatas"); }
        }

        /// <summary>
        /// 患者信息
        /// </summary>
        private string _patientKey;
        /// <summary>
        /// Set only by LoadAdviceDatas and sent as "patientKey" in the update request. An empty key
        /// passed to LoadAdviceDatas leaves the previous value here.
        /// </summary>
        public string PatientKey
        {
            get { return _patientKey; }
            set { _patientKey = value; }
        }
        /// <summary>
        /// 医嘱查询条件
        /// </summary>
        public List<PatientYiZhuRec> YiZhuInfoDatas
        {
            get
            {
                return GetValue("YiZhuInfoDatas") as List<PatientYiZhuRec>;
            }
            set { SetValue(value, "YiZhuInfoDatas"); }
        }
        /// <summary>
        /// 当前选中行数据
        /// </summary>
        public PatientYiZhuRec YiZhuInfoRow
        {
            get
            {
                return GetValue("YiZhuInfoRow") as PatientYiZhuRec;
            }
            set { SetValue(value, "YiZhuInfoRow"); }
        }
        public Dictionary<object, object> GyPinLvDatas
        {
            get
            {
                return GetValue("GyPinLvDatas") as Dictionary<object, object>;
            }
            set { SetValue(value, "GyPinLvDatas"); }
        }
        public Dictionary<object, object> GyTuJinDatas
        {
            get
            {
                return GetValue("GyTuJinDatas") as Dictionary<object, object>;
            }
            set { SetValue(value, "GyTuJinDatas"); }
        }
        public Dictionary<object, object> YiZhuTypeDatas
        {
            get
            {
                return GetValue("YiZhuTypeDatas") as Dictionary<object, object>;
            }
            set { SetValue(value, "YiZhuTypeDatas"); }
        }
        public Dictionary<object, object> YiZhuStateDatas
        {
            get
            {
                return GetValue("YiZhuStateDatas") as Dictionary<object, object>;
            }
            set { SetValue(value, "YiZhuStateDatas"); }
        }
        public Dictionary<object, object> JiJiaTypeDatas
        {
            get
            {
                return GetValue("JiJiaTypeDatas") as Dictionary<object, object>;
            }
            set { SetValue(value, "JiJiaTypeDatas"); }
        }
        private bool _isPiShiValueCh;

        /// <summary>
        /// Set in InitData to true only when system parameter SYS_PA_100206 for this module returns
        /// the string "1".
        /// </summary>
        private bool IsPiShiValueCh
        {
            get { return _isPiShiValueCh; }
            set { _isPiShiValueCh = value; }
        }


        public Dictionary<object, object> DeptDatas
        {
            get
            {
                return GetValue("DeptDatas") as Dictionary<object, object>;
            }
            set { SetValue(value, "DeptDatas"); }
        }
        public ICommand CommandUpdateExecuteDate
        {
            get
            {
                return (ICommand)GetValue("CommandUpdateExecuteDate");
            }
            set { SetValue(value, "CommandUpdateExecuteDate"); }
        }
        public ICommand CommandSelectedRows
        {
            get
            {
                return (ICommand)GetValue("CommandSelectedRows");
            }
            set { SetValue(value, "CommandSelectedRows"); }
        }

        public ICommand CommandRowCheckedChange
        {
            get
            {
                return (ICommand)GetValue("CommandRowCheckedChange");
            }
            set { SetValue(value, "CommandRowCheckedChange"); }
        }
        public ICommand CommandRowUnCheckedChange
        {
            get
            {
                return (ICommand)GetValue("CommandRowUnCheckedChange");
            }
            set { SetValue(value, "CommandRowUnCheckedChange"); }
        }
        public ICommand CommandExit
        {
            get { return (ICommand)GetValue("CommandExit"); }
            set { SetValue(value, "CommandExit"); }
        }

        public UpdateExecuteDateViewModel()
        {
            InitData();
        }

        private void OnUpdateExecuteDate(object obj)
        {
            // Candidate rows come from YiZhuInfoDatas through the shared helper. An empty result
            // shows a warning and returns before any panel is opened or request sent.
            var selectedDatas = ZhuYuanUtils.SelectedYzDatas(YiZhuInfoDatas);
            if (selectedDatas.Count == 0)
            {
                Messager?.Warning("请选择医嘱!");
                return;
            }
            // Select is lazy, so the order numbers are read from selectedDatas only when the
            // request builder enumerates them after the user confirms.
            IEnumerable<long> yzCodes = selectedDatas.Select(a => a.YzNo);
            string title = "修改执行时间";
            string txt = "执行时间:";
            // The panel shows date and time, starts at the current moment, and runs Task with the
            // chosen value when the user confirms.
            var panel = new DatePickerPanel(title, txt)
            {
                IsShowLongTime = true,
                Date = DateTime.Now,
                Task = async (date) =>
                {
                    // A confirm without a date ends the task silently: no request is sent and no
                    // row changes.
                    if (!date.HasValue)
                    {
                        return;
                    }
                    try
                    {
                        // The response body is not inspected. Only an exception counts as failure,
                        // so any completed request shows the success message and updates the rows.
                        var res = await ServiceRequestV2.Post("zhuYuan/doctAdvice/updateExecuteDate").Json()
               .Add("yzCode", yzCodes, false)
               .Add("patientKey", PatientKey, false)
               .Add("time", RenneZa.Common.Util.DateTimeUtil.DateTimeToLongTimeStamp(date), false)
               .RequestAsync();
                        ShowErrorMsg("修改成功", IconType.None);
                        // Copying the date into the same record objects lets the grid show the new
                        // time without reloading. If the request throws, no record is touched and
                        // the exception text is shown instead.
                        foreach (var data in selectedDatas)
                        {
                            data.PriorPerformTime = date;
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowErrorMsg(ex.Message, IconType.None);
                    }
                }
            };
            // The picker is pushed onto the hosting fragment's stack. Nothing happens to the data
            // until its Task runs.
            Fragment.FragmentStackPush(new FragmentHolder(panel));
        }

        private void OnSelectedRows(object obj)
        {
            // A command parameter of "1" ticks every row; anything else, including null, clears
            // every row. Rows are updated through dynamic, so IsSelected is resolved at run time.
            bool value = "1".Equals(obj?.ToString());
            foreach (dynamic rec in YiZhuInfoDatas)
            {
                rec.IsSelected = value;
            }
        }

        private void OnRowCheckedChange(object obj)
        {
            // YiZhuInfoRow must already hold the row whose check box changed, because only that
            // row is handed to the helper, with true for checked.
            ZhuYuanUtils.DataGridRowCheckBoxGroupChange(YiZhuInfoDatas, YiZhuInfoRow, true);
        }
        private void OnRowUnCheckedChange(object obj)
        {
            // Same as the checked handler but passes false, so the helper applies the unchecked
            // state for the current row.
            ZhuYuanUtils.DataGridRowCheckBoxGroupChange(YiZhuInfoDatas, YiZhuInfoRow, false);
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // Any exception is swallowed, so a failing cache load or a duplicate key in
            // ToDictionary leaves every later dictionary and command unassigned, and the buttons
            // bound to those commands do nothing.
            try
            {
                //医嘱类型
                YiZhuTypeDatas = ZhuYuanUtils.YiZhuTypeDatas;
                YiZhuStateDatas = ZhuYuanUtils.YiZhuStateDatas;
                JiJiaTypeDatas = ZhuYuanUtils.JiJiaTypeDatas;
                var DocAdviceTypeList = HisLocalCacheUtil.LoadBaseDict("ZY_DOCT_ADVICE_TYPE");
                // Base dictionary entries become an Id-to-Name map with object keys, matching the
                // other lookup properties.
                this.DoctAdviceType = DocAdviceTypeList.ToDictionary(k => (object)k.Id, v => (object)v.Name);
                //显示是否的枚举表   
                var TrueFalseDatasList = HisLocalCacheUtil.LoadBaseDict("YES_NOT");
                this.TrueFalseDatas = TrueFalseDatasList.ToDictionary(k => (object)k.Id, v => (object)v.Name);
               
                List<dynamic> HowGiveDrugDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.How_Give);
                // Rows from the dynamic cache table are keyed by their cHowId field and map to
                // cHowName.
                GyTuJinDatas = HowGiveDrugDatas.ToDictionary(k => k.cHowId, v => v.cHowName);

                List<dynamic> GiveRatedDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Give_Rate);
                GyPinLvDatas = GiveRatedDatas.ToDictionary(k => k.cGiveCode, v => v.cGiveName);

                List<dynamic> DeptDatasList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null);
                // Unlike the other maps, department keys are strings made by Id.ToString(), so
                // bindings must look them up with string keys.
                this.DeptDatas = DeptDatasList.ToDictionary(k => k.Id.ToString(), v => v.Name);

                this.IsPiShiValueCh = "1".Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100206, base.ModuleId.ToString(), false));

                this.CommandUpdateExecuteDate = new ActionCommand(OnUpdateExecuteDate);
                this.CommandSelectedRows = new ActionCommand(OnSelectedRows, 0L);
                this.CommandRowCheckedChange = new ActionCommand(OnRowCheckedChange);
                this.CommandRowUnCheckedChange = new ActionCommand(OnRowUnCheckedChange);
                this.CommandExit = new ActionCommand(Exit);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 操作完成 回传患者界面查验医嘱信息
        /// </summary>
        /// <param name="patientKey"></param>
        /// <param name="yiZhuDatas"></param>
        public void LoadAdviceDatas(string patientKey, List<PatientYiZhuRec> yiZhuDatas)
        {
            // A null or empty key clears the order list and returns, leaving PatientKey and
            // YiZhuInfoRow as they were.
            if (string.IsNullOrEmpty(patientKey))
            {
                this.YiZhuInfoDatas = null;
                return;
            }
            this.PatientKey = patientKey;
            this.YiZhuInfoDatas = yiZhuDatas;
            // The first record becomes the current row, so yiZhuDatas must hold at least one entry
            // when a key is given.
            this.YiZhuInfoRow = yiZhuDatas[0];
        }

        void Exit(object obj)
        {
            // Asks the parent to close this fragment. If Fragment or its parent is null, nothing
            // happens.
            Fragment?.ParentFragment?.FragmentClose(Fragment);
        }
    }
}
