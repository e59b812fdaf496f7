using System.Collections.Generic;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    /// <summary>
    /// 电子票据可获取电子票据号
    /// </summary>
    public class BelviVexMEBGetValidBillNoRequest : WdRequestBase<BelviVexMEBGetValidBillNoResponse>
    {

        /// <summary>
        /// 开票要素编码
        /// </summary>
        private string _placeCode;
        /// <summary>
        /// 票据代码
        /// </summary>
        private string _billCode;
        /// <summary>
        /// 票据批次代码
        /// </summary>
        private string _billBatchCode;

        #region implements ApiRequest

        /// <summary>
        /// Service name.
        /// <returns>Service name.</returns>
        /// </summary>
        public override string ServiceName => nameof(BelviVexMEBGetValidBillNoRequest);

        /// <summary>
        /// 开票要素编码
        /// </summary>
        public string PlaceCode { get => _placeCode; set => _placeCode = value; }

        /// <summary>
        /// 票据代码
        /// </summary>
        public string BillCode { get => _billCode; set => _billCode = value; }

        /// <summary>
        /// 票据批次代码
        /// </summary>
        public string BillBatchCode { get => _billBatchCode; set => _billBatchCode = value; }
        
        /// <summary>
        /// 转化为参数字典。
        /// </summary>
        /// <returns>参数字典。</returns>
        /// <param name="paramters">参数字典。</param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // All three keys are always added, so an unset BillCode or BillBatchCode goes into the
            // dictionary as null.
            paramters.Add("PlaceCode", PlaceCode);
            paramters.Add("BillCode", BillCode);
            paramters.Add("BillBatchCode", BillBatchCode);
        }

        /// <summary>
        /// 验证参数对象。
        /// </summary>
        public override void Validate()
        {
            // Only PlaceCode is required. BillCode and BillBatchCode are not checked and may be
            // left unset.
            RequestValidator.ValidateRequired("PlaceCode", PlaceCode);
        }
        #endregion
    }
}
