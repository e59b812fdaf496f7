using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

namespace RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface
{
    /// <summary>
    /// 病案电子发票接口
    /// </summary>
    public interface IEInvoiceUploadInterface
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        bool Init();

        /// <summary>
        /// 上传发票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        bool UploadInvoice(InvoiceInfo invoice,int mzZy);

        /// <summary>
        /// 到交易平台查询发票的上传结果
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        bool QueryUploadResult(InvoiceInfo invoice, int mzZy);

        /// <summary>
        ///上传失败发票随后补传
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        bool ReUploadInvoice(InvoiceInfo invoice, int mzZy);
    }
}
