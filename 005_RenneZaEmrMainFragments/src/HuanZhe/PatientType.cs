/*
 * Patient list categories, numbered explicitly from 1 to 8, with no member valued 0.
 */
namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public enum PatientType
    {
        我的患者 = 1,
        本科患者 = 2,
        我的本月 = 3,
        本科本月 = 4,
        我书写的转科患者 = 5,
        科室会诊患者 = 6,
        我的会诊患者 = 7,
        辅助科室患者 = 8
    }
}
