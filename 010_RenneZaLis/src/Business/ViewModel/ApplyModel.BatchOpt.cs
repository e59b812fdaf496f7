using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using gregn6Lib;
using Newtonsoft.Json;
using RenneZa.Lis.Valid;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Agreement;
using System.Dynamic;
using System.Windows.Controls.Primitives;
using RenneZa.Lis.Third;
using RenneZa.Common.Fragments;
using Renneza.Service;
using Microsoft.CSharp.RuntimeBinder;

namespace RenneZa.Lis.Business.ViewModel
{
    partial class ApplyModel : ListViewModel<ExpandoObject>
    {


#if false // repeat: AddApplyAction is built from ApplyModel.SaveApplyInfo.cs
        private async Task AddApplyAction(HisApplyInfo applyInfo)
        {
            await this.ApplyBillModel.AddApplyInfo(applyInfo);
        }
#endif

        private async void AddApply(HisApplyInfo applyInfo)
        {
            this.ApplyProjectModel.ApplyTordaVioatas?.Clear();
            await this.AddApplyAction(applyInfo);
        }

        /// <summary>
        /// 批量操作
        /// </summary>
        private async void BatchOpt()
        {
            var selView =
                this.PatientModel.PatientDatas?.ToList()
                    .FindAll(item => item.IsDg <= 0 && item.IsBarcode <= 0 && item.IsCheck > 0);
            // With fewer than two checked patients, every patient that is not Dg and has no
            // barcode is taken, checked or not. The IsViewReport filter applies only when two or
            // more are checked.
            if ((selView?.Count ?? 0) < 2)
            {
                selView = this.PatientModel.PatientDatas?.ToList().FindAll(item => item.IsDg <= 0 && item.IsBarcode <= 0);
            }
            else
            {
                selView = selView.FindAll(item => item.IsViewReport <= 1);
            }
            this.IsBatchOpt = true;
            foreach (var item in selView)
            {
                // An exception for one patient is swallowed so the remaining patients are still
                // processed.
                try
                {
                    // The calls below take no patient, so the current item must be set before they
                    // run.
                    this.PatientModel.PatientItem = item;
                    //提交项目
                    await this.ChangeApplyState(5);
                    //自动打印
                    await this.PrintReport();
                    await Task.Delay(1000);
                }
                catch (Exception)
                {

                }
            }

            // The selection is cleared and the batch flag reset only after every patient has been
            // tried.
            this.PatientModel.PatientItem = null;
            this.IsBatchOpt = false;
        }
    }
}
