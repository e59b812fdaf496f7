using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.His.Api;
using System.Threading.Tasks;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
#if false // another version's list hook (ListViewModel has no List) reading a 'rec' this class never declares; the record's codes load through TraceCodeToAli (.11)
        public async override Task List()
        {
            // A non-null tracingCodeList means the codes were already fetched, so the service is
            // queried only once per record.
            if (rec == null || rec.tracingCodeList != null)
            {
                return;
            }
            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("hospitalCode", His.Common.His.his.HospitalCode);
            args.Add("patientMedicalRecord", rec.clinicNoZy);
            args.Add("patientName", rec.name);
            args.Add("patientSex", rec.sex);
            args.Add("patientPhone", rec.mobileTel);
            // The identity is sent as given, as text.
            args.Add("patientIdentityCard", rec.identity + "");
            args.Add("applyId", mzOrZy);
            // A negative quantity marks the record as a return.
            args.Add("isReturn", rec.quantity < 0 ? "1" : "0");
            args.Add("deptCode", rec.deptCode);
            args.Add("medicalType", rec.medicalType);
            args.Add("visitType", rec.mzOrZy_Name);

            List<object> tracingList = await AliHealthTraceCodeApi.ListTracingCode(args);

            if (tracingList != null)
            {
                rec.tracingCodeList = tracingList;
                // Each returned item must have a codeId that casts to string, or the dynamic
                // binder throws. The query runs again for both Count and Join.
                var traceCodes = tracingList.Select(m => (string)((dynamic)m).codeId);
                // Duplicates count once here but not in the summary: codes A, A, B give 2 here and
                // 3 in info.
                rec.tracingMedicalCodeList = traceCodes.Distinct().Count();
                rec.info = string.Format("{0}보다를 조회하는 데 성공했습니다。", tracingList.Count) + string.Join(",", traceCodes);
            }
            else
            {
                // Resetting tracingCodeList to null lets the next List call query again.
                rec.info = "";
                rec.tracingCodeList = null;
                rec.tracingMedicalCodeList = 0;
            }
        }
#endif
    }
}
