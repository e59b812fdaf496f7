namespace BribeFen.TValidate
{
    /// <summary>
    /// Values of "rule" for number rules; the comparisons are written as in DateTimeRule.
    /// </summary>
    public static class EnumRuleNumber
    {
        public const string Lt = "<";
        public const string Lte = "<=";
        public const string Gt = ">";
        public const string Gte = ">=";
        public const string Eq = "==";
        public const string BetweenAnd = "betweenAnd";
    }

    /// <summary>
    /// Values of "rule" for string rules.
    /// </summary>
    public static class EnumRuleString
    {
        public const string Regex = "regex";
        public const string Eq = "==";
        public const string NotEq = "!=";
        public const string In = "in";
        public const string NotIn = "notIn";
        public const string Len = "len";
    }

    /// <summary>
    /// Values of "rule_type", the keys TRuleFactory builds rules from.
    /// </summary>
    public static class EnumRuleType
    {
        public const string IFFunc = "if";
    }
}
