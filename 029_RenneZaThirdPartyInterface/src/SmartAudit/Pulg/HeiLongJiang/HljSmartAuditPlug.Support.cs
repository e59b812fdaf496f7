using System.Collections.Generic;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang
{
    /// <summary>
    /// The plug's transaction code and usage lookup, written from the pieces that use them: the
    /// outpatient charge check sends sysCode as the centre's transaction code, as the Guizhou plug
    /// sets its own in its constructor; the order details send the usage by its name from the
    /// local route dictionary (cHowId/cHowName).
    /// </summary>
    public partial class HljSmartAuditPlug : SmartAuditBase
    {
        private static List<dynamic> HOW_GIVE_LIST;

        public HljSmartAuditPlug()
        {
            // The centre's pre- and in-visit analysis transaction (3101).
            sysCode = YBConstant.Plug.xing;
        }

        /// <summary>
        /// The route's name for its code; a blank code gives "", a code the dictionary lacks is
        /// sent as it is.
        /// </summary>
        private string ConvertUsage(string usageCode)
        {
            if (string.IsNullOrWhiteSpace(usageCode))
                return "";
            if (HOW_GIVE_LIST == null)
                HOW_GIVE_LIST = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.How_Give);
            dynamic item = HOW_GIVE_LIST?.Find(x => usageCode == x.cHowId?.ToString());
            if (item != null)
                return item.cHowName?.ToString();
            return usageCode;
        }
    }
}
