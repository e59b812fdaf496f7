namespace RenneZa.Emr.Main.Constant
{
    /// <summary>
    /// 病人状态下拉框显示的名称（"非" + 名称 为其反选）
    /// </summary>
    public static class PatientStatusConstant
    {
        public const string InHos = "在院";
        public const string OutHos = "出院";
        public const string IsDeath = "死亡";
    }
}
