/*
 * Plain data carriers passed between the invoice plug-ins and their callers. InvoiceTable holds
 * one issued invoice's identifiers, timestamps, QR code and image locations, status and print
 * count. InvoiceInfo pairs a settlement ID and invoice number with that record. ReturnInvoiceInfo
 * adds a reason for reversals.
 */
namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Model
{
    public class InvoiceTable
    {
        public string ID { get; set; }
        public string JsID { get; set; }
        public string HospitalCode { get; set; }
        public string BatchCode { get; set; }
        public string No { get; set; }
        public string CheckCode { get; set; }

        public string CreateTime { get; set; }
        public string QRCodePath { get; set; }
        public string QRCode { get; set; }
        public string PictureUrl { get; set; }
        public string PictureNetUrl { get; set; }
        public string CreateUser { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// This is the only numeric field. Every other field, including CreateTime and Status, is
        /// kept as a string.
        /// </summary>
        public int PrintNum { get; set; }
    }

    /// <summary>
    /// 这个不是用来创建用的
    /// 而是返回结果的
    /// </summary>
    public class InvoiceInfo
    {
        public string JieSuanID { get; set; }
        public string InvoiceNo { get; set; }
        public InvoiceTable InvoiceTable { get; set; }
        public bool IsRequeryResult { get; set; }
    }

    /// <summary>
    /// Used as the argument to the reversal (Undo) methods of InvoiceBase.
    /// </summary>
    public class ReturnInvoiceInfo : InvoiceInfo
    {
        public string Reason { get; set; }
    }
}
