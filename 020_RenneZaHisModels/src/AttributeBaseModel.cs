/*
 * Extends the dictionary-backed model's validation: once base validation passes, every writable
 * string property marked with IntTypeValueAttribute whose value is null, empty or whitespace is
 * set to "0", and the method then returns true.
 */
using RenneZa.Common.Model;

namespace RenneZa.His.Models
{
    /// <summary>
    ///  支持自定义属性
    /// </summary>
    public class AttributeBaseModel : DictionaryModel
    {
        public override bool Validate()
        {
            // A failed base check returns false at once, so no defaults are filled in that case.
            if (!base.Validate())
            {
                return false;
            }
            //自动检查
            foreach (var item in this.GetType().GetProperties())
            {
                if (item.IsDefined(typeof(IntTypeValueAttribute), false))
                {
                    // Properties without a setter are skipped, because they cannot take the
                    // default.
                    if (item.SetMethod != null)
                    {
                        var value = item.GetValue(this);
                        // Null, empty or whitespace strings become "0".
                        if (value is string || item.PropertyType == typeof(string))
                        {
                            if (string.IsNullOrWhiteSpace(value?.ToString()))
                            {
                                item.SetValue(this, "0");
                            }
                        }
                    }
                }
            }
            return true;
        }
    }
}
