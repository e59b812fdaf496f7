using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using DateTimeUtil = RenneZa.Common.Util.DateTimeUtil;
using System.Windows.Interop;
using System.Windows.Controls;
using System.IO.Compression;
using RenneZa.His.YiBao;
using RenneZa.Admin;
using System.Net.Http;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Emr;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's QueryJiuZhenDatas: nothing calls it; it names object.Id, which no part has
        /// <summary>
        /// Loads the patient list for the current tab and returns its first row, or null when there
        /// are no rows or the load fails.
        /// </summary>
        public async Task<object> QueryJiuZhenDatas(string patientCode)
        {
            // Loading is hidden in the finally block, so the indicator clears on early returns and
            // errors as well.
            Loading?.Show("");
            string queryKey = "";
            try
            {
                // Tab 0 delegates entirely to QueryHzDatas. A null result falls through to the
                // final return null.
                if (PatientTabIndex == 0)
                {
                    dynamic hzData = await QueryHzDatas(patientCode, false);
                    if (hzData != null)
                    {
                        return hzData;
                    }
                }
                else if (PatientTabIndex == 1)
                {
                    string doctorId = "";
                    // The doctor filter applies only when no patient code is given. With a code,
                    // doctorId stays empty, so the lookup is not limited to one doctor.
                    if (string.IsNullOrEmpty(patientCode))
                    {
                        if (IsViewAllDoctor)
                        {
                            // When viewing all doctors, the filter narrows to one doctor only if
                            // the doctor text is non-blank and a doctor is selected. Otherwise no
                            // doctor filter is sent.
                            if (!string.IsNullOrWhiteSpace(DoctorText ?? "") && SelectedDoctor != null)
                            {
                                doctorId = SelectedDoctor.Id + "";
                            }
                        }
                        else
                        {
                            doctorId = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).DoctorIdString;
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(QueryKey))
                    {
                        queryKey = string.Concat("", QueryKey, "");
                    }
                    ResponseEntityV2 response = await ServiceRequestV2.Get("")
                        .Arg("", PageSize.ToString())
                        .Arg("", PageIndex.ToString())
                        .Arg("", SelZhenShiValue)
                        .Arg("", patientCode)
                        .Arg("", queryKey)
                        .Arg("", doctorId)
                        .Arg("", StartTime.ToString(DateTimeUtil.DateFormatStart))
                        .Arg("", EndTime.ToString(DateTimeUtil.DateFormatEnd))
                        .Arg("", "")
                        .Arg("", "")
                        .Arg("", "")
                        .Arg("", IsUseCalling != false ? 1 : 0)
                        .Arg("", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode)
                        .RequestAsync("", true, 1);
                    // PageTotal is set from the same response as the page rows, so the pager
                    // matches the list shown.
                    PageTotal = response.TotalRecord("", true);
                    JiuZhenList = response.PageList<object>("", true);
                    string recKindKey = "";
                    // Each row gets its record-kind label from its RecType and RecKind. Any
                    // exception here ends the whole load and is reported through Messager.
                    foreach (dynamic item in JiuZhenList)
                    {
                        recKindKey = string.Format("", item.RecType, item.RecKind);
                        item.RecKindName = RecKindDic[recKindKey];
                    }
                    if (JiuZhenList != null && JiuZhenList.Count > 0)
                    {
                        // The first row is returned so the caller can select it.
                        return JiuZhenList[0];
                    }
                }
                else
                {
                    // Any tab index other than 0 or 1 fills JieSuJiuZhenList, using the same
                    // request and labelling as tab 1.
                    string doctorId = "";
                    if (string.IsNullOrEmpty(patientCode))
                    {
                        if (IsViewAllDoctor)
                        {
                            if (!string.IsNullOrWhiteSpace(DoctorText ?? "") && SelectedDoctor != null)
                            {
                                doctorId = SelectedDoctor.Id + "";
                            }
                        }
                        else
                        {
                            doctorId = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).DoctorIdString;
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(QueryKey))
                    {
                        queryKey = string.Concat("", QueryKey, "");
                    }
                    ResponseEntityV2 response = await ServiceRequestV2.Get("")
                        .Arg("", PageSize.ToString())
                        .Arg("", PageIndex.ToString())
                        .Arg("", SelZhenShiValue)
                        .Arg("", patientCode)
                        .Arg("", queryKey)
                        .Arg("", doctorId)
                        .Arg("", StartTime.ToString(DateTimeUtil.DateFormatStart))
                        .Arg("", EndTime.ToString(DateTimeUtil.DateFormatEnd))
                        .Arg("", "")
                        .Arg("", "")
                        .Arg("", "")
                        .Arg("", IsUseCalling != false ? 1 : 0)
                        .Arg("", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode)
                        .RequestAsync("", true, 1);
                    PageTotal = response.TotalRecord("", true);
                    JieSuJiuZhenList = response.PageList<object>("", true);
                    string recKindKey = "";
                    foreach (dynamic item in JieSuJiuZhenList)
                    {
                        recKindKey = string.Format("", item.RecType, item.RecKind);
                        item.RecKindName = RecKindDic[recKindKey];
                    }
                    if (JieSuJiuZhenList != null && JieSuJiuZhenList.Count > 0)
                    {
                        return JieSuJiuZhenList[0];
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user instead of being rethrown, and the method then
                // returns null.
                Messager?.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
            return null;
        }
#endif
    }
}
