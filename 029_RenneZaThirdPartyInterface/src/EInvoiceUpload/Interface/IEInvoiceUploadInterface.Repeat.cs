/*
 * Declares the contract for uploading an invoice to an electronic invoice platform, querying the
 * result when an upload returned none, and re-uploading when chosen at billing.
 */
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

namespace RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface
{
    public interface IEInvoiceUploadInterface
    {
        //1. 调用此方法进行初始化
        bool Init();

        bool UploadInvoice(InvoiceInfo invoice, int mzZy);

        //对电子发票平台上传结果进行查询（如果本次上传没有返回结果）
        bool QueryUploadResult(InvoiceInfo invoice, int mzZy);

        //开单选择重新上传，调用此接口
        bool ReUploadInvoice(InvoiceInfo invoice, int mzZy);
    }
}
