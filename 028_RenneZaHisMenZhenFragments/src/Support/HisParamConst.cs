namespace RenneZa.His.MenZhen
{
    /// <summary>
    /// Names of the query arguments the outpatient screens send to the API server.
    /// </summary>
    public static class HisParamConst
    {
        /// <summary>就诊流水号</summary>
        public const string FLOW_NO = "FlowNo";
    }
}
