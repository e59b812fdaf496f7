/*
 * Gives callers fixed outpatient and inpatient entry points for uploading invoices. New gets a
 * plugin from EInvoiceUploadFactory, calls its Init, and stores it. Each public method then
 * forwards the invoice to that plugin, adding an int flag: EMz (1) for the Mz methods and EZy (2)
 * for the Zy methods. Every method returns the plugin's bool result unchanged.
 */
using System;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

namespace RenneZa.ThirdParty.Interface.EInvoiceUpload
{
    /// <summary>
    /// 病案电子发票上传 对外接口
    /// </summary>
    public class EInvoiceUploadService
    {
        /// <summary>
        /// The constructor is private so that New is the only way to get an instance, and New
        /// always sets Interface first.
        /// </summary>
        private EInvoiceUploadService()
        {
        }

        /// <summary>
        /// 工厂方法创建病案电子发票上传服务对象
        /// </summary>
        /// <returns></returns>
        public static EInvoiceUploadService New()
        {
            // A plugin that New cannot obtain is reported as an exception rather than as a service
            // object that is only half usable.
            var infInterface = EInvoiceUploadFactory.Create();
            if (infInterface == null)
            {
                throw new Exception("病案发票上传建立接口失败 未获取到可使用的对接方式");
            }

            // Init runs before the service is handed out, so later upload calls reach a plugin
            // that has already been initialized. Its bool result is not read here.
            infInterface.Init();
            
            // The object initializer can write the private field because this code runs inside the
            // class.
            return new EInvoiceUploadService
            {
                Interface = infInterface
            };
        }

        /// <summary>
        /// This field is set only in New and is non-null once New returns. Every upload, query and
        /// re-upload method reads it.
        /// </summary>
        private RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface.IEInvoiceUploadInterface Interface;

        /// <summary>
        /// 门诊上传发票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public bool MzUploadInvoice(InvoiceInfo invoice)
        {
            // EMz is cast to int, so the plugin receives the plain value 1.
            return this.Interface.UploadInvoice(invoice,(int) RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface.EInvoiceUploadBase.EInvoiceMzZy.EMz);
        }

        /// <summary>
        /// 更新上传结果
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public bool MzQueryUploadResult(InvoiceInfo invoice)
        {
            // This is the same outpatient flag (1), passed to the result query.
            return this.Interface.QueryUploadResult(invoice, (int)RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface.EInvoiceUploadBase.EInvoiceMzZy.EMz);
        }

        /// <summary>
        /// 门诊补传发票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public bool MzReUploadInvoice(InvoiceInfo invoice)
        {
            // An outpatient re-upload passes flag 1 to ReUploadInvoice.
            return this.Interface.ReUploadInvoice(invoice, (int)RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface.EInvoiceUploadBase.EInvoiceMzZy.EMz);
        }
        /// <summary>
        /// 住院上传发票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public bool ZyUploadInvoice(InvoiceInfo invoice)
        {
            // EZy is cast to int, so inpatient calls pass the value 2 to the same plugin methods
            // the outpatient calls use.
            return this.Interface.UploadInvoice(invoice, (int)RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface.EInvoiceUploadBase.EInvoiceMzZy.EZy);
        }

        /// <summary>
        /// 住院更新上传结果
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public bool ZyQueryUploadResult(InvoiceInfo invoice)
        {
            // The inpatient result query passes flag 2.
            return this.Interface.QueryUploadResult(invoice, (int)RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface.EInvoiceUploadBase.EInvoiceMzZy.EZy);
        }

        /// <summary>
        /// 住院补传发票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public bool ZyReUploadInvoice(InvoiceInfo invoice)
        {
            // An inpatient re-upload passes flag 2.
            return this.Interface.ReUploadInvoice(invoice, (int)RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface.EInvoiceUploadBase.EInvoiceMzZy.EZy);
        }


    }

}
