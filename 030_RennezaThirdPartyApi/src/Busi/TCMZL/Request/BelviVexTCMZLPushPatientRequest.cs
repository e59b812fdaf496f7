/*
 * Request that sends one patient record. It adds the record to the parameter map after the shared
 * header and validates it.
 */
#region

using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Request.Base;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response;

#endregion

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Request
{
    public class BelviVexTCMZLPushPatientRequest : TCMZLReqBase<BelviVexTCMZLNoResultResponse>
    {
        /// <summary>
        ///     服务名称
        /// </summary>
        public override string ServiceName => "BelviVexTCMZLPushPatientRequest";

        /// <summary>
        ///     病人信息
        /// </summary>
        public PatientInfo Patient { get; set; }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            base.PrepareParam(paramters);
            paramters.Add("Patient", Patient);
        }

        public override void Validate()
        {
            base.Validate();
            // Unlike Header, Patient is used here without a null check, so Patient is expected to
            // be set before Validate runs.
            Patient.Validate();
        }
    }
}
