/*
 * Carries the BATCH_ISSUE_DO service call: a batch number plus a list of ETicket objects, answered
 * with BelviVexBSNTABInvoiceEBatchIssueDoResponse. Validate runs the shared checks, requires the
 * batch number and passes the list to BelviVexUtils.BatchValidateObject. PrepareParam puts both
 * values into the parameter dictionary.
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
    /// 电子票据批量开具接口
    /// </summary>
    public class BelviVexBSNTABInvoiceEBatchIssueDoRequest : WdRequestBase<BelviVexBSNTABInvoiceEBatchIssueDoResponse>
    {
        #region ServiceName
        /// <summary>
        /// 请求的服务名称
        /// </summary>
        public override string ServiceName { get { return "BATCH_ISSUE_DO"; } }
        #endregion

        #region BatchNo
        /// <summary>
        /// 批次号
        /// </summary>
        private string _BatchNo;

        #region 批次号属性
        /// <summary>
        /// 批次号
        /// </summary>
        public string BatchNo
        {
            get
            {
                return _BatchNo;
            }

            set
            {
                _BatchNo = value;
            }
        }
        #endregion

        #endregion

        #region Tickets
        /// <summary>
        /// 电子票集合
        /// </summary>
        private List<ETicket> _Tickets;

        #region 电子票集合属性
        /// <summary>
        /// 电子票集合
        /// </summary>
        public List<ETicket> Tickets
        {
            get
            {
                return _Tickets;
            }

            set
            {
                _Tickets = value;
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
            paramters.Add("BATCH_NO", BatchNo);
            // The list itself goes in as the value, not as a serialized string. How its items look
            // on the wire depends on whatever later serializes the dictionary.
            paramters.Add("TICKETS", Tickets);
        }

        /// <summary>
        /// 验证参数的合法性
        /// </summary>
        public override void Validate()
        {
            //验证公共参数
            base.Validate();

            RequestValidator.ValidateRequired("BATCH_NO", BatchNo);
            // The ticket list gets no separate null or empty check here. What BatchValidateObject
            // does with such a list decides the outcome.
            BelviVexUtils.BatchValidateObject<ETicket>(Tickets, false);
        }
    }
}
