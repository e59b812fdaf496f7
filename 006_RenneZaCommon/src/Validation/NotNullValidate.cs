/*
 * A WPF validation rule that fails when the bound value is null, empty or whitespace, and
 * optionally when it parses as the number zero. On failure the message is DisplayName followed
 * directly by ErrorMessage, with nothing in between.
 */
using System.Globalization;
using System.Windows.Controls;

namespace RenneZa.Common.Validation
{
    /// <summary>
    /// 验证控件Text不能为空
    /// </summary>
    public class NotNullValidate : ValidationRule
    {
        private string displayName = "";
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        private string errorMessage;
        /// <summary>
        /// 验证失败提示文本
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        private bool isDecodeDigit;
        /// <summary>
        /// 开启则校验输入数字内容是否为0 - 默认不开启，是否解析为数字并判断-数字字符串
        /// </summary>
        public bool IsDecodeDigit
        {
            get { return isDecodeDigit; }
            set { isDecodeDigit = value; }
        }



        /// <summary>
        /// 重写ValidationRule.Validate方法
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Formatting through {0} turns null into an empty string and any other value into its
            // ToString text.
            string val = string.Format("{0}", value);
            if (value == null || string.IsNullOrWhiteSpace(val))
            {
                return new ValidationResult(false, this.DisplayName + this.ErrorMessage);
            }

            decimal valDecimal;
            // With IsDecodeDigit on, "0", "0.00" and "-0" fail, while non-numeric text such as
            // "abc" passes. TryParse uses the current culture, not the cultureInfo argument.
            if (IsDecodeDigit && decimal.TryParse(val, out valDecimal) && valDecimal == 0)
            {
                return new ValidationResult(false, this.DisplayName + this.ErrorMessage);
            }

            return ValidationResult.ValidResult;
        }
    }
}
