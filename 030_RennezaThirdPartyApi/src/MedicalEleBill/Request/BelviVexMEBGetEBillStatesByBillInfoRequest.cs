/*
 * Builds a request for the use state of one electronic bill, identified by its batch code and bill
 * number. PrepareParam copies the two properties into the parameter dictionary under keys equal to
 * their names, and Validate requires both. ServiceName is the class name taken with nameof.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    /// <summary>
    /// 获取电子票据使用状态信息
    /// </summary>
    public class BelviVexMEBGetEBillStatesByBillInfoRequest : WdRequestBase<BelviVexMEBGetEBillStatesByBillInfoResponse>
    {
        /// <summary>
        /// 票据批次代码
        /// </summary>
        private string _billBatchCode;
        /// <summary>
        /// 电子票据号
        /// </summary>
        private string _billNo;

        #region implements ApiRequest

        /// <summary>
        /// Service name.
        /// <returns>Service name.</returns>
        /// </summary>
        public override string ServiceName => nameof(BelviVexMEBGetEBillStatesByBillInfoRequest);

        /// <summary>
        /// 票据批次代码
        /// </summary>
        public string BillBatchCode { get => _billBatchCode; set => _billBatchCode = value; }

        /// <summary>
        /// 电子票据号
        /// </summary>
        public string BillNo { get => _billNo; set => _billNo = value; }
        
        /// <summary>
        /// 转化为参数字典。
        /// </summary>
        /// <returns>参数字典。</returns>
        /// <param name="paramters">参数字典。</param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // IDictionary.Add throws on a key that is already present, so the dictionary passed in
            // must not yet hold these two keys.
            paramters.Add("BillBatchCode", BillBatchCode);
            paramters.Add("BillNo", BillNo);
        }

        /// <summary>
        /// 验证参数对象。
        /// </summary>
        public override void Validate()
        {
            // Both values that PrepareParam adds are required. The Random and ChannelMode values
            // of the picture-URL request are not part of this request.
            RequestValidator.ValidateRequired("BillBatchCode", BillBatchCode);
            RequestValidator.ValidateRequired("BillNo", BillNo);
        }
        #endregion
    }
}
