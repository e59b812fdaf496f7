/*
 * Fetches tracing codes for one dynamic record through a remote list call and stores both the raw
 * list and a count-prefixed text summary back on the record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class PatientUploadViewModel : ListViewModel<object>
    {
        public async void Init(dynamic rec, string registerId, string mzOrZy)
        {
            // A non-null CodeList means codes were already fetched, so the remote call is skipped.
            if (rec == null || rec.CodeList != null)
            {
                return;
            }

            var args = new Dictionary<string, object>();
            args.Add("hospital_code", RenneZa.His.Common.His.his.HospitalCode);
            args.Add("register_id", registerId);
            args.Add("client_code", rec.client_code);
            args.Add("yb_org_code", rec.yb_org_code);
            args.Add("branch_yb_org_code", rec.branch_yb_org_code);
            args.Add("client_user_code", rec.client_user_code);
            args.Add("business_type", mzOrZy);
            // A negative quantity sends flow state 1; otherwise it sends 0.
            args.Add("yb_flow_state", rec.quantity < 0 ? "1" : "0");

            var ret = await FenlaZoApi.ListYbUploadXiaoShouTracingCode(args);
            if (ret != null)
            {
                rec.CodeList = ret;
                IEnumerable<string> codes = ret.Select(code => (string)Convert.ToString(code));
                // For two codes A and B, this gives 2:A,B.
                rec.Code = string.Format("{0}:", ret.Count) + string.Join(",", codes);
            }
            else
            {
                // A null result resets both fields, so a later Init call tries again.
                rec.Code = "";
                rec.CodeList = null;
            }
        }
    }
}
