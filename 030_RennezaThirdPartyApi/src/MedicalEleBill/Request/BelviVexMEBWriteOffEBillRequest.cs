/*
 * Describes a request for the service "mebWriteOffEBill" that writes off one bill, identified by
 * its batch code and bill number. It also carries the reason, the operator, the business date and
 * time, and the place code. Validate requires all six string values. PrepareParam adds each one
 * under a camelCase key, and these parameters are the whole payload, with no nested list.
 */
using System.Collections.Generic;
using RenneZa.His.Models;
using System.Xml.Serialization;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    /// <summary>
    /// 医疗电子票据核销请求类
    /// </summary>
    public class BelviVexMEBWriteOffEBillRequest : WdRequestBase<BelviVexMEBWriteOffEBillResponse>
    {
        /// <summary>
        /// 服务名。
        /// </summary>
        public override string ServiceName { get { return "mebWriteOffEBill"; } }

        private string _billBatchCode;
        /// <summary>
        /// 票据批次号
        /// </summary>
        public string BillBatchCode
        {
            get { return _billBatchCode; }
            set { _billBatchCode = value; }
        }

        /// <summary>
        /// Together with BillBatchCode, this value picks out the single bill being written off.
        /// Both are required.
        /// </summary>
        private string _billNo;
        /// <summary>
        /// 票据编号
        /// </summary>
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        private string _reason;
        /// <summary>
        /// 冲红原因
        /// </summary>
        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }

        private string _operator;
        /// <summary>
        /// 操作员（冲红人）
        /// </summary>
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        /// <summary>
        /// The date and time is sent as a string, exactly as it was set. No parsing or format check
        /// happens here.
        /// </summary>
        private string _busDateTime;
        /// <summary>
        /// 业务日期（冲红日期）
        /// </summary>
        public string BusDateTime
        {
            get { return _busDateTime; }
            set { _busDateTime = value; }
        }

        private string _placeCode;
        /// <summary>
        /// 机构编号
        /// </summary>
        public string PlaceCode
        {
            get { return _placeCode; }
            set { _placeCode = value; }
        }

        /// <summary>
        /// 准备参数。
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("billBatchCode", BillBatchCode);
            paramters.Add("billNo", BillNo);
            paramters.Add("reason", Reason);
            // The wire key is the lowercase "operator". The C# property is capitalized because
            // operator is a reserved word in C#.
            paramters.Add("operator", Operator);
            paramters.Add("busDateTime", BusDateTime);
            // Here PlaceCode is required, unlike in the two reconciliation requests, where it is
            // sent but not validated.
            paramters.Add("placeCode", PlaceCode);
        }

        /// <summary>
        /// 校验参数
        /// </summary>
        public override void Validate()
        {
            // Every field is required. A missing value in any of the six fields fails validation,
            // and that includes the reason and the operator.
            RequestValidator.ValidateRequired("billBatchCode", this.BillBatchCode);
            RequestValidator.ValidateRequired("billNo", this.BillNo);
            RequestValidator.ValidateRequired("reason", this.Reason);
            RequestValidator.ValidateRequired("operator", this.Operator);
            RequestValidator.ValidateRequired("busDateTime", this.BusDateTime);
            RequestValidator.ValidateRequired("placeCode", this.PlaceCode);
        }
    }
}
