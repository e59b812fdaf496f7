/*
 * Fetches tracing-code records for one record held as a dynamic object and stores the results back
 * on that object. LoadTracingCode builds a request body from the record's fields, some of them
 * read by runtime name through GetRecValue. It awaits ListYbUploadXiaoShouTracingCode and then
 * writes list and a summary msg onto the same record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<Object>
    {
        private async Task LoadTracingCode(string mzOrZy, dynamic rec)
        {
            // A record whose list is already filled is not queried again; a null result resets
            // list so a later call can retry.
            if (rec == null || rec.list != null)
            {
                return;
            }
            Dictionary<string, object> rqBody = new Dictionary<string, object>();
            rqBody.Add("fixmedins_code", RenneZa.His.Common.His.his.HospitalCode);
            rqBody.Add("begndate", rec.yl_gzdj_start_dt);
            rqBody.Add("enddate", rec.yl_gzdj_end_dt);
            rqBody.Add(StringTable.StringLookup.Lookup(409048), GetRecValue(rec, StringTable.StringLookup.Lookup(410510)));
            rqBody.Add(StringTable.StringLookup.Lookup(411416), GetRecValue(rec, StringTable.StringLookup.Lookup(234350)));
            // Appending an empty string lets both numeric and string ids parse; non-numeric text
            // makes long.Parse throw.
            rqBody.Add("mdtrt_id", long.Parse(rec.mdtrt_id + ""));
            rqBody.Add("delete_flag", mzOrZy);
            // A negative looked-up value selects the first string, anything else the second.
            rqBody.Add(StringTable.StringLookup.Lookup(411496), GetRecValue(rec, StringTable.StringLookup.Lookup(413034)) < 0 ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798));
            rqBody.Add("addrCodeNo", GetRecValue(rec, StringTable.StringLookup.Lookup(411454)));//就诊地NO
            var dat = await RaldaVioYbApi.ListYbUploadXiaoShouTracingCode(rqBody);
            if (dat != null)
            {
                foreach (dynamic item in dat)
                {
                    item.selected = false;
                }
                rec.list = dat;
                var ls = dat.Select(m => (string)((dynamic)m).enroll_code).ToList();
                string more = "";
                // For example, 8 records give "查询8条记录", five codes, then "等记录".
                if (ls.Count() > 5)
                {
                    ls = ls.GetRange(0, 5);
                    more = "等记录";
                }
                rec.msg = $"查询{dat.Count}条记录" + String.Join(",", ls) + more;
            }
            else
            {
                rec.msg = "";
                rec.list = null;
            }
        }

        private static dynamic GetRecValue(object target, string name)
        {
            // Reads a member whose name is chosen at run time, like rec.name with a variable name.
            var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, name, typeof(LiaoNingListViewModel), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }
    }

}
