/*
 * Carries the ISSUE_DO service call, whose whole payload is one Ticket object rather than separate
 * fields. PrepareParam adds nothing to the dictionary. Instead, the class implements
 * ICusGenJsonInterface, and GenJsonData turns TicketData into the JSON text. Validate runs the
 * shared checks and then lets the Ticket validate itself.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Interfaces;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice
{
    /// <summary>
    /// 单一窗口发票开具接口
    /// </summary>
    public class BelviVexBSNTABInvoiceEIssueDoRequest : WdRequestBase<BelviVexBSNTABInvoiceEIssueDoResponse>, ICusGenJsonInterface,ICallDllInterface
    {
        #region ServiceName
        /// <summary>
        /// 请求的服务名称
        /// </summary>
        public override string ServiceName { get { return "ISSUE_DO"; } }
        #endregion

        #region TicketData
        /// <summary>
        /// 请求参数的JSON字符串
        /// </summary>
        private Ticket _TicketData;

        #region 请求参数的JSON字符串属性
        /// <summary>
        /// 请求参数的JSON字符串
        /// </summary>
        public Ticket TicketData
        {
            get
            {
                return _TicketData;
            }

            set
            {
                _TicketData = value;
            }
        }
        #endregion

        #endregion


        /// <summary>
        /// 组织请求参数
        /// </summary>
        /// <param name="paramters"></param>
        protected override void PrepareParam(IDictionary<string, dynamic> paramters)
        {
        }

        /// <summary>
        /// 验证参数的合法性
        /// </summary>
        public override void Validate()
        {
            //验证公共参数
            base.Validate();
            // The null-conditional call skips the Ticket's own checks when TicketData is null, so
            // an unset ticket still passes this method.
            this.TicketData?.Validate();
        }

        /// <summary>
        /// 自定义生成Json数据
        /// </summary>
        /// <param name="paramData"></param>
        /// <returns></returns>
        public string GenJsonData(object paramData)
        {
            // paramData is ignored. Json.NET writes the Ticket with indentation, and a null
            // TicketData becomes the text null.
            var jsonStr = JsonConvert.SerializeObject(this.TicketData,Formatting.Indented);
            return jsonStr;
        }
    }
}
