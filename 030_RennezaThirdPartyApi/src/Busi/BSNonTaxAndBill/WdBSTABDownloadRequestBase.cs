using System.Web;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Interfaces;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill
{
    /// <summary>
    /// 基础下载方法
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class WdBSTABDownloadRequestBase<T> : WdRequestBase<T> where T : WdBSTABReponse
    {
    }
}
