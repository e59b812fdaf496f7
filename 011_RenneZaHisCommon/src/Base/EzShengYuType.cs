namespace RenneZa.His.Common.Base
{
    // The insurance centre's codes for these choices are not in the program: each constant holds the
    // label its only caller (012's patient form) shows for it, so the patient's ShengYuType /
    // ShengYuSurgeryType carry the chosen text.

    /// <summary>
    /// 生育类型
    /// </summary>
    public class EzShengYuType
    {
        public const string JiuZhen = "孕周内就诊";
        public const string DanGeYouShen = "孕周内1人有生育保险";
        public const string DanGeWuShen = "孕周内1人无生育保险";
        public const string ShuangFang = "孕周内2人有生育保险";
        public const string JiangGeWuShen = "孕周内2人无生育保险 ";
        public const string WaijieSanFang = "外阶段1人或以上有生育保险";
        public const string WaiJieWuShen = "外阶段孕产人员无生育保险";
    }

    /// <summary>
    /// 生育产次类型
    /// </summary>
    public class EzShengYuChanCiType
    {
        public const string YiDi = "孕周内1次迟产";
        public const string ErCi = "孕周内2次分娩";
        public const string SanCi = "孕周内3次分娩";
        public const string DuoCi = "孕周内3次以上分娩";
        public const string WaiJie = "外阶段1次及以上分娩";
        public const string WaiJieWuShen = "外阶段孕产发生人员无生育保险";
    }
}
