/*
 * Chooses the medical-community plug for a third-party type from two system parameters read on
 * each call. WnMCPlug needs parameter 100356 set to 是 and type YGT_YSWN; AIPlug needs the first
 * ;-separated field of 100355 set to 是 and type AI_AUDIT_HEB. Any other case, or an exception,
 * returns null, so callers must check the result.
 */
using System;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing;
using static RenneZa.His.Common.HisModule;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity
{
    public class MCInterfaceFactory
    {
        public static IMCInterface Create(int ThirdType)
        {
            IMCInterface mcInterface = null;
            try
            {
                //如果渭宁平台启用，采用维宁的插件类
                bool isYswnEnable = "是".Equals(HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100356, "否"));

                bool isAIEnable = false;
                // A null parameter leaves AI audit off; for example 是;x enables it, while x;是 does
                // not.
                var para100355 = HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100355)?.Split(';');
                if (para100355 != null && para100355.Length > 0)
                {
                    isAIEnable = para100355[0] == "是"; 
                }

                if (isYswnEnable && ThirdType == ModuleUtil.YGT_YSWN)
                {
                    mcInterface = new WnMCPlug();
                    
                } else if (isAIEnable && ThirdType == ModuleUtil.AI_AUDIT_HEB) //AI审方
                {
                    mcInterface = new AIPlug();
                }
            }
            catch (Exception exc)
            {
                WdWinUtils.AlertConfirm("区域协同初始化异常:" + exc.Message, "错误");
            }
            return mcInterface;
        }
    }
}
