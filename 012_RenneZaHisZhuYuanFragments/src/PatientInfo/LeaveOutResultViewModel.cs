/*
 * Fetches one patient's discharge result from the his.mz.GetMedicalDataInfo service and exposes it
 * as the dynamic LeaveOutInfo, with the loading indicator shown around the call and an alert on
 * failure. A null reply becomes a blank object, and either way the patient code is stamped on
 * before publishing.
 */
using System;
using System.Dynamic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using WdMessageBox = RenneZa.Common.Fragments.WdMessageBox;
using Newtonsoft.Json;
using RenneZa.Api.V2;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    public class LeaveOutResultViewModel : ModalViewModel
    {
        public dynamic LeaveOutInfo { get => GetValue(); set => SetValue(value, nameof(LeaveOutInfo)); }

        /// <summary>
        /// Being async void, callers cannot await it, so every error is caught and shown here.
        /// </summary>
        internal async void InitDatas(string patientCode)
        {
            try
            {
                Loading?.Show();

                dynamic cobj = await Renneza.Service.Client.ServiceRequestV2
                    .Post("his.mz.GetMedicalDataInfo")
                    .Arg("patientId", patientCode)
                    .RequestOne();
                if (cobj == null)
                {
                    cobj = new ExpandoObject();
                    cobj.auditingNurse = "";
                    cobj.auditingTime = "";
                    cobj.assess = "";
                    cobj.arranger = "";
                }
                cobj.patientCode = patientCode;
                LeaveOutInfo = cobj;

            }
            catch (Exception ex)
            {
                WdWinUtils.Alert("加载出院结算结果失败，原因：" + ex.Message, "数据加载失败");
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
