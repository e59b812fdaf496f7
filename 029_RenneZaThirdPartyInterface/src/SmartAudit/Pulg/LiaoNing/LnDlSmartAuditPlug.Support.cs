namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    /// <summary>
    /// The centre's transaction codes the LiaoNing audit pieces name, beside YBConstant.Plug.xing
    /// (3101, the check the outpatient charge sends).
    /// </summary>
    internal static class Consts
    {
        /// <summary>The in-stay analysis (3102) the inpatient charge registration sends.</summary>
        public const string ZyFySyncDspo = "3102";
    }

    /// <summary>
    /// The visit's medical type as the audit sends it, written from its caller.
    /// </summary>
    partial class LnDlSmartAuditPlug : Interface.SmartAuditBase
    {
        /// <summary>
        /// The visits keep the insurance's own medical-type codes (YBConstant.MedicalType: 11, 13,
        /// ...), so the code goes as it is; a blank one gives "".
        /// </summary>
        private string GetMedType(string medType)
        {
            return string.IsNullOrWhiteSpace(medType) ? "" : medType.Trim();
        }
    }
}
