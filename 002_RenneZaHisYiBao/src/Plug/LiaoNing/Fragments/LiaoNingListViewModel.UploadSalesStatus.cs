/*
 * Uploads insurance settlement data for the selected record after the user confirms, and only when
 * AftermathStatus is exactly false. It first negates the record's SaleType and zeroes its
 * RefundStatus, then uploads tracing codes, builds a settlement dictionary and sends it, storing
 * the reply on the patient. Any exception along the way undoes both record changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 上传销售状态
        /// </summary>
        /// <returns></returns>
        private async Task uploadSalesStatus()
        {
            if (SelectedRec == null)
            {
                return;
            }

            if (!(WdWinUtils.AskYesNo("此操作会上传医保结算信息，请确认之后再操作!", "确定要上传医保结算信息吗") == MessageBoxResult.Yes))
            {
                return;
            }

            // A null AftermathStatus is also rejected, not only true.
            if (!(SelectedRec.AftermathStatus is false))
            {
                ShowErrorMsg("病人预出院归档之后不能再上传供销平台。", IconType.Error);
                return;
            }

            dynamic Rec = SelectedRec;

            dynamic Patient = this.Patient;

            dynamic HisOut = Patient.HisOut;

            // Kept so the catch block can restore it.
            var RefundStatus = Rec.RefundStatus;

            var StatusBindings = new List<dynamic>() { Rec };

            // Negating twice restores the value: 3 becomes -3 here and 3 again in the catch block.
            // On success the negated value stays.
            Rec.SaleType = -1 * Rec.SaleType;
            Rec.RefundStatus = 0;

            try
            {
                // A failure here skips the settlement upload and goes straight to the catch block.
                int status = await UploadTracingCode(HisOut, StatusBindings, OnlyUploadBindingTRC, new Action<int, object>(ShowLoadingProgress));

                var HisOutDetails = (List<dynamic>)Rec.Details ?? new List<dynamic>();

                // Trcsn values "A" and "B" give "A,B"; null or empty Details gives "".
                var treatmentSn = HisOutDetails.Count > 0 ? string.Join(",", HisOutDetails.Select(p => (string)p.Trcsn)) : "";

                var settleinfo = new Dictionary<string, object>() {
                    { "deparment" , Common.His.his.HospitalCode } ,
                    { "patientId" , Rec.treatSn } ,
                    { "wsbz" , Rec.outHospitalNo } ,
                    { "sbjsf" , Rec.setlSn } ,
                    { "sbzffjzf" , Rec.cashPayAmt } ,
                    { "medicalOrg" , HisOut } ,
                    { "operationNumber" , SnowflakeTool.NextId().ToString() } ,
                    { "setlSn" , treatmentSn } ,
                };

                string result = await RaldaVioYbApi.ResultUploadXiaoShouStatus(settleinfo);

                Patient.UploadResult = result;

                ShowSuccessMsg("医保信息上传完成!");

                InvokeForce(Patient);
            }
            catch (Exception e)
            {
                // Reverts the sign flip and the saved RefundStatus from before the try.
                Rec.SaleType = -1 * Rec.SaleType;
                Rec.RefundStatus = RefundStatus;

                ShowErrorMsg("医保信息上传失败：" + e.Message, IconType.Error);
            }
        }
    }
}
