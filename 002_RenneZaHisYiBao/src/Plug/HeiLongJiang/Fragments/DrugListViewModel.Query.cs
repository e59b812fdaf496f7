/*
 * Fetches records through YbApi._3303, checks each one in turn against a compliance configuration
 * loaded from the fragment store, tags it pass or fail, and returns one page of the failed records
 * plus selected passed ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json.Linq;
using BribeFen;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        public override async Task<Paged<object>> Query(Dictionary<string, object> data, int size, int page)
        {
            var recList = await (MgrPanelVm as MgrPanelVm).YbApi._3303(data);
            Paged<object> pg = new Paged<object>();

            JObject jos = null;
            var regCheckObj = Core.Fragments.GetObject(Core.Env.COMMON_SVC + "" + Core.Consts.AdviceHyComplianceUrl);
            if (regCheckObj != null)
            {
                jos = (JObject)regCheckObj;
            }

            // The counter is one-based, so the third of ten records reads 3/10.
            Action<int, object> showProgress = (index, rec) => ((ViewModel)MgrPanelVm).Loading?.Show($"正在执行合规校验，{index + 1}/{recList.Count}");

            for (int i = 0; i < recList.Count; i++){
                var rec = recList[i];
                showProgress(i, rec);
                var whether = await Core.Api.ComplianceCheck((Model.EMR.YB13902_1402Model)rec.dyrymxjgx_list, jos, Core.Env.AdviceHospital);
                // A null check result counts as a failure, just like false.
                if(!(whether ?? false))
                {
                    rec.hyresult = "fail";
                    // When no configuration object was found, jos is null and the message becomes
                    // an empty string.
                    rec.hymessage = jos?["complianceTips"] + "";
                }
                else
                {
                    rec.hyresult = "pass";
                }
            }
            // Because && binds tighter than ||, every failed record is kept, and a passed record
            // is kept only when IsOk is "1" and Status is null or 0; a passed record with Status 2
            // is dropped.
            pg.rows = recList.Where(t => t.hyresult.Equals("fail") || (t.IsOk == "1" && (t.Status == null || t.Status == 0)) && t.hyresult.Equals("fail")==false).ToList();
            return pg;
        }
    }
}
