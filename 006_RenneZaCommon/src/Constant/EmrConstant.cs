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



    }



   


}
