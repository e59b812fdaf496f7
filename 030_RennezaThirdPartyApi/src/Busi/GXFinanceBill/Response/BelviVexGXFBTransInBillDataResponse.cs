namespace RenneZa.ThirdParty.Api.Busi.GXFinanceBill.Response
{
        /// <summary>
        /// 票据入库返回类
        /// </summary>
        public class BelviVexGXFBTransInBillDataResponse : WdGXFBResponse
        {
                public override bool IsError
                {
                        get
                        {
                                // True when Message contains 回写成功. False when Message is null or
                                // lacks it.
                                return Message?.IndexOf("回写成功") > -1;
                        }
                }
        }
}
