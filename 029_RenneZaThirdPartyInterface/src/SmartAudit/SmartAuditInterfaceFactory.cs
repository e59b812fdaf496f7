using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.KeDong;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Interface.SmartAudit.Pulg.GuiZhou;
using RenneZa.ThirdParty.Interface.SmartAudit.Pulg.KeDong;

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
            return null;
        }
    }
}
