namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgReadCardFgmVM
    {
        // Codes of the national insurance dictionaries the page's two type lists hold
        // (MDTRT_CERT_TYPE: 01 电子凭证, 02 身份证, 03 社会保障卡; PSN_CERT_TYPE: 01 居民身份证).
        // PSN_CERT_TYPE_SFZ doubles as the e-voucher code, which is how Init steers a plain read
        // into the EcQuery branch.
        private const string PSN_CERT_TYPE_SFZ = "01";
        private const string MDTRT_CERT_TYPE_SFZ = "02";
        private const string MDTRT_CERT_TYPE_YLIC = "03";
    }
}
