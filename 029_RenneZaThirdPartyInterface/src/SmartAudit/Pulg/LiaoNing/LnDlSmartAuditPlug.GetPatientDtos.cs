/*
 * Maps dynamic insurance patient and visit records into a PatientDtos for the audit request,
 * copying identity fields directly and passing all the same inputs on to GetEncounterDtos to build
 * the encounter list.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.Common.Util;
using System.Runtime.CompilerServices;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    partial class LnDlSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// The attribute stops the JIT from inlining this method, so it keeps its own stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		
        private PatientDtos GetPatientDtos(dynamic ybPatientInfo, dynamic jiuZhenInfo, dynamic dateilLst, dynamic diagRecLst, string trigScen, string infno,int mzOrZy)
        {
            PatientDtos patientDtos = new PatientDtos();
            {
                // The null-conditional call leaves the property null when the source field is
                // null, instead of throwing.
                patientDtos.PatnId = (string)ybPatientInfo.refpsn_no?.ToString();
                patientDtos.PatnName = (string)ybPatientInfo.psn_name?.ToString();
                // Gender goes through an integer conversion before being turned back into text.
                patientDtos.Gend = (string)RenneZa.Common.Util.NumberUtil.ToInt(ybPatientInfo.gend).ToString();
                patientDtos.Brdy = (string)RenneZa.Common.Util.DateTimeUtil.GetDateTime(ybPatientInfo.brdy).ToString(RenneZa.Common.Util.DateTimeUtil.DateFormatShort); //生日
                patientDtos.Poolarea = (string)ybPatientInfo.poolarea?.ToString();
                patientDtos.CurrMdtrtId = (string)jiuZhenInfo.mdtrt_id?.ToString();
                patientDtos.FsiEncounterDtos = GetEncounterDtos(ybPatientInfo,jiuZhenInfo,dateilLst,diagRecLst, trigScen, infno, mzOrZy);
                // History is sent as an empty list rather than null.
                patientDtos.FsiHisDataDto = new List<object>();
                patientDtos.Infno = infno;
                patientDtos.TrigScen = trigScen;
            };
            return patientDtos;
        }
    }
}
