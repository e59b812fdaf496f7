/*
 * Asks the ehelpGdMedInvElec_getEBillInfo service for invoice data already submitted, using the
 * external business number and business time as the key. Validate requires both values, and
 * PrepareParam sends them as busNo and busDateTime.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    /// <summary>
    /// 读取已提交医疗发票数据请求报文
    /// </summary>
    public class BelviVexMEBGetEBillInfoRequest : WdRequestBase<BelviVexMEBGetEBillInfoResponse>
    {
        /// <summary>
        /// 外部业务编号
        /// </summary>
        public string BusNo { get; set; }
        /// <summary>
        /// 外部业务时间
        /// </summary>
        public string BusDateTime { get; set; }

        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "ehelpGdMedInvElec_getEBillInfo";
            }
        }

        /// <summary>
        /// BusDateTime is passed through exactly as the caller's string. Its format is set by the
        /// caller and is neither parsed nor checked here.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("busNo", BusNo);
            paramters.Add("busDateTime", BusDateTime);
        }

        public override void Validate()
        {
            RequestValidator.ValidateRequired("busNo", this.BusNo);
            RequestValidator.ValidateRequired("busDateTime", this.BusDateTime);
        }
    }
}
