using System.Globalization;
using System.Windows.Controls;

namespace RenneZa.Common.Validation
{
    /// <summary>
    /// 验证控件Text为数字：整数，开启 IsAllowFloat 时也可为小数
    /// </summary>
    public class NumberValidate : ValidationRule
    {
        private bool isAllowFloat;
        /// <summary>
        /// 是否允许小数 - 默认不允许
        /// </summary>
        public bool IsAllowFloat
        {
            get { return isAllowFloat; }
            set { isAllowFloat = value; }
        }

        /// <summary>
        /// 重写ValidationRule.Validate方法
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string text = string.Format("{0}", value).Trim();
            var culture = cultureInfo ?? CultureInfo.InvariantCulture;
            bool isNumber = IsAllowFloat
                ? decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, culture, out _)
                : long.TryParse(text, NumberStyles.AllowLeadingSign, culture, out _);
            if (!isNumber)
            {
                return new ValidationResult(false, IsAllowFloat ? "请输入数字" : "请输入整数");
            }
            return ValidationResult.ValidResult;
        }
    }
}
