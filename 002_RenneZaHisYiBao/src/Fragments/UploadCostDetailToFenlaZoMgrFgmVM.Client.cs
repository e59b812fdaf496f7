/*
 * Builds upload payloads of cost-detail rows for a patient visit, with one method for outpatient
 * and one for inpatient visits. Each method fetches rows through FenlaZoApi.getCostdetailsByJzlsh,
 * wraps each row in a YjUploadMode keyed by its "zhuanyongid" value, and returns the list under
 * "costs". Only the outpatient path rewrites department codes before wrapping.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using System.Net.Http;
using System.Web;
using Newtonsoft.Json;
using BribeFen;
using RenneZa.His.YiBao.Model;
using RenneZa.Emr.Models;
using System.Windows;
using RenneZa.Controls;
using System.Threading.Tasks;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;
using System.Collections.Generic;
using System.Dynamic;
using YjUploadMode = RenneZa.His.YiBao.Fragments.YjUploadMode;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.His.Api;
using System.Windows;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Service;
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;
using RenneZa.Common.Fragments;
using System.Web;
#endregion

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    ///  上传项目明细贵州省
    ///</summary>

    public partial class UploadCostDetailToFenlaZoMgrFgmVM
    {

       /// <summary>
        ///门诊费用上传
        /// </summary>
        /// <param name="patient">就诊对象</param>
        public async Task<Dictionary<string, object>> uploadOutCostDetail(dynamic patient)
        {
            // Passes caseKind as an int; the inpatient call leaves it out.
            var details = await FenlaZoApi.getCostdetailsByJzlsh(Common.His.his.HospitalCode, patient.caseNumber, patient.medapplynum, (int)patient.caseKind);
            // A null result becomes an empty list, so the method returns "costs" with no entries.
            List<object> list = details ?? new List<object>();
            var listYbData = new List<YjUploadMode>();
            foreach (dynamic item in list)
            {
                IDictionary<string, object> itemDic = (IDictionary<string, object>)item;
                // Overwrites the department fields in the same row dictionary with their codes
                // from FindDeptYBCodeById, so the wrapped row carries the converted values.
                itemDic["ksbm"] = HisUtils.FindDeptYBCodeById(itemDic["ksbm"]?.ToString());
                itemDic["zxks"] = HisUtils.FindDeptYBCodeById(itemDic["zxks"]?.ToString());
                // Throws if "zhuanyongid" is missing, null or not a whole number, which stops the
                // whole upload list from being built.
                long id = long.Parse(itemDic["zhuanyongid"].ToString());
                // The row goes in under the key "costDetaile" with ApplyKind 1, the same as in the
                // inpatient method.
                listYbData.Add(new YjUploadMode() { ApplyId = id, ApplyKind =1,
                    Data = new Dictionary<string, object>() { ["costDetaile"] = itemDic }});
            }
            return new Dictionary<string, object> { ["costs"] = listYbData };
        }
        
        /// <summary>
        ///住院费用上传
        /// </summary>
        /// <param name="patient">就诊对象</param>
        public async Task<Dictionary<string, object>> uploadInpatientCostDetail(dynamic patient)
        {
           
           var details = await FenlaZoApi.getCostdetailsByJzlsh(Common.His.his.HospitalCode, patient.caseNumber, patient.medapplynum);
            // Results that are null or not a List<object> both become an empty list.
            var list = details as List<object> ?? new List<object>();
            var listYbData = new List<YjUploadMode>();
            foreach (dynamic item in list)
            {
                // The dynamic conversion fails at runtime for any row that is not a string-keyed
                // dictionary.
                IDictionary<string, object> itemDic = item;
                long id = long.Parse(itemDic["zhuanyongid"].ToString());
                listYbData.Add(new YjUploadMode() { ApplyId = id, ApplyKind =1,
                    Data = new Dictionary<string, object>() { ["costDetaile"] = itemDic }});
            }
            return new Dictionary<string, object> { ["costs"] = listYbData };
        }
    }
}
