/*
 * Extends the view model with a second-stage settlement audit check, which passes when
 * upload-status records exist for the patient, and an invoice print that shows any returned error
 * message.
 */
using System;
using System.ComponentModel.Design;
using System.Threading.Tasks;

using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Utils;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao;
using RenneZa.Lis.Udp;


namespace RenneZa.His.ZhuYuan.Fragments
{
    using His = RenneZa.His.Common.His;
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        #region 结算稽核通过 改变分开结算的 上传状态

        /// <summary>
        /// 是否需要通过 【结算稽核-2】不通过
        /// </summary>
        /// <returns></returns>
        private async Task<bool> CheckJieSuanAudit2nd(PatientCostModel model)
        {

            // With the audit switch off, every patient passes without a lookup.
            if (!JieSuanAudit2ndEnable)
                return true;

            // Upload-status records are looked up by hospital code and register id.
            var list = await ZyPatientUploadStatusApi.GetPatientStatus(His.his.HospitalCode, model.RegisterId, "");

            // Any returned record means the audit passes; a null or empty list blocks it.
            if (list != null && list.Count > 0)
                return true;

            return false;
        }
        #endregion

        /// <summary>
        /// Being async void, callers cannot await it or catch its exceptions.
        /// </summary>
        private async void PrintCostTypeFaPiao(PatientCostModel cost, bool isPreview, string type)
        {
            var msg = await CostTypeFaPiaoPrint(Domain, cost, isPreview, type);

            // A null or empty message means the print succeeded.
            if (!string.IsNullOrEmpty(msg))
                ShowErrorMsg(msg, IconType.Error);
        }
    }
}
