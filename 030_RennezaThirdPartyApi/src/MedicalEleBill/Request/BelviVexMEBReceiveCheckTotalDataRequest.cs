/*
 * Describes a request that sends a reconciliation summary for medical e-bills to the service named
 * "mebReceiveCheckTotalData", with the response typed as BelviVexMEBReceiveCheckTotalDataResponse.
 * The caller fills the top-level date range, place code, count and amount, and adds a list of
 * InnerBillNo detail entries. Validate requires every top-level value except PlaceCode and then
 * passes the list to BelviVexUtils.BatchValidateObject. PrepareParam copies the six values into
 * the parameter dictionary under fixed camelCase keys. The nested InnerBillNo type is also used by
 * the write-off data request, so any change to it affects both requests.
 */
using System;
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
    /// 医疗电子票据总和核对请求类
    /// </summary>
    public class BelviVexMEBReceiveCheckTotalDataRequest : WdRequestBase<BelviVexMEBReceiveCheckTotalDataResponse>
    {
        /// <summary>
        /// 服务名。
        /// </summary>
        public override string ServiceName { get { return "mebReceiveCheckTotalData"; } }

        /// <summary>
        /// The start and end dates are plain strings that go to the parameters unchanged. Nothing
        /// here checks their format, and nothing checks that the start comes before the end.
        /// </summary>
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

        /// <summary>
        /// A nullable short holds at most 32767, so a larger bill count cannot be assigned. Null
        /// means the value was never set, and Validate rejects it as a missing required value.
        /// </summary>
        private short? _totalNum;
        /// <summary>
        /// 票据数量
        /// </summary>
        public short? TotalNum
        {
            get { return _totalNum; }
            set { _totalNum = value; }
        }

        /// <summary>
        /// The nullable decimal keeps "not set" (null) apart from a real zero amount. A total of
        /// 0.00 is an actual value, while null counts as missing.
        /// </summary>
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
        /// Each entry describes one batch range of bills. The list must be present, and every entry
        /// is also validated on its own through IValidate.
        /// </summary>
        private List<InnerBillNo> _billNoList;
        /// <summary>
        /// 票据编码集合
        /// </summary>
        public List<InnerBillNo> BillNoList
        {
            get { return _billNoList; }
            set { _billNoList = value; }
        }

        /// <summary>
        /// 准备参数。
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // These strings are the parameter names used on the wire, and they do not depend on
            // the C# property names. IDictionary.Add throws if a key already exists, so a
            // dictionary passed in that already holds any of these keys would make this method
            // throw.
            paramters.Add("bgBusDate", BgBusDate);
            paramters.Add("endBusDate", EndBusDate);
            // PlaceCode is added here, but Validate does not require it, so a null value passes
            // validation and is added as null.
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
            // This runs after the required check on the list itself. Each InnerBillNo supplies its
            // own Validate through IValidate, and that method requires all seven of its fields.
            BelviVexUtils.BatchValidateObject(this.BillNoList, false);
        }

        /// <summary>
        /// 票据编码明细
        /// </summary>
        [Serializable]
        public class InnerBillNo : IValidate
        {
            /// <summary>
            /// These properties carry JsonProperty names, so Json.NET writes each entry with
            /// camelCase keys such as "billBatchCode". The top-level values get their names from
            /// the keys in PrepareParam instead.
            /// </summary>
            private string _placeCode;
            /// <summary>
            /// 业务发生地编号
            /// </summary>
            [JsonProperty("placeCode")]
            public string PlaceCode
            {
                get { return _placeCode; }
                set { _placeCode = value; }
            }

            private string _billName;
            /// <summary>
            /// 票据名称
            /// </summary>
            [JsonProperty("billName")]
            public string BillName
            {
                get { return _billName; }
                set { _billName = value; }
            }

            private string _billBatchCode;
            /// <summary>
            /// 票据批次号
            /// </summary>
            [JsonProperty("billBatchCode")]
            public string BillBatchCode
            {
                get { return _billBatchCode; }
                set { _billBatchCode = value; }
            }

            private string _bgnNo;
            /// <summary>
            /// 起始号
            /// </summary>
            [JsonProperty("bgnNo")]
            public string BgnNo
            {
                get { return _bgnNo; }
                set { _bgnNo = value; }
            }

            private string _endNo;
            /// <summary>
            /// 截止号
            /// </summary>
            [JsonProperty("endNo")]
            public string EndNo
            {
                get { return _endNo; }
                set { _endNo = value; }
            }

            /// <summary>
            /// The number of copies is a nullable int, wider than the short used for the top-level
            /// TotalNum. The two counts are never compared here.
            /// </summary>
            private int? _copyNum;
            /// <summary>
            /// 票据本数
            /// </summary>
            [JsonProperty("copyNum")]
            public int? CopyNum
            {
                get { return _copyNum; }
                set { _copyNum = value; }
            }

            private decimal? _totalAmt;
            /// <summary>
            /// 总金额
            /// </summary>
            [JsonProperty("totalAmt")]
            public decimal? TotalAmt
            {
                get { return _totalAmt; }
                set { _totalAmt = value; }
            }

            /// <summary>
            /// 校验参数
            /// </summary>
            public void Validate()
            {
                // Unlike the outer request, the detail entry treats placeCode as required, along
                // with every other field of the entry.
                RequestValidator.ValidateRequired("placeCode", this.PlaceCode);
                RequestValidator.ValidateRequired("billName", this.BillName);
                RequestValidator.ValidateRequired("billBatchCode", this.BillBatchCode);
                RequestValidator.ValidateRequired("bgnNo", this.BgnNo);
                RequestValidator.ValidateRequired("endNo", this.EndNo);
                RequestValidator.ValidateRequired("copyNum", this.CopyNum);
                RequestValidator.ValidateRequired("totalAmt", this.TotalAmt);
            }
        }
    }
}
