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
                                // False when Message, or else the native text in ResBody, contains
                                // 回写成功. True when that text is null or lacks it.
                                return !((Message ?? ResBody)?.IndexOf("回写成功") > -1);
                        }
                }
        }
}
