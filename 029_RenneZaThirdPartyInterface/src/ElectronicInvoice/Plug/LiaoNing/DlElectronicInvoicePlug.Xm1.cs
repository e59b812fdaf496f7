using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    public partial class DlElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// The invoice item (XM1) of a HIS charge: the charge's matched fee-type name, turned into
        /// the bill's item code through the outpatient ("mz") or inpatient table built in the
        /// constructor; a name the table lacks is written as it is.
        /// </summary>
        private string GetItemXm1(string itemCode, int mzOrZy, string mzZy)
        {
            string name = GetChargeName(itemCode, mzOrZy);
            var dict = mzZy == "mz" ? chargeNameMzDict : chargeNameZyDict;
            return name != null && dict.TryGetValue(name, out string code) ? code : name;
        }
    }
}
