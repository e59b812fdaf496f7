/*
 * Event handlers for the patient-info view. A card read fills the form fields and remembers the
 * reader port, and in insurance mode it may also pick a patient type and read patient data. Three
 * handlers make sure AreaCommanHealth is loaded through AreaCommanHealthReqAsync before they open
 * the health fragment, record blood pressure or run the early-warning call. The record-update
 * handler builds a resident request from the form fields and fixed defaults, then passes it to
 * AreaCommanUtil.CreateTempHistory.
 */
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.YiBao.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Common.HisCache;
using RenneZa.ThirdParty.Interface.YST;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request;


namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// 看诊界面-病人基本信息界面-ViewModel
    /// </summary>
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
        #region 界面操作

        private void OnBtnReadIdCardClicked(IdCardInfo cardInfo, int port)
        {
            SickName = cardInfo.Name;
            SelSexValue = cardInfo.SexCode;
            Csrq = cardInfo.Birth;
            Zjhm = cardInfo.IDC;
            Jtdz = cardInfo.Address;
            // A clipboard failure is swallowed so the success message and the port and insurance
            // steps below still run.
            try
            {
                System.Windows.Clipboard.SetText(cardInfo.IDC);
            }
            catch
            {

            }
            Messager.Info("读取成功!");

            // Any exception from saving the port or from the insurance lookup is swallowed, and
            // the user gets no message about it.
            try
            {
                // Stores the port that produced this successful read under "IdCardReaderComPort".
                HisConfiguration.SetConfig("IdCardReaderComPort", port);

                if (IsExeYb)
                {
                    string brlx = "";
                    // Takes the first patient type whose number YBCommUtil.IsYbPatient
                    // accepts. If none matches, the patient type is left unchanged and
                    // ReadPatientInfo is not called.
                    foreach (dynamic item in CommDataCache.BingRenType)
                    {
                        if (YBCommUtil.IsYbPatient(NumberUtil.ToInt(item.LbBh)))
                        {
                            // Concatenating with an empty string turns the dynamic LbBh value into
                            // a string.
                            brlx = item.LbBh + "";
                            break;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(brlx))
                    {
                        SelBrlxValue = brlx;
                        ReadPatientInfo();
                    }


                }
            }
            catch
            {

            }
        }

        private void OnBtnUploadPatientInfoClicked(object param)
        {
            // The health record is requested only when it is missing. The second check re-reads
            // the field after that call, so the fragment opens only if it is non-null at that
            // point.
            if (AreaCommanHealth == null)
            {
                AreaCommanHealthReqAsync(true);
            }
            if (AreaCommanHealth != null)
            {
                HealthInfoFragment worder = new HealthInfoFragment(AreaCommanHealth);
                Window.FragmentStackPush(new FragmentHolder(worder, false), -1);

            }
        }

        private void OnBtnBloodPressureClicked(object param)
        {
            // The same load-then-recheck pattern is used here; when the record is still null, an
            // alert is shown instead.
            if (AreaCommanHealth == null)
            {
                AreaCommanHealthReqAsync(true);
            }
            if (AreaCommanHealth != null)
            {
                BloodPressure(true);
            }
            else
            {
                WdWinUtils.Alert("错误", "请保存基本信息后再进行血压录入");
            }
        }

        private void OnBtnEarlyWarningClicked(object param)
        {
            // The same load-then-recheck pattern is used before the early-warning call.
            if (AreaCommanHealth == null)
            {
                AreaCommanHealthReqAsync(true);
            }
            if (AreaCommanHealth != null)
            {
                DiaoYongYiqian(true);
            }
            else
            {
                WdWinUtils.Alert("错误", "请保存基本信息后再进行血压录入");
            }
        }

        private void OnBtnUpdateRecordClicked(object param)
        {
            BelviVexZPHResidentInfoAddToDocRequest areaData = new BelviVexZPHResidentInfoAddToDocRequest();
            areaData.XM = SickName;
            areaData.LXDH = Lxdh;
            areaData.JDR = Common.His.his.UserName;
            areaData.ZRYS = Common.His.his.UserName;
            // In add mode the build date is today's date. Otherwise it is the stored JDRQ of
            // patientInfo, reformatted to DateFormatLong.
            if (OptType == PatientInfoWindow.ADD)
            {
                areaData.JDRQ = DateTimeUtil.GetNowDate("yyyy-MM-dd").ToString(DateTimeUtil.DateFormatLong);
            }
            else
            {
                areaData.JDRQ = DateTimeUtil.GetDateTime(patientInfo.JDRQ?.ToString()).ToString(DateTimeUtil.DateFormatLong);
            }
            areaData.XB = SelSexValue;
            areaData.CSRQ = Csrq.ToString(DateTimeUtil.DateFormatLong);
            areaData.SFZH = Zjhm;
            areaData.BRDH = Lxdh;
            areaData.LXRXM = Lxr;
            // The remaining coded fields are filled with fixed defaults rather than form values.
            areaData.CZLX = "2001";
            areaData.MZ = "0";
            areaData.XX = "0";
            areaData.RHYX = "0";
            areaData.WHCD = "0";
            areaData.ZY = "0";
            // Uses GuoMingShi when it is non-empty, and "0" otherwise.
            areaData.YWGMS = string.IsNullOrEmpty(GuoMingShi) ? "0" : GuoMingShi;
            areaData.YWGMSQT = "0";
            areaData.YCBS = "0";
            areaData.YCBSQT = "无";
            areaData.GXY = "0";
            areaData.TNB = "0";
            areaData.YCF = "0";
            areaData.ET = "0";
            areaData.FJH = "0";
            areaData.JSB = "0";
            areaData.XSE = "0";
            areaData.JDDW = Common.His.his.HospitalName;
            areaData.JZKSMC = Common.His.his.DepartmentName;
            var zdmc = "";
            // Joins the ICD names with "|". Names A and B give "A|B", and an empty ICDList gives
            // "".
            foreach (var icd in ICDList)
            {
                if (zdmc.Length > 0)
                {
                    zdmc += "|";
                }
                zdmc += icd.IcdName;
            }
            areaData.ZDMC = zdmc;
            areaData.XZZ = Jtdz;


            // The success message appears only when CreateTempHistory returns true. On false
            // nothing is shown, and Messager?. skips the message if Messager is null.
            if (AreaCommanUtil.CreateTempHistory(areaData, true))
            {
                Messager?.Success("修改成功：表单已暂停保存");
            }
        }
        #endregion
    }
}
