/*
 * Fixes the EMR system ID and exposes system parameters read through HisModule.HisParam for that
 * ID.
 */
using System.Runtime.CompilerServices;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Constant
{
    public class EmrSystem
    {
        public static readonly int EmrSystemID = 901000;

        /// <summary>
        /// Expression-bodied properties call HisParam on every access rather than caching, so each
        /// read reflects the current parameter value.
        /// </summary>
        public static string EmrDefaultPaper => HisModule.HisParam(EmrSystemID, HisSysParam.SYS_PA_100137, "");

        public static string EmrDefaultHeader => HisModule.HisParam(EmrSystemID, HisSysParam.SYS_PA_100138);

        public static string EmrDefaultFooter => HisModule.HisParam(EmrSystemID, HisSysParam.SYS_PA_100139);

        public static string EmrIsFinishWithPrint => HisModule.HisParam(EmrSystemID, HisSysParam.SYS_PA_100140);

        public static string EmrTiWenDanJoinShouSuDate => HisModule.HisParam(EmrSystemID, HisSysParam.SYS_PA_100002);

        public static string EmrAllowHuShiZhangQianZi => HisModule.HisParam(EmrSystemID, HisSysParam.SYS_PA_100057);
    }
}
