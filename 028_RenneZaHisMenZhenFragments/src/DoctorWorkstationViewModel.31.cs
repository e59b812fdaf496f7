using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.Calling.Core;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Controls.Converters;
using RenneZa.His.FuShou.Cashier.Services;
using RenneZa.His.HQReport;
using RenneZa.His.InsuranceZj;
using RenneZa.His.Lis.Common;
using RenneZa.His.Lis.Lis_Intranet.Controls.Windows;
using RenneZa.His.Lis.Lis_Intranet.Services.Entry;
using RenneZa.His.Lis.Lis_Intranet.ViewModels;
using RenneZa.His.Lis.Lis_Intranet.Views;
using RenneZa.His.Lis.Services;
using RenneZa.His.Lis.Services.Entry;
using RenneZa.His.Lis.Services.HL7Msg;
using RenneZa.His.MenZhen.Common.Service;
using RenneZa.His.MenZhen.Df.Ucs;
using RenneZa.His.MenZhen.Elements;
using RenneZa.His.MenZhen.Events;
using RenneZa.His.MenZhen.Model;
using RenneZa.His.MenZhen.Views;
using RenneZa.His.Models;
using RenneZa.His.Models.Card;
using RenneZa.His.Models.Common;
using RenneZa.His.Patient.Cards;
using RenneZa.His.Pay.Core;
using RenneZa.His.Pay.Core.Providers;
using RenneZa.His.UCS.Downgrade;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.BaseModel;
using RenneZa.His.YiJi.Devices.Vomitory;
using RenneZa.His.YiJi.DocSign;
using RenneZa.His.YiJi.Entity;
using RenneZa.His.YiJi.Models;
using RenneZa.His.YiJi.Models.Advertisement;
using RenneZa.His.YiJi.Prescription;
using RenneZa.His.YiJi.Serialization;
using RenneZa.His.YiJi.Services;
using RenneZa.His.YiJi.Services.PrescriptionExec;
using RenneZa.His.YiJi.Services.VaccRegister;
using RenneZa.His.YiJi.Views;
using RenneZa.His.YiJi.Views.Prescription;
using RenneZa.His.YiJi.Views.Prescription.PrescriptionMed;
using RenneZa.His.YiJi.Views.Prescription.TCM;
using RenneZa.His.YiJi.Views.Prescription.Windows;
using RenneZa.His.YiJi.Views.Young;
using RenneZa.His.YiJi.Weixin;
using RenneZa.HISPlatform.Models;
using RenneZa.HISPlatform.Models.Enums;
using RenneZa.HnUcs;
using RenneZa.HnUcs.Exceptions;
using RenneZa.HnUcs.Hospital.Clinic;
using RenneZa.HnUcs.Hospital.Clinic.MakeAppointment.Videos;
using RenneZa.HnUcs.Hospital.Clinic.Outpatient;
using RenneZa.HnUcs.Hospital.HomepageDirector;
using RenneZa.Service.Client.DocSign.WebApi;
using RenneZa.Service.Client.Enums;
using RenneZa.Service.Client.Exceptions;
using RenneZa.Service.Client.Ucs;
using RenneZa.ThirdParty.Api.GzHealthCode;
using static RenneZa.His.MenZhen.Views.RegPatientGridView;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        public async Task<object> QueryOriginalPatientList()
        {
            return await YiJiRemoteInterface?.OnRemoteInvoke(YiRemoteApi.DrApplicationQueryOriginalList);
        }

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
                    var pateintList = await QueryPatientList("");
                    SelectedItem = pateintList;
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
