using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.KeDong;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Interface.SmartAudit.Pulg.GuiZhou;
using RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang;
using RenneZa.ThirdParty.Interface.SmartAudit.Pulg.KeDong;
using RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing;

namespace RenneZa.ThirdParty.Interface.SmartAudit
{
    /// <summary>
    /// Chooses the smart-audit plug from system parameter 100250 ("plugId;use;url;key"): the first
    /// field is the plug's id. Returns null when the setting is blank or names no plug, as the
    /// invoice factory does, so SmartAuditService.New reports the failure.
    /// </summary>
    public class SmartAuditInterfaceFactory
    {
        /// <summary>The Guizhou insurance audit plug's id (GzSmartAuditPlug.ID).</summary>
        public const string GZ = "23305";

        /// <summary>The HeiLongJiang audit plug's id: that of the insurance plug-in whose centre it
        /// calls (RaldaVioYbPlug.ID).</summary>
        public const string HLJ = "2306";

        /// <summary>The LiaoNing audit plug's id: that of the insurance plug-in whose centre it
        /// calls (HuaXinYbPlug.ID).</summary>
        public const string LN = "2106";

        public static ISmartAuditInterface Create()
        {
            string param = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100250, "", false);
            if (string.IsNullOrWhiteSpace(param))
            {
                return null;
            }
            string plugId = param.Split(';')[0].Trim();
            if (GZ.Equals(plugId))
            {
                return new GzSmartAuditPlug();
            }
            if (KeDongApi.ID.ToString().Equals(plugId))
            {
                return new KeDongSmartAuditPlug();
            }
            if (HLJ.Equals(plugId))
            {
                return new HljSmartAuditPlug();
            }
            if (LN.Equals(plugId))
            {
                return new LnDlSmartAuditPlug();
            }
            return null;
        }
    }
}
