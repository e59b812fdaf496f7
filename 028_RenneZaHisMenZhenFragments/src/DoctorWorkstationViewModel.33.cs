using System;
using System.Collections.Generic;
using System.Windows.Controls;
using RenneZa.Admin.Views;
using RenneZa.Common;
using RenneZa.Common.Configs;
using RenneZa.Common.Dialogs;
using RenneZa.Common.Tools.Extensions;
using RenneZa.DocView;
using RenneZa.DocView.Models;
using RenneZa.Emr.View.list;
using RenneZa.Emr.View.list.ViewModel;
using RenneZa.His.Cashier.Model;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Api.Resources.request;
using RenneZa.His.MenZhen.Helper;
using RenneZa.His.MenZhen.DoctorWorkstation;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.Help;
using RenneZa.Service.Service.Result;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.Dialogs;
using Microsoft.Win32;
using RenneZa.OutpatientBasis.Api.domain;
using RenneZa.His.Models.Consts;
using RenneZa.His.MenZhen.Views;
using RenneZa.His.Common.Domains;
using RenneZa.His.MenZhen.DoctorWorkstation.MzChuFang;
using RenneZa.Api.Models;
using YhglDesktop.Yhgl3.Modules.ThirdParty;
using System.Threading.Tasks;

namespace RenneZa.His.MenZhen.Fragments {
    /// <summary>
    /// 医生工作站页面ViewModel
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<object> {

        // 查看门诊诊断文件
        public async Task ViewMzDoc(int docId, long patientId) {
            // A docId of zero or below means no existing document, so the patient id is ignored
            // and fixed arguments are passed instead.
            if (docId < 1) {
                await MzDocView.EditDoc(0, 1);
            } else {
                await MzDocView.EditDoc(patientId, docId);
            }
        }

        /// <summary>
        /// 初始化投保按钮状态
        /// </summary>
        public async void InitEnableCRB() {
            // Reset first so that a missing config or a failed lookup leaves the button disabled;
            // the catch below swallows every exception.
            this.IsEnableCRB = false;
            try {
                IDictionary<string, object> d = await ThirdIdrsSystemConfigApi.FindByHospitalCode(RenneZa.His.Common.His.his.HospitalCode);
                // Any non-null config enables the button. MzBingLi is told only here, and is
                // skipped when it is null.
                if (d != null) {
                    this.IsEnableCRB = true;
                    this.Fragment.MzBingLi?.SetIsEnableCRB(this.IsEnableCRB);
                }
            } catch (Exception) { }
        }
    }
}
