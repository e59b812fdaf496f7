using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

namespace RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface
{
    /// <summary>
    /// 病案电子发票上传基类
    /// </summary>
    public abstract class EInvoiceUploadBase : IEInvoiceUploadInterface
    {
        /// <summary>
        /// Called by EInvoiceUploadService.New before any other method on the plug-in.
        /// </summary>
        public abstract bool Init();

        /// <summary>
        /// 更新发票上传结果
        /// </summary>
        /// <param name="invoice">发票</param>
        /// <param name="mzZy">门诊住院标记</param>
        /// <returns></returns>
        public abstract bool QueryUploadResult(InvoiceInfo invoice, int mzZy);

        /// <summary>
        /// 补充上传发票
        /// </summary>
        /// <param name="invoice"></param>
        /// <param name="mzZy"></param>
        /// <returns></returns>
        public abstract bool ReUploadInvoice(InvoiceInfo invoice, int mzZy);

        /// <summary>
        /// 门诊住院 分离标记
        /// </summary>
        public enum EInvoiceMzZy {
            /// <summary>
            /// These values travel as plain ints, 1 for outpatient and 2 for inpatient. Renumbering
            /// them changes what every plug-in receives.
            /// </summary>
            EMz = 1,
            EZy = 2
        }

        /// <summary>
        /// 上传发票
        /// </summary>
        /// <param name="invoice">发票</param>
        /// <param name="mzZy">门诊住院标记</param>
        /// <returns></returns>
        public abstract bool UploadInvoice(InvoiceInfo invoice, int mzZy);


    }
}
