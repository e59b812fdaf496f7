/*
 * Opens outpatient documents through MzDocView and sets the insurance button flag from a
 * per-hospital config lookup, passing it to the MzBingLi fragment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.DocView;
using RenneZa.DocView.Models;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using Microsoft.Win32;
using System.Threading.Tasks;

namespace RenneZa.His.MenZhen.Fragments {
    /// <summary>
    /// 医生工作站页面ViewModel
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<object> {

        // 查看门诊诊断文件
        public async Task ViewMzDoc(int docId, long patientId) {
            // A docId of 0 or below ignores patientId and calls EditDoc with the fixed arguments 0
            // and 1.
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
            // Reset first, so a null lookup or any swallowed exception leaves the flag false.
            this.IsEnableCRB = false;
            try {
                IDictionary<string, object> d = await ThirdIdrsSystemConfigApi.FindByHospitalCode(RenneZa.His.Common.His.his.HospitalCode);
                if (d != null) {
                    this.IsEnableCRB = true;
                    // MzBingLi is only told when the flag becomes true.
                    this.Fragment.MzBingLi?.SetIsEnableCRB(this.IsEnableCRB);
                }
            } catch (Exception) { }
        }
    }
}
