using System.Collections.Generic;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 出院记录领域类
    /// </summary>
    public class CaseExportHomeDomain
    {
        /// <summary>
        ///门急诊病历\出院记录\灾情\死亡病例\死亡证明 字典
        /// </summary>
        public static Dictionary<string, string> CanBaoMap = new Dictionary<string, string>
        {
            {"MenZhenBLCanBaoExportFgmV","门急诊病历" },
            {"ChuYuanJiLuCanBaoExportFgmV","出院记录" },
            {"BingChengTeBianCanBaoExportFgmV","灾情" },
            {"SiWangBingLiCanBaoExportFgmV","死亡病例" },
            {"SiWangZhengMingCanBaoExportFgm","死亡证明" },
            {"JunMinGongYongChangSuoTuJianBingFangUserControl","甲类传染病" },
            {"XianChangChuZhiJiLuView","现场记录" },
        };
    }
}
