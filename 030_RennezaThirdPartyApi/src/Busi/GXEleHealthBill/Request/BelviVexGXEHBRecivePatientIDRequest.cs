/*
 * Request for service D100_A603_COMMON_ID that sends an institution's code and name together with
 * a patient ID and a health card id. All four values are mandatory.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.GXEleHealthBill.Request
{
    /// <summary>
    /// 个人健康信息查询统一入口服务
    /// </summary>
    public class BelviVexGXEHBRecivePatientIDRequest : WdRequestBase<BelviVexGXEHBCreatePatientIDResponse>
    {
        #region 属性
        /// <summary>
        /// Service code under which this request is sent; replies deserialize as
        /// BelviVexGXEHBCreatePatientIDResponse.
        /// </summary>
        public override string ServiceName => "D100_A603_COMMON_ID";   
        /// <summary>
        /// 机构ID(医保局提供)
        /// </summary>
        public string OrgCode { get; set; }
        /// <summary>
        /// 机构名称
        /// </summary>
        public string OrgName { get; set; }
        /// <summary>
        /// 病人ID
        /// </summary>
        public string PatintID { get; set; }
        /// <summary>
        /// 健康卡id
        /// </summary>
        public string HealthCardId { get; set; }
  
        #endregion

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("orgCode", this.OrgCode);
            paramters.Add("orgName", this.OrgName);
            // The PatintID property goes out under the key "patientId".
            paramters.Add("patientId",this.PatintID);
            paramters.Add("healthCardId",this.HealthCardId);
           
        }

        public override void Validate()
        {
            // Base checks run first, then each field is required, reported by its wire key name.
            base.Validate();

            RequestValidator.ValidateRequired("orgCode", this.OrgCode);
            RequestValidator.ValidateRequired("orgName", this.OrgName);
            RequestValidator.ValidateRequired("patientId", this.PatintID);
            RequestValidator.ValidateRequired("healthCardId", this.HealthCardId);
           
        }
    }
}
