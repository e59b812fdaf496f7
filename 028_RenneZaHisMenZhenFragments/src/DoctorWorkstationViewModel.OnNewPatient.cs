using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.Calling.Core;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.YiBao;
using RenneZa.ThirdParty.Api.GzHealthCode;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's QueryOriginalPatientList: nothing calls it; it names YiRemoteApi, which no part has
        public async Task<object> QueryOriginalPatientList()
        {
            return await YiJiRemoteInterface?.OnRemoteInvoke(YiRemoteApi.DrApplicationQueryOriginalList);
        }
#endif

#if false // another version's QueryDeptKsList: nothing calls it; it names YiRemoteApi, which no part has
        public async Task<List<object>> QueryDeptKsList()
        {
            var dynData = await YiJiRemoteInterface?.OnRemoteInvoke(YiRemoteApi.QueryDrDeptKssk);
            // Any IList result is copied item by item into a new List<object>, so an empty remote
            // list yields an empty list rather than null.
            if (dynData is System.Collections.IList datas)
            {
                var list = new List<object>();
                foreach (var item in datas)
                {
                    list.Add(item);
                }
                return list;
            }
            // A null result or one that is not an IList returns null, so callers must check for
            // null as well as for an empty list.
            return null;
        }
#endif

        /// <summary>
        /// This is async void, so nothing outside can await it or catch its errors; every await
        /// sits inside the try for that reason.
        /// </summary>
        async void OnNewPatient()
        {
            try
            {
                var verifyResult = await HealthCodeUtil.HealthCodeVerify("");
                var caseKey = await HealthCodeUtil.FindGzHealthCodeCaseKey(verifyResult.GzCodeID, "身份证号");
                // A null or empty case key counts as no match, and the patient list is then never
                // queried.
                if (!string.IsNullOrEmpty(caseKey))
                {
                    List<object> patients = (await QueryPatientList(caseKey) as Renneza.Service.Client.ResponseEntityV2)?.Dynamics();
                    if (patients?.Count > 0)
                    {
                        SelectedItem = patients[0];
                    }
                }
                else
                {
                    Messager?.Warning("无法获取健康码");
                }
            }
            catch (Exception exc)
            {
                // Failures from verification, key lookup or the patient query all end here as a
                // warning; with no Messager set they pass silently.
                Messager?.Warning(exc.Message);
            }
        }
    }
}
