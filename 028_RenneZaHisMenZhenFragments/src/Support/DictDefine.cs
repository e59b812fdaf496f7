namespace RenneZa.His.MenZhen
{
    /// <summary>Names of the base dictionaries (HisLocalCacheUtil.LoadBaseDict).</summary>
    public static class DictDefine
    {
        public const string SEX = "性别";
    }

    /// <summary>Department attributes (HisLocalCacheUtil.HospitalDeptsByAttr).</summary>
    public static class HisDept
    {
        public const string IS_REGDEPT = "挂号部门";
    }
}
