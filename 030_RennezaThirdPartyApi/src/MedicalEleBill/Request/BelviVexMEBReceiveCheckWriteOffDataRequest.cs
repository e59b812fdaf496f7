/*
 * Describes a request that sends write-off reconciliation data for medical e-bills to the service
 * "mebReceiveCheckWriteOffData". Its fields, parameter keys and validation match the total-data
 * request, but the response type and service name differ. It does not define its own detail type
 * and reuses BelviVexMEBReceiveCheckTotalDataRequest.InnerBillNo, so entries here are checked by
 * that type's Validate.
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
    /// 医疗电子票据核销数据核对请求类
    /// </summary>
    public class BelviVexMEBReceiveCheckWriteOffDataRequest : WdRequestBase<BelviVexMEBReceiveCheckWriteOffDataResponse>
    {
        /// <summary>
        /// 服务名。
        /// </summary>
        public override string ServiceName { get { return "mebReceiveCheckWriteOffData"; } }

        private string _bgBusDate;
        /// <summary>
        /// 票据查询起始时间
        /// </summary>
        public string BgBusDate
        {
            get { return _bgBusDate; }
            set { _bgBusDate = value; }
        }

        private string _endBusDate;
        /// <summary>
        /// 票据查询结束时间
        /// </summary>
        public string EndBusDate
        {
            get { return _endBusDate; }
            set { _endBusDate = value; }
        }

        private string _placeCode;
        /// <summary>
        /// 业务发生地编号
        /// </summary>
        public string PlaceCode
        {
            get { return _placeCode; }
            set { _placeCode = value; }
        }

        private short? _totalNum;
        /// <summary>
        /// 票据数量
        /// </summary>
        public short? TotalNum
        {
            get { return _totalNum; }
            set { _totalNum = value; }
        }

        private decimal? _totalAmt;
        /// <summary>
        /// 票据总金额
        /// </summary>
        public decimal? TotalAmt
        {
            get { return _totalAmt; }
            set { _totalAmt = value; }
        }

        /// <summary>
        /// The element type lives inside the total-data request class. Changing InnerBillNo there
        /// changes what this request sends and validates.
        /// </summary>
        private List<BelviVexMEBReceiveCheckTotalDataRequest.InnerBillNo> _billNoList;
        /// <summary>
        /// 票据编码集合
        /// </summary>
        public List<BelviVexMEBReceiveCheckTotalDataRequest.InnerBillNo> BillNoList
        {
            get { return _billNoList; }
            set { _billNoList = value; }
        }

        /// <summary>
        /// 准备参数。
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // The keys match those of the total-data request, so both services receive the same
            // parameter names.
            paramters.Add("bgBusDate", BgBusDate);
            paramters.Add("endBusDate", EndBusDate);
            // PlaceCode is not among the values that Validate requires, so null is passed on
            // unchanged.
            paramters.Add("placeCode", PlaceCode);
            paramters.Add("totalNum", TotalNum);
            paramters.Add("totalAmt", TotalAmt);
            paramters.Add("billNoList", BillNoList);
        }

        /// <summary>
        /// 校验参数
        /// </summary>
        public override void Validate()
        {
            RequestValidator.ValidateRequired("bgBusDate", this.BgBusDate);
            RequestValidator.ValidateRequired("endBusDate", this.EndBusDate);
            RequestValidator.ValidateRequired("totalNum", this.TotalNum);
            RequestValidator.ValidateRequired("totalAmt", this.TotalAmt);
            RequestValidator.ValidateRequired("billNoList", this.BillNoList);
            // As in the total-data request, every detail entry must have all seven of its fields
            // set. An empty list still passes the required check whenever ValidateRequired accepts
            // an empty collection.
            BelviVexUtils.BatchValidateObject(this.BillNoList, false);
        }
    }
}
