namespace RenneZa.Main.Enums
{
    /// <summary>
    /// 医药机构类型（医院信息未带类型时取医院）
    /// </summary>
    public enum MedinsTypeEnum
    {
        医院 = 1
    }
}
