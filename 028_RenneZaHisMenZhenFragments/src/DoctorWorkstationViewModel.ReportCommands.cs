using System;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;

using RenneZa.DocView.Models;
using System.Net.Http;
using Newtonsoft.Json;

using RenneZa.Calling.Core;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api;
using System.Windows.Interop;
using RenneZa.ThirdParty.Api;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's OnReport: nothing calls it; it names OpenReport, which no part has
        void OnReport(dynamic val)
        {
            OpenReport(val, true);
        }
#endif

#if false // another version's OnZhenDuanItemDoubleClick: nothing calls it; it names MzRegisterInfoApi.GetAsync, which 026 has not
        async void OnZhenDuanItemDoubleClick(dynamic val)
        {
            await MzRegisterInfoApi.GetAsync(val?.Id?.ToString(), 0, ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode);

            if (IsUseCalling)
            {
                // The calling record is saved only when the call has run at least two minutes, so
                // a call started at 10:00 is saved when an entry is opened at 10:02 but not at
                // 10:01:59.
                if ((DateTime.Now - CallTimeStart) >= TimeSpan.FromMinutes(2))
                {
                    await SaveCallInfo(1);
                }
            }

            // The patient list is reloaded only after the awaited registration refresh and calling
            // save have finished.
            await QueryHzDatas("",false);
        }
#endif

        void OnCloseReport()
        {
            ReportVis = Visibility.Collapsed;
        }

#if false // another version's OnWWReportSdjs: nothing calls it; it names OpenReport, which no part has
        void OnWWReportSdjs(dynamic val)
        {
            OpenReport(val, false);
        }
#endif

        void OnCloseWWReportSdjs()
        {
            ReportVis = Visibility.Collapsed;
        }

        /// <summary>
        /// Reporting is allowed only when the argument's Value equals the selected SelZhenShiValue.
        /// </summary>
        bool CanReport(dynamic zhenShiItem)
        {
            return SelZhenShiValue.Equals(zhenShiItem.Value);
        }
        /// <summary>
        /// A false flag leaves the calling display as it is.
        /// </summary>
        void OnInWayChanged(bool isChanged)
        {
            if (isChanged)
            {
                InitCallingDisplay();
            }
        }
        /// <summary>
        /// Initialisation is allowed only once InWay holds a non-empty value.
        /// </summary>
        bool CanInit()
        {
            return !string.IsNullOrEmpty(InWay);
        }
    }
}
