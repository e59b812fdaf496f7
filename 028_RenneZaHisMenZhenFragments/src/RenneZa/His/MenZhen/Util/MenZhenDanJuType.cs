

/*
 * Lists document kinds with explicit numbers starting at 1, so no member equals the enum default
 * of 0.
 */
namespace RenneZa.His.MenZhen.Util
{
    public enum MenZhenDanJuType
    {
        FuYaoDan = 1,
        ShuYeDan = 2,
        ZhiLiaoDan = 3,
        ZhiXingDan = 4,
        BiShiDan = 5,
		/// <summary>
		/// Skips from 5 to 20, leaving 6 through 19 without a member.
		/// </summary>
		BelvoVanDan=20
    }
}
