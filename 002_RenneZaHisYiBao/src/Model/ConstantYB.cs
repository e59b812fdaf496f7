namespace RenneZa.His.YiBao
{
    /// <summary>
    /// Keys of the settlement-reversal (冲正) data handed to a plug-in's Reversal: the plug-ins
    /// read the entries by these names.
    /// </summary>
    public static class ConstantYB
    {
        public const string 定点医药机构编号 = "定点医药机构编号";
        public const string 业务流水号 = "业务流水号";
        public const string 病历号 = "病历号";
        public const string 结算经办人 = "结算经办人";
        public const string 结算手动操作标志 = "结算手动操作标志";
        public const string 医保分类 = "医保分类";
    }
}
