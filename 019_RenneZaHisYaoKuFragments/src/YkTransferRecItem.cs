using System.Linq;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 调拨单明细: a line of a transfer document as the requisition page reads it from the server's reply
    /// (YaoFangShenLingFragment.GetYkTransferRecModel), only the fields it shows.
    /// </summary>
    public class YkTransferRecItem
    {
        public string BarcodeType { get; set; }
        public string Medicinecode { get; set; }
        public string Barcode { get; set; }
        public string Medicinename { get; set; }
        public string Specifications { get; set; }
        public decimal Quantity { get; set; }
        public string Unit { get; set; }
        public decimal Cost { get; set; }
        public decimal Tradeprice { get; set; }
    }

    /// <summary>
    /// Texts of the drug-store forms.
    /// </summary>
    public static class YaoKuForm
    {
        /// <summary>
        /// The barcode type's name from the base dictionary group "BarcodeType" (matched on the entry's id or
        /// code); the type as given when the group holds no such entry.
        /// </summary>
        public static string GetBarcodeType(string barcodeType)
        {
            var entry = HisLocalCacheUtil.LoadBaseDict("BarcodeType")?
                .FirstOrDefault(d => d.Id == barcodeType || d.Code == barcodeType);
            return entry?.Name ?? barcodeType;
        }
    }
}
