using System;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Util;
using RenneZa.ThirdParty.Api;
using RenneZa.Calling;
using RenneZa.Calling.Core;
using Console = System.Console;
using RenneZa.Common.Controls;
using RenneZa.His.YiBao;
using System.Windows;
using RenneZa.DocView;
using RenneZa.His.Models;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
#if false // repeat: IsJiZhen/IsFuZhen are built from PatientInfoViewModel.cs (notifying properties)
        /// <summary>
        ///  是否急诊
        /// </summary>
        public bool IsJiZhen { get; set; }

        /// <summary>
        /// 是否复诊
        /// </summary>
        public bool IsFuZhen { get; set; }
#endif

        /// <summary>
        /// Copies the selected registration into the panel fields and returns without changes when
        /// patientInfo is null. The visit data for registerId is loaded last.
        /// </summary>
        public async Task LoadPatientInfo()
        {
            if (patientInfo == null) return;
            this.personCode = patientInfo.personCode;

            //是否复诊
            string str_contactDistinctionId = patientInfo.contactDistinctionId;
            // The id is compared as text with the enum's integer value, so a null id gives false.
            IsFuZhen = string.Equals(str_contactDistinctionId, ((int)ContactDistinctionEnum.FuZhen).ToString());

            //是否急诊
            string isEmergencyStr = patientInfo.isEmergency;
            // Same text comparison as the return-visit flag; any other value, including null,
            // means not emergency.
            IsJiZhen = string.Equals(isEmergencyStr, Constant.TRUE);

            //病人类型
            SelBrlxIndex = (BrlxDict.ToList().FindIndex(kvp => kvp.Key == patientInfo.patientType));

            SelDjlxValue = patientInfo.registerGradeCode;

            this.YiLiaoZhenHao = patientInfo.outpatientNum;

            this.SickName = patientInfo.personName;

            SelSexIndex = (SexDict.ToList().FindIndex(kvp => kvp.Key == patientInfo.sex));

            this.SickAge = patientInfo.ageStr;

            SelNldwIndex = NldwDict.ToList().FindIndex(kvp => kvp.Key == patientInfo.ageUnitCode);
            // An age unit code missing from NldwDict falls back to the first entry, so this index
            // is never -1.
            if (SelNldwIndex < 0)
            {
                SelNldwIndex = 0;
            }

            // The long format is used only when ShowHHMMSS is set.
            this.FaBingRiQi = DateTimeUtil.GetDateTime(patientInfo.onSetTime, ShowHHMMSS ? DateTimeUtil.DateFormatLong : DateTimeUtil.DateFormatShort);

            SelZjlxIndex = ZjlxDict.ToList().FindIndex(kvp => kvp.Key == patientInfo.certificateType);

            this.Zjhm = patientInfo.certificateNum;

            this.Csrq = DateTimeUtil.GetDateTime(patientInfo.birthday, DateTimeUtil.DateFormatShort);

            this.Lxr = patientInfo.contactName;

            this.Lxdh = patientInfo.contactTel;

            this.Jtdz = patientInfo.contactAddress;

            this.SelWorkUnit = patientInfo.companyName;

            // 职业
            SelZhiYeIndex = (ZhiYeDict.ToList().FindIndex(kvp => kvp.Key == patientInfo.professionId));

            // 籍贯
            this.NativePlace = patientInfo.nativePlaceName;

            // 婚姻
            SelHunYinIndex = (HunYinDict.ToList().FindIndex(kvp => kvp.Key == patientInfo.maritalStatus));

            // Notes are reset so text from the previous registration does not carry over.
            this.ChuLiYiJian = "";
            this.ZhuYaoZhengZhuang = "";
            this.ZhenDuanMiaoSu = "";
            this.BingShi = "";
            this.JiWangShi = "";
            this.TiJian = "";

            // 慢性病
            this.ChronicDiseaseCode = patientInfo.chronicDiseaseCode;
            this.ChronicDiseaseName = patientInfo.chronicDiseaseName;

            this.GesoVal = patientInfo.gesoVal;

            // Built from the two values just set, so it matches them.
            dynamic chronicDisease = new ExpandoObject();
            chronicDisease.ChronicDiseaseCode = this.ChronicDiseaseCode;
            chronicDisease.ChronicDiseaseName = this.ChronicDiseaseName;
            this.SelChronicDisease = chronicDisease;

            // When a code is null or empty, its property keeps its earlier value.
            if (!string.IsNullOrEmpty(patientInfo.professionId?.ToString()))
            {
                this.SelZhiYeValue = patientInfo.professionId.ToString();
                SelZhiYeIndex = ZhiYeDict.ToList().FindIndex(kvp => kvp.Key == patientInfo.professionId);
            }

            if (!string.IsNullOrEmpty(patientInfo.participantCode?.ToString()))
            {
                this.ParticipantCode = patientInfo.participantCode?.ToString();
            }

            if (!string.IsNullOrEmpty(patientInfo.countryCode?.ToString()))
            {
                this.CountryCode = patientInfo.countryCode?.ToString();
            }

            if (!string.IsNullOrEmpty(patientInfo.ethnicGroupCode?.ToString()))
            {
                this.EthnicGroupCode = patientInfo.ethnicGroupCode?.ToString();
            }

            await LoadCaseRecAsync(patientInfo.registerId.ToString());
        }
    }
}
