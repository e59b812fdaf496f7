namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Cost types of a patient's cost rows (<c>PatientCostRec.CostType</c>), which the front page sums into its
    /// cost items. The server's codes are not in the source, so each carries its own name (this build's choice).
    /// </summary>
    public static class CostType
    {
        public const string Ambulance = "Ambulance";
        public const string BedCost = "BedCost";
        public const string CaoYao = "CaoYao";
        public const string ChengYao = "ChengYao";
        public const string ChengYaoYongYao = "ChengYaoYongYao";
        public const string ChuangWeiFei = "ChuangWeiFei";
        public const string CostTravel = "CostTravel";
        public const string CuoHu = "CuoHu";
        public const string DialysisCrash = "DialysisCrash";
        public const string DialysisExamination = "DialysisExamination";
        public const string Examination = "Examination";
        public const string GaoZhi = "GaoZhi";
        public const string HuLiFei = "HuLiFei";
        public const string HuLiJiBie1 = "HuLiJiBie1";
        public const string HuaYan = "HuaYan";
        public const string HuaYanJianYan = "HuaYanJianYan";
        public const string JianCha = "JianCha";
        public const string JianYan = "JianYan";
        public const string JianZhenChaoSheng = "JianZhenChaoSheng";
        public const string JingShenSheShou = "JingShenSheShou";
        public const string KangFu = "KangFu";
        public const string LiChuang = "LiChuang";
        public const string NewBornBabyCost = "NewBornBabyCost";
        public const string NurseCost = "NurseCost";
        public const string NurseCrash = "NurseCrash";
        public const string OtherCrash = "OtherCrash";
        public const string RiChangHuLi = "RiChangHuLi";
        public const string ShouShu = "ShouShu";
        public const string ShuXue = "ShuXue";
        public const string Special = "Special";
        public const string TeShuHuLi = "TeShuHuLi";
        public const string TeShuZhiLiao = "TeShuZhiLiao";
        public const string TeShuZhiLiao1 = "TeShuZhiLiao1";
        public const string TeShuZhiLiao2 = "TeShuZhiLiao2";
        public const string TravelCost = "TravelCost";
        public const string Treat = "Treat";
        public const string XiYao = "XiYao";
        public const string XiYaoYongYao = "XiYaoYongYao";
        public const string XiaoYao = "XiaoYao";
        public const string XinLiKangFu = "XinLiKangFu";
        public const string XueLvJianCha = "XueLvJianCha";
        public const string ZhenLiao = "ZhenLiao";
        public const string ZhongChengYao = "ZhongChengYao";
        public const string ZhongLiu = "ZhongLiu";
        public const string ZhongYi = "ZhongYi";
        public const string ZiChuang = "ZiChuang";
        public const string ZiJian = "ZiJian";
    }
}
