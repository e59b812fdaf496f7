using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Api.V2;
using RenneZa.Admin;
using RenneZa.Calling.Core;
using HC.View;
using RenneZa.Emr.View;
using RenneZa.ThirdParty.Api;
using System.Security.Policy;
using System.Windows.Forms;
using RenneZa.His.YiBao;
using Microsoft.Win32;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊医生工作站逻辑
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's UpdateMzCaseAsync: nothing calls it; it names Commond, DoctorWorkstationViewModel.MzCase, DialogWindow, which no part has
        /// <summary>
        /// 添加或修改病例
        /// </summary>
        private async Task UpdateMzCaseAsync(object val)
        {
            // val is not used; the whole MzCase is sent, including the summaries rebuilt from
            // diagnoses and examinations.
            var res = await Commond.DianZhen.MzCaseEditAsync(this.MzCase);
            if (res.Success)
            {
                // Only success shows a dialog, owned by the main window; a failed save shows
                // nothing here.
                await new DialogWindow("保存成功", "", true) { Owner = System.Windows.Application.Current.MainWindow }.ShowDialogAsync();
            }
        }
#endif

#if false // another version's OnRecordLinkCase: nothing calls it; it names ZhuanZhenView, ZhuanZhenViewModel, DoctorWorkstationViewModel.Model, which no part has
        /// <summary>
        /// 记录转诊
        /// </summary>
        private void OnRecordLinkCase(object val)
        {
            var zzView = new ZhuanZhenView();
            var zzViewModel = zzView.GetViewModel<ZhuanZhenViewModel>();

            // Without a patient the referral dialog still opens, but no visit data is loaded into
            // it.
            if (this.Model.Patient != null)
            {
                zzViewModel.UpdateData(this.Model.Patient.MzId);
            }

            zzView.Width = 350;
            zzView.Height = 500;
            // ShowDialog is modal, so this method returns only after the dialog closes.
            zzView.ShowDialog();
        }
#endif
    }
}
