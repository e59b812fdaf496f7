namespace RenneZa.ThirdParty.Interface.Soldevex
{
    /// <summary>
    /// 单据查询结果
    /// </summary>
    public class SoldevexBillQueryResult
    {
        /// <summary>
        /// 是否查询成功
        /// </summary>
        public bool Success { get; set; } = false;

        /// <summary>
        /// 查询失败原因或其它提示信息
        /// </summary>
        public string Msg { get; set; } = "";
    }
}
