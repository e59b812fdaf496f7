using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Commond;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.V2.Views;
using RenneZa.Controls.Toast;
using RenneZa.Api.V2;
using RenneZa.Api.V2.Models;
using RenneZa.Common.Request;
using RenneZa.Admin;
using RenneZa.Calling.Core;
using RenneZa.His.MenZhen.Views;
using RenneZa.His.YiBao.Commond;
using RenneZa.DocView.Commond;
using RenneZa.Common.MessageBus;
using RenneZa.Common.Messages;
using RenneZa.His.Common.Consts;
using WeiSha.Document;
using HC.View;
using RenneZa.Emr.View;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Interface.Models.Interface;
using RenneZa.ThirdParty.Interface.Consts;
using RenneZa.ThirdParty.Interface.Models;
using RenneZa.ThirdParty.Api.Interface;
using RenneZa.ThirdParty.TeYao.Models;
using RenneZa.ThirdParty.TeYao.Api;
using System.Security.Policy;
using RenneZa.ThirdParty.Zyjk.Api;
using RenneZa.ThirdParty.Zyjk.Models;
using RenneZa.Common.Enums;
using RenneZa.His.MenZhen.Commond;
using RenneZa.Controls.Data.Models;
using RenneZa.His.MenZhen.Views.Hz;
using System.Windows.Forms;
using RenneZa.Controls.ExtForm;
using RenneZa.His.DataStore.Models;
using RenneZa.His.MenZhen.Views.YongYao;
using RenneZa.His.YiBao;
using RenneZa.ThirdParty.YanHuang.Api;
using Microsoft.Win32;
using AxgregnLib;
using WeiSha.Core;
using RenneZa.His.MenZhen.Views.BingLiEditor;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊医生工作站逻辑
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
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
    }
}
