/*
 * Builds a patient's cost-detail upload parameters: it queries the visit's rows, rewrites each
 * row's organization and department fields in place, and returns the wrapped rows under "items".
 */
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;
using Newtonsoft.Json.Linq;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 费用明细上传
    /// </summary>
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        public async Task<Dictionary<string, object>> GetItemsParamAsync(dynamic patient)
        {
            List<YjUploadMode> list = new List<YjUploadMode>();
            // A null query result becomes an empty list, so the method then returns an empty items
            // list instead of failing.
            List<dynamic> data = await FenlaZoApi.HisQueryByFunId(((His.Common.His)His.Common.His.his).HospitalCode, patient.Id, patient.PatientId, (int)patient.VisitId) ?? new List<dynamic>();
            foreach (IDictionary<string, object> dy in data)
            {
                dy["HOSPITAL_CODE"] = ((His.Common.His)His.Common.His.his).OrganizationCode;
                dy["HOSP_NAME"] = ((His.Common.His)His.Common.His.his).CountryOrgName;
                // Both department fields are replaced with codes looked up from their stored ids;
                // a missing value is passed on as null.
                dy["DEPT_CODE"] = HisUtils.FindDeptYBCodeById(dy["DEPT_CODE"]?.ToString());
                dy["PERFORMED_BY"] = HisUtils.FindDeptYBCodeById(dy["PERFORMED_BY"]?.ToString());
                // A BILL_ID that is missing, null or not a whole number makes this line throw,
                // ending the whole build.
                long applyId = long.Parse(dy["BILL_ID"].ToString());
                list.Add(new YjUploadMode { ApplyId = applyId, ApplyKind = 2, Data = new Dictionary<string, object> { { "data", dy } } });
            }
            return new Dictionary<string, object>
            {
                {
                    "items", list
                }
            };
        }
    }
}
