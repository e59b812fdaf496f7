/*
 * Builds the patient-level dictionary for the Heilongjiang regulation audit by copying fields from
 * the insurance patient and visit records into fixed keys. It computes the age from the birth date
 * and nests the result of GetEncounterDtos, passing it every argument it received.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang
{
    /// <summary>
    /// 黑龙江法规审查插件
    /// </summary>
    public partial class HljSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// Member lookups on the dynamic arguments are bound at run time, so key values take
        /// whatever types those fields hold.
        /// </summary>
        private Dictionary<string, object> GetPatientDtos(dynamic ybPatientInfo, dynamic jiuZhenInfo, dynamic dateilLst, dynamic diagRecLst, string trigScen, int mzOrZy)
        {
            var patientDto = new Dictionary<string, object>
            {
                {"admId",ybPatientInfo.CJFS},//入院登记流水号
                {"cardNo",ybPatientInfo.BRGMSFZH},//身份证号
                {"age",GetAgeFromBirthDate((DateTime)DateTimeUtil.GetDateTime(ybPatientInfo.CSRQ)).ToString()},//年龄
                {"admDatetime",DateTimeUtil.GetDateTime(ybPatientInfo.KZRQ).ToString(DateTimeUtil.DateFormatShort)},//医疗业务日期
                {"patName",ybPatientInfo.BRXM},//病人姓名
                {"balanceType",jiuZhenInfo.JSDH?.ToString()},  //结算单号
                {"encounterDtos",GetEncounterDtos(ybPatientInfo, jiuZhenInfo, dateilLst, diagRecLst, trigScen, mzOrZy)},
            };
            return patientDto;
        }

        private static int GetAgeFromBirthDate(DateTime birthDate)
        {
            var today = DateTime.Today;
            int age = today.Year - birthDate.Year;
            // Lowers the year difference when this year's birthday is still ahead: someone born in
            // June and checked in March, 24 calendar years later, gets 23.
            if (birthDate.Date > today.AddYears(-age)) age--;
            return age;
        }
    }
}
