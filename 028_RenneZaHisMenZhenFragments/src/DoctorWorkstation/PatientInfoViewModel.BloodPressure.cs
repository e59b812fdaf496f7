using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Calling.Core;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request;
using RenneZa.ThirdParty.Interface.YST;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// 病人信息窗口视图
    /// </summary>
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 血压建档
        /// </summary>
        /// <param name="isAlter">是否编辑</param>
        private void BloodPressure(bool isAlter = false)
        {
            if (AreaCommanHealth == null)
                return;
            // When Szxy equals 健为数字, a silent (non-edit) call files nothing, and an edit goes
            // ahead only if the doctor confirms the warning.
            if (HospitalCodeUtil.健为数字.Equals(AreaCommanHealth.Szxy))
            {
                if (isAlter)
                {
                    if (WdWinUtils.WinConfirm("本次操作只针对示例街道卫生院有效！", "电子病历提醒") == false)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            // The checks below alert only when editing. A silent call just skips filing, so an
            // incomplete form never interrupts the doctor.
            if (string.IsNullOrWhiteSpace(SickAge))
            {
                if (isAlter == true)
                {
                    WdWinUtils.Alert("请填写病人的年龄", "电子病历提醒");
                }
                return;
            }

            // Both the low and the high reading are required, because they fill Ssy and Szy.
            if (string.IsNullOrWhiteSpace(XueYaDi) || string.IsNullOrWhiteSpace(XueYaGao))
            {
                if (isAlter == true)
                {
                    WdWinUtils.Alert("请填写病人的血压低或者血压高", "电子病历提醒");
                }
                return;
            }

            if (string.IsNullOrWhiteSpace(XueTang))
            {
                if (isAlter == true)
                {
                    WdWinUtils.Alert("请填写病人的血糖", "电子病历提醒");
                }
                return;
            }

            var obj = new ThirdParty.Api.Busi.ZonePubHealth.Request.BelviVexZPHAddFirstWatchBloodPressureRequest();
            obj.Dah = AreaCommanHealth.Dah;
            obj.Xm = SickName;
            obj.Xb = SelSexValue;
            obj.Jtzz = Jtdz;
            obj.Ssy = XueYaGao;
            obj.Szy = XueYaDi;
            // Kfxt1 and Kfxt are always sent as "0"; only Sjxt carries the entered blood-sugar
            // value.
            obj.Kfxt1 = "0";
            obj.Kfxt = "0";
            obj.Sjxt = XueTang;
            obj.Nl = SickAge;
            obj.Czy = RenneZa.His.Common.His.his.UserName;
            obj.IdCode = Zjhm;
            obj.CLDW = RenneZa.His.Common.His.his.HospitalName;

            // A new patient is filed with today's date. Otherwise the date comes from the patient
            // record's time and is reduced to the short date format.
            if (OptType == PatientInfoWindow.ADD)
            {
                obj.Jbrq = DateTimeUtil.GetNowDate("yyyy年M月d日").ToString(DateTimeUtil.DateFormatShort);
            }
            else
            {
                obj.Jbrq =DateTimeUtil.GetNowDate(DateTimeUtil.GetDateTime(patientInfo.InTime?.ToString()).ToString(DateTimeUtil.DateFormatShort)).ToString(DateTimeUtil.DateFormatShort);
            }
            // Success is reported only for edits; a silent call gives no feedback either way.
            if (AreaCommanUtil.FirstBloodPressure(obj, isAlter))
            {
                if (isAlter == true)
                {
                    Messager?.Success("明细修改成功!");
                }
            }
            return;
        }

        /// <summary>
        /// 预警记录命令
        /// </summary>
        public ICommand CommandEarlyWarning => new ActionCommand(OnBtnEarlyWarningClicked);
        /// <summary>
        /// 预警记录
        /// </summary>
        /// <param name="isAlter"></param>
#if false // another version's public-health warning (BelviVexZPHLevelEarlyWarningRecordRequest exists nowhere and AreaCommanUtil.EarlyWarning takes no such request); the warning button runs the program's DiaoYongYiqian (.13)
        private async void EarlyWarning(bool isAlter = false)
        {
            if (AreaCommanHealth == null)
                return;
            // This uses the same 健为数字 rule as blood-pressure filing: skip silently, or confirm
            // before an edit.
            if (HospitalCodeUtil.健为数字.Equals(AreaCommanHealth.Szxy))
            {
                if (isAlter)
                {
                    if (WdWinUtils.WinConfirm("本次操作只针对示例街道卫生院有效！", "电子病历提醒") == false)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            var obj = new BelviVexZPHLevelEarlyWarningRecordRequest();
            obj.Dah = AreaCommanHealth.Dah;
            // The warning date always comes from the patient record's time, even for a newly added
            // patient.
            obj.Fbrq = DateTimeUtil.GetNowDate((DateTimeUtil.GetModelTime(patientInfo)).Value.ToString(DateTimeUtil.DateFormatShort)).ToString(DateTimeUtil.DateFormatShort);
            obj.Jzjgmc = RenneZa.His.Common.His.his.HospitalName;
            obj.Jzks = RenneZa.His.Common.His.his.DepartmentName;
            if (AreaCommanUtil.EarlyWarning(obj))
            {
                if (isAlter == true)
                {
                    Messager?.Success("预警修改成功!");
                }
            }
            return;
        }
#endif

        /// <summary>
        /// 创建临时档案命令
        /// </summary>
        public ICommand CommandCreateTempHistory => new ActionCommand(OnBtnUpdateRecordClicked);
        /// <summary>
        /// 广州健康码病人备案接口
        /// </summary>
        /// <param name="obj"></param>
        internal async void GzHealthCodeRegister(object obj)
        {

        }
        #region 私有方法
        /// <summary>
        /// 病人快速挂号
        /// </summary>
        /// <param name="param"></param>
#if false // nothing calls it; AddPatient exists nowhere
        private void 病人快速挂号(object param)
        {
            try
            {
                ////寻找病人
                MzJiuZhenPatientRecFgm MzJiuZhenPatientRecFgmDocView = new MzJiuZhenPatientRecFgm();
                // The ID number is the preferred search key. The name is used only when Zjhm is
                // null or empty.
                MzJiuZhenPatientRecFgmDocView.Model.Keywords = string.IsNullOrEmpty(Zjhm) ? SickName: Zjhm;
                MzJiuZhenPatientRecFgmDocView.Model.Init();
                FragmentDialogWindow MzJiuZhenPatientRecFgmDialogWindow = new FragmentDialogWindow(MzJiuZhenPatientRecFgmDocView, null);
                // A patient is added only if the dialog returns true and a row is selected.
                // Cancelling or closing adds nothing.
                bool? dialogResult = MzJiuZhenPatientRecFgmDialogWindow.ShowDialog();

                //不为空
                if (dialogResult == true)
                {
                    if (MzJiuZhenPatientRecFgmDocView.Model.SelectedDataItem == null)
                        return;

                    AddPatient(MzJiuZhenPatientRecFgmDocView.Model.SelectedDataItem);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the search or add is shown as a warning instead of being thrown.
                Messager?.Warning(ex.Message);
            }
        }
#endif

        /// <summary>
        /// 权限查询函数
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private bool Pred(KeyValuePair<object, object> t) => t.Key.ToString() == nameof(patientInfo) && t.Value == patientInfo;
        /// <summary>
        /// 权限查询函数
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private bool Pred2(KeyValuePair<object, object> t) => t.Key.ToString() == nameof(patientInfo);
        #endregion

        #region ICD
        /// <summary>
        /// 上移执行
        /// </summary>
        /// <param name="item"></param>
        internal void OnCommandMoveUp(object item)
        {
            int index = ICDList.IndexOf((MzDiagRecord)item);
            // The first diagnosis cannot move up; the list order is the diagnosis order.
            if (index > 0)
                ICDList.Move(index, index - 1);
        }

        /// <summary>
        /// 下移执行
        /// </summary>
        /// <param name="item"></param>
        internal void OnCommandMoveDown(object item)
        {
            int index = ICDList.IndexOf((MzDiagRecord)item);
            // The last diagnosis cannot move down.
            if (index < ICDList.Count-1)
                ICDList.Move(index, index + 1);
        }
        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public PatientInfoViewModel()
        {
        }
    }
}
