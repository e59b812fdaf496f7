namespace RenneZa.His.Common
{
    /// <summary>
    /// 医嘱类型（医嘱规则按类型名匹配）
    /// </summary>
    public enum EnumYzType
    {
        RYFY, ZYFY, DJFY, HLJS, ZYZHY, JCHLJS, MZHLJS, YLXHLJS, HLFZ, HLJLZX, HLYWZX, RBYZ
    }

    /// <summary>
    /// 医嘱规则的设置列
    /// </summary>
    public enum YzColumnType
    {
        /// <summary>IsZx / Jzlr / Jszl / Dfv / Kstj of the rule row</summary>
        AddSub, DisableColumn, CalcTotal, DefaultValue, DeptAttr
    }
}
