/*
 * Fetches a patient's fee detail list through the FenlaZo API and tidies each entry before
 * returning the response. The request sends the hospital code and the patient's HospitalizedRecord
 * and Id. The list under "nhSerilDtoList" is walked once: department names come from the local
 * department cache, and blank sll, lsje and dj fields are set to "0".
 */
#pragma warning disable 618

#pragma warning disable 168
#pragma warning disable 219
namespace RenneZa.His.YiBao.Fragments
{
    using Model;


    using RenneZa.Common.Fragments;
    using RenneZa.Emr.Models;
    using RenneZa.His.Common;
    using RenneZa.His.Common.HisCache;

    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;
    using System.Windows;

    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        

        public async

        System.Threading.Tasks.Task<Dictionary<string, object>> mayStart(dynamic patient)
        {
            Dictionary<string, object> result = await RenneZa.Api.V2.His.Api.FenlaZoApi.获取腾飞医疗信息(((His)His.his).HospitalCode, patient.HospitalizedRecord, patient.Id);

            dynamic details = result["nhSerilDtoList"];

            var departments = LocalCachedQuery<CachedDepartment>.New().Query();

            var jx_map = this.jx_map.ToList();

            foreach (var item in details)
            {
                // Find returns the first cached department whose NhCode equals kdks, or null when
                // none matches; in that case kdks and kdksmc are left as they came.
                CachedDepartment department = departments.Find(it => it.NhCode == item.kdks);

                if (department != null)
                {
                    item.kdks = department.NhCode;
                    item.kdksmc = department.NhName;
                }

                var sll = item.sll;
                // A null value, or one whose text is empty, becomes the string "0", while
                // whitespace-only text is kept. lsje and dj below follow the same rule.
                if (string.IsNullOrEmpty(sll?.ToString()))
                {
                    item.sll = "0";
                }

                var lsje = item.lsje;
                if (string.IsNullOrEmpty(lsje?.ToString()))
                {
                    item.lsje = "0";
                }

                var dj = item.dj;
                if (string.IsNullOrEmpty(dj?.ToString()))
                {
                    item.dj = "0";
                }
            }

            return result;
        }
    }
}
