/*
 * Reads an items-source string once, in the constructor, and keeps the raw text, whether it has
 * the @{...} form, and for that form the "__binding" value from its JSON body.
 */
namespace BribeFen.TDataDriver
{
    /// <summary>
    /// 绑定表达式缓存类定义
    /// </summary>
    public class ItemsSourceCacheExpression
    {
        private readonly string _expression;
        private readonly string _binding;
        private readonly bool _isExpression;

        /// <summary>
        /// 创建一个表达式缓存类对象
        /// </summary>
        /// <param name="expression"></param>
        public ItemsSourceCacheExpression(string expression)
        {
            _expression = expression;
            // A null expression gives false, and both ends must match, so "@{x" is not an
            // expression.
            _isExpression = Expression?.StartsWith(@"@{") == true && Expression.EndsWith(@"}");
            if (IsExpression)
            {
                // Substring(1, Length - 1) drops only the leading @, so @{"__binding":"a"} parses
                // as {"__binding":"a"} and Binding becomes "a"; a parse result that is not an
                // object leaves Binding null.
                var jObj = Newtonsoft.Json.JsonConvert.DeserializeObject(Expression.Substring(1, Expression.Length - 1)) as Newtonsoft.Json.Linq.JObject;
                _binding = jObj?.Value<string>(@"__binding");
            }
        }

        /// <summary>
        /// 原始表达式
        /// </summary>
        public string Expression => _expression;

        /// <summary>
        /// 绑定信息
        /// </summary>
        public string Binding => _binding;

        /// <summary>
        /// 是否表达式
        /// </summary>
        public bool IsExpression => _isExpression;
    }
}
