namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 质控测量方法规则
    /// </summary>
    public class QcFunctionRule:DbAttributeBaseModel
    {
        /// <summary>
        /// Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Id { get { return GetString("Id"); } set { SetValue(value, "Id"); } }
        /// <summary>
        /// 方法Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string FunctionId { get { return GetString("FunctionId"); } set { SetValue(value, "FunctionId"); } }
        /// <summary>
        /// 规则Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string RuleId { get { return GetString("RuleId"); } set { SetValue(value, "RuleId"); } }
        /// <summary>
        /// 排序
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int OrderNo { get { return GetInt("OrderNo"); } set { SetValue(value, "OrderNo"); } }
        /// <summary>
        /// 失控规则提示
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string RulePrompt { get { return GetString("RulePrompt"); } set { SetValue(value, "RulePrompt"); } }
        /// <summary>
        /// 失控规则几次
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int RuleOver { get { return GetInt("RuleOver"); } set { SetValue(value, "RuleOver"); } }
        /// <summary>
        /// 违规提示
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string NotAccPrompt { get { return GetString("NotAccPrompt"); } set { SetValue(value, "NotAccPrompt"); } }
        /// <summary>
        /// 质控规则违规几次
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int NotAccRuleOver { get { return GetInt("NotAccRuleOver"); } set { SetValue(value, "NotAccRuleOver"); } }
    }
}
