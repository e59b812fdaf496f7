namespace RenneZa.His.YiBao.Util
{
    /// <summary>
    /// Insurance code texts used as the audit's trigger scene: the medical type of an inpatient
    /// (ZY) or outpatient (MZ) charge.
    /// </summary>
    public static class YbConstant
    {
        public static class MedType
        {
            public const string ZY = "2";
            public const string MZ = "1";
        }
    }
}
