namespace RenneZa.Common.Constant
{
    /// <summary>
    /// 字符串常量：页面参数名
    /// </summary>
    public static class ConstantStr
    {
        /// <summary>
        /// 页面参数（PostParams）中上级模块的键
        /// </summary>
        public const string PARAM_STR_FARGMENT_RETURN = "parentPart";
    }
}
