/*
 * Carries the bill number read from the native buffer and uses the login check's rule: ResultCode
 * "0" alone means no error.
 */
namespace RenneZa.ThirdParty.Api.Busi.GXFinanceBill.Response
{
        /// <summary>
        /// 获取当前使用的票据号返回类
        /// </summary>
        public class BelviVexGXFBGetCurrentBillNoResponse : WdGXFBResponse
        {
                /// <summary>
                /// 票据号码
                /// </summary>
                public string BillNo { get; set; }

                /// <summary>
                /// 是否报错
                /// </summary>
                public override bool IsError
                {
                        get
                        {
                                if ("0" == this.ResultCode)
                                {
                                        return false;
                                }
                                // This branch also covers the error responses the client builds,
                                // which carry "1410", and a null ResultCode.
                                return true;
                        }
                }
        }
}
