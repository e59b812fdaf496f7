/*
 * Patient states; 待结算患者 is declared third but valued 3, after 提交患者's 2.
 */
namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// 患者状态
    /// </summary>
    public enum PatientState
    {
        在院患者 = 0,
        出院患者 = 1,
        待结算患者 = 3,
        提交患者 = 2
    }
}
