/*
 * Adds a lab application from a HIS barcode: it queries HIS, resets the bill with a default
 * patient and an earlier sampling time, builds the application from the first HIS record, then
 * saves it. IsAddApply stays true while this runs. Two async void wrappers forward state changes
 * and report printing.
 */
#region Using Directives

using Newtonsoft.Json;
using System;
using System.Drawing.Imaging;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.Models;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Third;
using RenneZa.Lis.Valid;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Utils;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

#endregion Using Directives

namespace RenneZa.Lis.Business.ViewModel
{
    partial class ApplyModel : ListViewModel<ExpandoObject>
    {
        public async Task AddApplyQueryHisInfo(string applyCode)
        {
            //检查his申请单是否存在
            var hisData = await LisApiUtils.QueryApplyInfo(applyCode, "", "", "");
            // An empty result stops before any model state is touched.
            if (hisData == null || hisData.Count == 0)
            {
                throw new Exception("HIS中无此条码!");
            }
            bool todayQuery = false;
            try
            {
                IsAddApply = true;
                ApplyBillModel.Patient = new PatientInfo() { Sex = 1 };
                // For example, a call at 10:00 sets the sampling time to 09:55.
                ApplyBillModel.ApplyInfo = new ApplyBill() { SamplingTime = DateTime.Now.AddMinutes(-5) };

                // Only the first record is used when HIS returns several.
                await AddApplyAction(hisData[0]);
                await SaveApplyInfo(todayQuery);
                IsAddApply = false;
            }
            catch (Exception e)
            {
                IsAddApply = false;
                // The rethrow keeps only the message, as a plain Exception.
                throw new Exception(e.Message);
            }
        }


        /// <summary>
        /// Being async void, callers cannot await this call or catch its exceptions.
        /// </summary>
        public async void SetApplyState(string value)
        {
            await ChangeApplyState(value);
        }

        public async void ReportPrintState()
        {
            await ReportPrinted();
        }

    }
}
