using System.ComponentModel;
using System.Reflection;

namespace RenneZa.ThirdParty.Api.Util
{
    /// <summary>
    /// Gives a request's unset text fields a value, so the service receives every key as text.
    /// </summary>
    public static class DefaultValueExtension
    {
        /// <summary>
        /// For each public read/write property that is null: the value of its DefaultValueAttribute
        /// where it has one, else "" for a string property. Other properties are left as they are.
        /// </summary>
        public static void InitializationDefaultValue(this object obj)
        {
            foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0 || property.GetValue(obj, null) != null)
                {
                    continue;
                }
                var attribute = property.GetCustomAttribute<DefaultValueAttribute>();
                if (attribute != null)
                {
                    property.SetValue(obj, attribute.Value, null);
                }
                else if (property.PropertyType == typeof(string))
                {
                    property.SetValue(obj, string.Empty, null);
                }
            }
        }
    }
}
