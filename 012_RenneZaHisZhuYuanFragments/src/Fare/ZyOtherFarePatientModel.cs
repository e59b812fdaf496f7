/*
 * View model for the patient dialog. InitDatas must run first, because it creates the command that
 * triggers SavePatientInfo. Saving checks the fields, then posts either an add or an edit request.
 * On success it runs the optional SavePatientAction callback and closes the owning fragment. Any
 * exception is shown in an alert, and the dialog stays open.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.Models.Emr;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// 显示新增其他综合费的病人信息 ViewModel
    /// </summary>
    public partial class ZyOtherFarePatientModel : FragmentViewModel
    {
        private RenneZa.Common.Fragments.Fragment _fragment;
        /// <summary>
        /// 页面
        /// </summary>
        public RenneZa.Common.Fragments.Fragment Fragment
        {
            get => _fragment;
            // The setter is internal, so only code in this assembly, such as the dialog's
            // constructor, can attach the page that Close is called on.
            internal set => _fragment = value;
        }

        // 其他综合费的病人信息对象
        public ZyFareOtherCalc PatientInfo
        {
            get => (ZyFareOtherCalc)GetValue(PatientInfoProperty);
            set => SetValue(value, PatientInfoProperty);
        }

        public ICommand CommandSavePatient
        {
            get => (ICommand)GetValue(CommandSavePatientProperty);
            set => SetValue(value, CommandSavePatientProperty);
        }

        /// <summary>
        /// This optional callback runs after a save succeeds and before the dialog closes. It is
        /// skipped when null.
        /// </summary>
        public Action SavePatientAction;
        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitDatas()
        {
            // CommandSavePatient stays unset until this runs, and the dialog calls it from its
            // load handler.
            CommandSavePatient = new ActionCommand(SavePatientInfo);
        }

        /// <summary>
        /// 保存病人的信息
        /// </summary>
        /// <param name="obj"></param>
        internal async void SavePatientInfo(object obj)
        {
            try
            {
                var info = PatientInfo;
                // If PatientInfo is null, this line throws, and the catch below turns the error
                // into an alert.
                if (string.IsNullOrWhiteSpace(info.PatientName))
                {
                    WdWinUtils.Alert("病人的姓名不能为空");
                    return;
                }
                if (string.IsNullOrWhiteSpace(info.PatientIdNo))
                {
                    WdWinUtils.Alert("病人的身份证号不能为空");
                    return;
                }
                // Only a record where both amounts are zero is rejected. For example, MonthMoney 0
                // with DayMoney 50 passes.
                if (info.MonthMoney == 0 && info.DayMoney == 0)
                {
                    WdWinUtils.Alert("病人的包月或者包天金额不能同时为空");
                    return;
                }
                // An empty or null PatientCode selects the add endpoint; any other value selects
                // the edit endpoint. PATIENTID is sent in both cases.
                var response = await Renneza.Service.Client.ServiceRequestV2.Post(string.IsNullOrEmpty(info.PatientCode) ? SysConstant.PatientAdd : SysConstant.PatientEdit)
                    .Add(EmrDetailValueParams.PATIENTID, info.PatientCode)
                    .Add(EmrDetailValueParams.PATIENTNAME, info.PatientName)
                    .Add(EmrDetailValueParams.IDCARD, info.PatientIdNo)
                    .Add(EmrDetailValueParams.MONTH_MONEY, info.MonthMoney)
                    .Add(EmrDetailValueParams.DAY_MONEY, info.DayMoney)
                    .Add(EmrDetailValueParams.INHOSTIPTALDATE, DateTimeUtil.DateTimeToLongTimeStamp(info.InHospitalDate))
                    .RequestAsync();
                // This point is reached only when the request finished without throwing, so a
                // failed save never runs the callback or closes the dialog.
                SavePatientAction?.Invoke();
                Fragment.Close();
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message);
            }
        }
    }
}
