/*
 * Names the remote service for batch hospitalisation invoicing. Everything else is inherited from
 * BatchInvoiceEBillReqBase, typed with the hospitalised response class and InvEBillHospitalized
 * items, so this class only chooses which endpoint the batch goes to.
 */
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request.Base;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    public class BelviVexMEBBatchInvoiceEBillHospitalizedRequest : BatchInvoiceEBillReqBase<BelviVexMEBBatchInvoiceEBillHospitalizedReponse, InvEBillHospitalized>
    {
        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "ehelpGdMedInvElec_batchInvHospitalized";
            }
        }
    }
}
