/*
 * Fetches an inpatient's charge items for the current hospital and prepares each one in place.
 * Each item's department code and name are mapped through the locally cached department list, and
 * blank fields get defaults. The fetched dictionary is then handed back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.His;
using RenneZa.Api.V2.His.Api;

using RenneZa.His.Models;


using RenneZa.His.YiBao.Model;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Formatting = Newtonsoft.Json.Formatting;


namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM:RenneZa.Common.Fragments.ListViewModel<object>,IYbProcessMessage
    {

        public async Task<Dictionary<string, object>> UploadCostDetailToYBServer(dynamic patient)
        {
 
            // The patient is dynamic, so InpatientNo and RecordID are resolved at run time, and a
            // missing member throws only when this line runs.
            Dictionary<string, object> result = await FenlaZoApi.GetChargeItemsList(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.InpatientNo, patient.RecordID);

            dynamic list = result["items"];
            // The department cache is queried once, before the loop, and reused for every item.
            var departments = LocalCachedQuery<CachedDepartment>.New().Query();

            jx_map.ToList();

            foreach (var item in list)
            {
                // This takes the first department whose HisCode equals the item's dept_code, or
                // null when none matches.
                var department = departments.Find((a)=> {

                    return a.HisCode == item.dept_code;
                   
                });

                // An item with no matching department keeps its original code and name.
                if(department != null)
                {

                    item.dept_code = department.NhCode;
                    item.dept_name = department.NhName;
                }

                // The ?. makes a null field count as empty, so null and "" are both replaced.
                if (string.IsNullOrEmpty(item.charge_item_name?.ToString()))
                {
                    item.charge_item_name = "";
                }

                if (string.IsNullOrEmpty(item.dt_code?.ToString()))
                {

                    item.dt_code = "";

                }
             
                if (string.IsNullOrEmpty(item.interior_code?.ToString()))
                {

                    item.interior_code = "";
                }

                if (string.IsNullOrEmpty(item.bill_code?.ToString()))
                {

                    item.bill_code = "";
                }


                if (string.IsNullOrEmpty(item.charge_item_code?.ToString()))
                {

                    item.charge_item_code = "";
                }

                if (string.IsNullOrEmpty(item.fee_type?.ToString()))
                {

                    // Only fee_type, charge_item_unit and hstjzfbz get non-empty defaults; the
                    // other fields become "".
                    item.fee_type = "360";
                }

                if (string.IsNullOrEmpty(item.yblx?.ToString()))
                {
                    item.yblx = "";
                  
                }

                if (string.IsNullOrEmpty(item.charge_item_unit?.ToString()))
                {

                    item.charge_item_unit = "次";
                }

                if (string.IsNullOrEmpty(item.hstjzfbz?.ToString()))
                {

                    item.hstjzfbz = "0";
                }
            }
            // The same dictionary is returned, holding the items as changed by the loop.
            return result;
        }
    }
}
