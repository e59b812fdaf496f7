/*
 * Commits the current patient's insurance record: it checks that a patient is loaded, sends the
 * hospital code, admission id and patient id to the API's status update, and reports success or
 * failure to the user.
 */
using System;
using RenneZa.His.Common;
using System.Windows;
using System.Collections.Generic;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Helper;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// As an async void handler its caller cannot observe failures, so every exception is
        /// caught inside and shown as a message.
        /// </summary>
        private async void OnCommit(object obj)
        {
            try
            {
                // A missing patient is thrown rather than returned so it reaches the same error
                // message as an API failure.
                if (Patient == null)
                {
                    throw new Exception(@"无病人就诊医保信息");
                }
                var scParams = new Dictionary<string, object>
                {
                    {"hospitalCode", RenneZa.His.Common.His.his.HospitalCode},
                    { "admID", Patient.AdmID },
                    { "patientID", Patient.PatientID }
                };
                // The reply is the status update's result, not an admission id, so AdmID stays as sent.
                await RaldaVioYbApi.UpdatePatientXiaoShouStatus(scParams);
                ShowInfoMsg(@"医保处理成功");
            }
            catch (Exception ex)
            {
                // The exception text is appended to the fixed failure prefix.
                ShowErrorMsg(@"医保处理失败：" + ex.Message, IconType.Error);
            }
        }
    }
}
