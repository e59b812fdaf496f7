/*
 * Builds a request for an e-bill picture URL from four caller-set string properties. PrepareParam
 * copies each of them into the parameter dictionary under a key equal to its property name, and
 * Validate requires each through RequestValidator.ValidateRequired. ServiceName is the class name
 * itself, taken with nameof, so renaming the class changes that value.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    /// <summary>
    /// GetEBillPicUrl
    /// </summary>
    public class BelviVexMEBGetEBillPicUrlRequest : WdRequestBase<BelviVexMEBGetEBillPicUrlResponse>
    {
        /// <summary>
        /// 票据批次代码
        /// </summary>
        private string _billBatchCode;
        /// <summary>
        /// BillNo
        /// </summary>
        private string _billNo;
        /// <summary>
        /// 供应商提供的随机数（范围1000000-9999999），不能为0，用于客户端将当前时间戳（秒）转成accessToken，进行算法验证
        /// </summary>
        private string _random;
        /// <summary>
        /// 渠道模式。支付宝：Alipay，微信：WeChat
        /// </summary>
        private string _channelMode;

        #region implements ApiRequest

        /// <summary>
        /// Service name.
        /// <returns>Service name.</returns>
        /// </summary>
        public override string ServiceName => nameof(BelviVexMEBGetEBillPicUrlRequest);

        /// <summary>
        /// 票据批次代码
        /// </summary>
        public string BillBatchCode { get => _billBatchCode; set => _billBatchCode = value; }

        /// <summary>
        /// 电子票据号
        /// </summary>
        public string BillNo { get => _billNo; set => _billNo = value; }

        /// <summary>
        /// 供应商提供的随机数（范围1000000-9999999），不能为0，用于客户端将当前时间戳（秒）转成accessToken，进行算法验证
        /// </summary>
        public string Random { get => _random; set => _random = value; }

        /// <summary>
        /// 渠道模式。支付宝：Alipay，微信：WeChat
        /// </summary>
        public string ChannelMode { get => _channelMode; set => _channelMode = value; }
        
        /// <summary>
        /// 转化为参数字典。
        /// </summary>
        /// <returns>参数字典。</returns>
        /// <param name="paramters">参数字典。</param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // IDictionary.Add throws when a key is already present, so the dictionary passed in
            // must not yet hold any of these four keys.
            paramters.Add("BillBatchCode", BillBatchCode);
            paramters.Add("BillNo", BillNo);
            // Random is held as a string, so it goes into the dictionary as text and not as a
            // number.
            paramters.Add("Random", Random);
            paramters.Add("ChannelMode", ChannelMode);
        }

        /// <summary>
        /// 验证参数对象。
        /// </summary>
        public override void Validate()
        {
            // Every value that PrepareParam adds is checked here with one ValidateRequired call
            // each. A parameter added there later that is mandatory needs a matching call in this
            // method.
            RequestValidator.ValidateRequired("BillBatchCode", BillBatchCode);
            RequestValidator.ValidateRequired("BillNo", BillNo);
            RequestValidator.ValidateRequired("Random", Random);
            RequestValidator.ValidateRequired("ChannelMode", ChannelMode);
        }
        #endregion
    }
}
