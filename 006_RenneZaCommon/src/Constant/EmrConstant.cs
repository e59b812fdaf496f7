namespace RenneZa.Common.Constant
{
    /// <summary>
    /// EMR业务相关常量
    /// </summary>
    public class EmrConstant
    {

        /// <summary>
        /// 病情知情同意书提交
        /// </summary>
        public static string BZCaseSaveTG = string.Empty;

        /// <summary>
        /// 元素组属性：只读（值 "1"）
        /// </summary>
        public const string EMRTAG_READONLY = "ReadOnly";

        /// <summary>
        /// 元素组属性：绑定列表数据（值 "1"）
        /// </summary>
        public const string EMRTAG_BINDDATA = "BindData";

        /// <summary>
        /// 元素属性：从医嘱选择时的医嘱编码
        /// </summary>
        public const string EMRTAG_ORDER_CODE = "OrderCode";

        /// <summary>
        /// 运行时元素的 Tag（每次填充都重新取值）
        /// </summary>
        public const string EMRTAG_SECURITY2 = "@Security2@";



    }



   


}
