/*
 * Fills the patient-information form from an identity number or from a medical-insurance lookup.
 * When the ID number changes, it checks the number and derives age, age unit, birth date and sex
 * from it. For a new patient it then loads visit records, and it can also overwrite name, sex,
 * address and phone from the Guizhou health-code service. OnBridVerify reads the insurance patient
 * for the selected patient type, copies its fields into the form and loads visit records.
 */
using System;
using System.Dynamic;
using System.Runtime.CompilerServices;
using RenneZa.Calling.Core;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using System.Linq;
using RenneZa.His.YiBao.Util;
using RenneZa.Admin;
using RenneZa.His.YiBao.Service;
using RenneZa.ThirdParty.Api.GzHealthCode;
using RenneZa.Api.V2;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// 病人信息修改ViewModel
    /// </summary>
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 身份证号发生改变处理事件
        /// </summary>
        /// <param name="value">身份证号</param>
        public async void OnIDNoChanged(string value)
        {
            // A blank number clears only AreaCommanHealth; the other form fields keep their
            // values.
            if (String.IsNullOrWhiteSpace(value))
            {
                AreaCommanHealth = null;
            }
            else
            {
                var result = HisUtils.CheckIdentityCardNumber(value);
                if (result.IsSuccess == true)
                {
                    int ageUnit;
                    // GetBrAge returns the age and hands back its unit through ageUnit, which then
                    // selects the matching age-unit entry.
                    SickAge = HisUtils.GetBrAge(result.BirthDate, out ageUnit);
                    Csrq = DateTime.Parse(result.BirthDate);
                    // Keys are compared as strings, so ageUnit + "" turns the int unit into text;
                    // FindIndex gives -1 when nothing matches.
                    SelNldwIndex = NldwDict.ToList().FindIndex(x => Convert.ToString(x.Key) == ageUnit + "");
                    // Picks the first sex entry whose key contains the sex text from the ID check.
                    SelSexIndex = SexDict.ToList().FindIndex(it => Convert.ToString(it.Key).Contains(result.Sex));

                    if (OptType == PatientInfoWindow.ADD)
                    {
                        // Visit records are loaded here only when adding a patient.
                        await LoadJzRecAsync();
                    }
                }
                else
                {
                    AreaCommanHealth = null;
                }

                // This lookup runs whenever the number is not blank, even if the ID check failed,
                // and it queries with Zjhm rather than value.
                if (Common.His.his.IsGuiZhouHealthCode && IsEditing == false)
                {
                    var response = await HealthCodeUtil.FindGzHealthCodeById(Zjhm);
                    if (response != null)
                    {
                        SickName = response.Name;
                        SelSexIndex = SexDict.ToList().FindIndex(it => Convert.ToString(it.Key).Contains(response.Sex));
                        Jtdz = response.Address;
                        Lxdh = response.Mobilephone;
                    }
                }
            }
        }

        /// <summary>
        /// 按病人类型读取医保病人信息并获取历史登记信息
        /// </summary>
        private async void OnBridVerify()
        {
            // Parsed before the try block, so a non-numeric type is not shown through the alert
            // below.
            int patientType = int.Parse(SelBrlxValue);
            try
            {
                var isYbPatient = YBCommUtil.IsYbPatient(patientType);

                if (isYbPatient == true)
                {
                    // Non-local insurance patients are searched with YWLJ; all others use QBSS.
                    var context = new YBContext
                    {
                        [Constants.SearchType.TYPE] = IsNonlocalYb ? Constants.SearchType.YWLJ : Constants.SearchType.QBSS
                    };
                    ybPatientInfo = YBService.New(patientType, context, true)
                        .Input(InputProperty.XZ, Constants.SearchType.YWLJ)
                        .Input(InputProperty.IS_DIAG_VALID, true)
                        .GetPatient(null, null);

                    SickName = ybPatientInfo.Name;
                    SelSexIndex = SexDict.ToList().FindIndex(x => Convert.ToString(x.Key).Contains(ybPatientInfo.Sex));
                    SelZjlxIndex = ZjlxDict.ToList().FindIndex(x => Convert.ToString(x.Key).Contains("身份证"));
                    Csrq = ybPatientInfo.BirthDay;
                    Zjhm = ybPatientInfo.IDNo;
                    Jtdz = ybPatientInfo.Address;
                    // The contact is copied only if it passes the phone-number check; otherwise
                    // Lxdh keeps its previous value.
                    if (string.IsNullOrWhiteSpace(ybPatientInfo.Contact) == false
                        && HisUtils.IsPhoneNo(ybPatientInfo.Contact) == true)
                    {
                        Lxdh = ybPatientInfo.Contact;
                    }
                    YiLiaoZhenHao = ybPatientInfo.CardCode;

                    ChronicDiseaseCode = ybPatientInfo.ChronicDiseaseCode;
                    ChronicDiseaseName = ybPatientInfo.ChronicDiseaseName;
                    // Packs the code and name into an object with Key and Value members, which is
                    // what the chronic-disease selection receives.
                    dynamic chronicDiseaseOption = new ExpandoObject();
                    chronicDiseaseOption.Key = ChronicDiseaseCode;
                    chronicDiseaseOption.Value = ChronicDiseaseName;
                    SelChronicDisease = chronicDiseaseOption;

                    await LoadJzRecAsync();
                }
            }
            catch (Exception ex)
            {
                // A failure in the insurance lookup or in loading visit records is shown to the
                // user as an alert.
                WdWinUtils.Alert(ex.Message, "医保接口电子凭证登记");
            }
        }
    }
}
