/*
 * Loads one page of patients that match the view model's filter properties for the current
 * hospital, and loads the records of a chosen patient. Both methods build a parameter dictionary,
 * await a query, and write the results into the view model's properties. Any exception is caught
 * and shown through ShowErrorMsg rather than passed to the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;

using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Api.V2;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.His.Common;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class PatientUploadViewModel : ListViewModel<object>
    {
        /// <summary>
        /// PageIndex, PageTotal and PatientList are only set after the call succeeds, so a failed
        /// request leaves the previous page's state in place.
        /// </summary>
        private async Task FindPatientData(int index)
        {
            var param = new Dictionary<string, object>
            {
                {"hospitalCode", RenneZa.His.Common.His.his.HospitalCode},
                {"startTime", Begin},
                {"endTime", End},
                {"key", Key},
                {"uploadStatus", UploadStatus},
                {"mzOrZy", OutpatientNo}
            };
            try
            {
                var r = await FenlaZoApi.ListYbUploadXiaoShouPatient(param, PageSize, index);
                PageIndex = index;
                PageTotal = r.Total;
                PatientList = r.DataList;
            }
            catch (Exception e)
            {
                ShowErrorMsg("发送错误：" + e.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it. A null patient clears RecList to an
        /// empty list rather than to null.
        /// </summary>
        private async void ListRecord(dynamic patient)
        {
            try
            {
                if (patient != null)
                {
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode);
                    // The patient is dynamic, so these members are looked up at runtime, and a
                    // missing member throws into the catch below.
                    param.Add("registerId", patient.register_id);
                    param.Add("mzOrZy", patient.mz_or_zy);
                    param.Add("aac002", HisUtils.GetYbCode());
                    // A page size of 99999 at index 0 asks for all records in one page.
                    var r = await DoQuery(param, 99999, 0);
                    RecList = r.DataList;
                }
                else
                {
                    RecList = new List<object>();
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("发送错误：" + e.Message, IconType.Error);
            }
        }
    }
}
