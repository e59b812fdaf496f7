using System;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.VisualModels;
using RenneZa.His.YiJi.VisualModels;
using RenneZa.Common;
using RenneZa.Common.ViewModels;
using RenneZa.Api.V2.His.Api.YiJi;
using RenneZa.Common.Fragments;
using RenneZa.His.Commands;
using RenneZa.His.Models;
using RenneZa.His.MenZhen.Services;

using RenneZa.Emr.View.Models;
using RenneZa.Controls.Services;
using RenneZa.DocView.Models;
using RenneZa.DocView.Forms;
using RenneZa.His.MenZhen.Views;
using System.Net.Http;
using Newtonsoft.Json;
using RenneZa.His.Entities;
using RenneZa.His.MenZhen.Vms;
using RenneZa.His.MenZhen.Contracts;

using RenneZa.His.YiJi.Contracts;
using RenneZa.His.MenZhen.YuYue;
using RenneZa.Calling.Core.Models;
using RenneZa.Calling.Core;
using Renneza.Service.Client;
using RenneZa.His.EntityEFExtensions;
using HC.Model.InHospital;
using System.Data.Entity;
using RenneZa.Api.V2.His.Api;
using Renneza.Application.DataService.Models;
using RenneZa.His.Contracts.Ehr;
using RenneZa.Api.V2.Api.HisBs;
using Renneza.Application.EntityFrameworkCore.Extensions;
using RenneZa.His.YiJi;
using RenneZa.His.YiBao.MenZhen;
using RenneZa.His.YiBao.WebApi;
using TZR.YBForms;
using RenneZa.DocView.VisualModels;
using RenneZa.Emr.View.Contracts;
using RenneZa.Emr.View.ViewModels.Fragments;
using HcRoutedEventArgs = HCView.Core.HcRoutedEventArgs;
using RenneZa.Calling.Core.Renneza;
using Renneza.Application.EntityFrameworkCore.Renneza.Mz;
using Renneza.Application.EntityFrameworkCore.Renneza.Bc;
using System.Windows.Interop;
using Renneza.Application.EntityFrameworkCore.Yfgj;
using Renneza.Application.EntityFrameworkCore.Renneza.Gh;
using RenneZa.ThirdParty.Api;
using RenneZa.MedStd.Api.InvokeM;
using RenneZa.His.MenZhen.Forms;
using Renneza.Application.EntityFrameworkCore.Renneza.Fyfh;
using Renneza.Application.EntityFrameworkCore.Renneza.Call;
using RenneZa.Api.V2.Api.Intellect;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        void OnReport(dynamic val)
        {
            OpenReport(val, true);
        }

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

        void OnCloseReport()
        {
            ReportVis = Visibility.Collapsed;
        }

        void OnWWReportSdjs(dynamic val)
        {
            OpenReport(val, false);
        }

        void OnCloseWWReportSdjs()
        {
            ReportVis = Visibility.Collapsed;
        }

        /// <summary>
        /// Reporting is allowed only when the argument's Value equals the selected SelZhenShiValue.
        /// </summary>
        bool CanReport(dynamic a)
        {
            return SelZhenShiValue.Equals(a.Value);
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
