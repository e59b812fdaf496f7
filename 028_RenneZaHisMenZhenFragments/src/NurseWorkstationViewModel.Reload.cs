/*
 * Loads the current patient's order records, reusing a list already cached on the patient object
 * or else fetching, converting, group-flagging and caching it, with a loading indicator shown only
 * during the fetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using RenneZa.His.MenZhen.ViewModel;
using Renneza.Service.Client.Data;
using RenneZa.Common.Fragments;
using Renneza.Service.Client;
namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 护士工作站
    /// </summary>
    public partial class NurseWorkstationViewModel : ListViewModel<Object>
    {
        /// <summary>
        /// 刷新 数据
        /// </summary>
        public async void Reload()
        {
            dynamic patientInfo = PatientInfo;
            // A cached list returns at once, so the request runs only once per patient object.
            if (patientInfo.YzDatas != null)
            {
                PatientYzDatas = patientInfo.YzDatas;
                return;
            }
            try
            {
                Loading?.Show();
                // The query is keyed by the patient's MZ_NO and the hospital code.
                var resp = await ServiceRequestV2.Get("BasicData").Arg("Ycsf", patientInfo.MZ_NO)
                    .Arg("FtHospCode", Common.His.his.HospitalCode).RequestAsync();
                List<Dictionary<string, object>> data = resp.List<Dictionary<string, object>>("Mzys");
                ObservableCollection<MzYzRecViewModel> yzList = new ObservableCollection<MzYzRecViewModel>(DbDataConvert.ParseCameCaseList<MzYzRecViewModel>(data));
                // Caching happens before flagging, so later reloads depend on SetYzGroupFlag
                // changing the items themselves.
                patientInfo.YzDatas = yzList.ToList();
                SetYzGroupFlag(yzList);
                PatientYzDatas = patientInfo.YzDatas;
            }
            finally
            {
                // This runs in finally, so the indicator hides even when the request or conversion
                // throws.
                Loading?.Hide();
            }
        }
    }
}
