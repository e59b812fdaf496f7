namespace RenneZa.ThirdParty.Api.Busi.GXFinanceBill.Response
{
        /// <summary>
        /// 作废票据返回类
        /// </summary>
        public class BelviVexGXFBTrashBillResponse : WdGXFBResponse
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
