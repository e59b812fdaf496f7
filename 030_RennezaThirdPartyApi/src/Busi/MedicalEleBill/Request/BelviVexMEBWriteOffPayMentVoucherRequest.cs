/*
 * Describes the WriteOffPayMentVoucher request for medical electronic bills as ten settable
 * properties. PrepareParam copies all ten into the parameter dictionary under the same names as
 * their JsonProperty attributes. Validate checks nine of them and leaves remark optional. The two
 * amounts are nullable decimals, so an unset amount stays null instead of becoming 0.
 */
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Core;
using System.Collections.Generic;
using Newtonsoft.Json;
using log4net;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using RenneZa.ThirdParty.Api.Busi.MedicalEleBill.Response;
namespace RenneZa.ThirdParty.Api.Busi.MedicalEleBill.Request
{
	/// <summary>
	///医保电子票据客户端
	/// </summary>
	public  class BelviVexMEBWriteOffPayMentVoucherRequest:WdRequestBase<BelviVexMEBWriteOffPayMentVoucherResponse>
	{
		
		  	
			/// <summary>
			/// 业务类型
			///  
			/// </summary>
			
			
			[JsonProperty("busType")]
			public  string BusType
			{
			    get;
			    set;
			}
		  	
			/// <summary>
			/// 冲账原因
			///  
			/// </summary>
			
			
			[JsonProperty("reason")]
			public  string Reason
			{
			    get;
			    set;
			}
		  	
			/// <summary>
			/// 经办人证件号
			///  
			/// </summary>
			
			
			[JsonProperty("operator")]
			public  string Operator
			{
			    get;
			    set;
			}
		  	
			/// <summary>
			/// 业务发生时间
			///  
			/// </summary>
			
			
			[JsonProperty("busDateTime")]
			public  string BusDateTime
			{
			    get;
			    set;
			}
		  	
			/// <summary>
			/// 业务地点
			///  
			/// </summary>
			
			
			[JsonProperty("placeCode")]
			public  string PlaceCode
			{
			    get;
			    set;
			}
		  	
			/// <summary>
			/// 电子票据批次号
			///  
			/// </summary>
			
			
			[JsonProperty("voucherBatchCode")]
			public  string VoucherBatchCode
			{
			    get;
			    set;
			}
		  	
			/// <summary>
			/// 电子票据号码
			///  
			/// </summary>
			
			
			[JsonProperty("voucherNo")]
			public  string VoucherNo
			{
			    get;
			    set;
			}
		  	
			/// <summary>
			/// 金额
			///  
			/// </summary>
			
			
			[JsonProperty("amt")]
			public  decimal? Amt
			{
			    // Nullable so that an amount that was never set can be told apart from zero; it
			    // reaches both the parameters and Validate as null.
			    get;
			    set;
			}
		  	
			/// <summary>
			/// 本方账号余额
			///  
			/// </summary>
			
			
			[JsonProperty("ownAcBalance")]
			public  decimal? OwnAcBalance
			{
			    get;
			    set;
			}
		  	
			/// <summary>
			/// 备注
			///  
			/// </summary>
			
			
			[JsonProperty("remark")]
			public  string Remark
			{
			    get;
			    set;
			}
		  
         /// <summary>
         /// 接口名称
         /// </summary>
        public override string ServiceName
        {
            // Constant, so every instance of this request targets the same service regardless of
            // its property values.
            get { return "WriteOffPayMentVoucher"; }
        }

        /// <summary>
        /// 开始构建Http请求参数
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            
			// Add throws if a key is already present, so the dictionary passed in must not already
			// hold any of these ten keys. The keys must also stay in step with the JsonProperty
			// names above.
			paramters.Add("busType", BusType);
			paramters.Add("reason", Reason);
			paramters.Add("operator", Operator);
			paramters.Add("busDateTime", BusDateTime);
			paramters.Add("placeCode", PlaceCode);
			paramters.Add("voucherBatchCode", VoucherBatchCode);
			paramters.Add("voucherNo", VoucherNo);
			paramters.Add("amt", Amt);
			paramters.Add("ownAcBalance", OwnAcBalance);
			// Remark is added even when it is null, so the key is always present.
			paramters.Add("remark", Remark);
			
        }

        /// <summary>
        /// 验证调用必要参数
        /// </summary>
        public override void Validate()
        {
            
			// Checks follow the property order, and remark is the only property not passed to
			// ValidateRequired.
			RequestValidator.ValidateRequired("busType", BusType);
			RequestValidator.ValidateRequired("reason", Reason);
			RequestValidator.ValidateRequired("operator", Operator);
			RequestValidator.ValidateRequired("busDateTime", BusDateTime);
			RequestValidator.ValidateRequired("placeCode", PlaceCode);
			RequestValidator.ValidateRequired("voucherBatchCode", VoucherBatchCode);
			RequestValidator.ValidateRequired("voucherNo", VoucherNo);
			// Both amounts are passed as nullable decimals, so the check receives null when they
			// were never set.
			RequestValidator.ValidateRequired("amt", Amt);
			RequestValidator.ValidateRequired("ownAcBalance", OwnAcBalance);
        }
    }
}
