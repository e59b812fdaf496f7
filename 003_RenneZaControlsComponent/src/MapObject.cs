/*
 * A single key/value row, stored in DictionaryModel's named values under the names "Key" and
 * "Value".
 */
using RenneZa.Common.Model;

namespace RenneZa.Controls.Component
{
    public class MapObject : DictionaryModel
    {
        public string Key
        {
            get { return GetString("Key"); }
            set { SetValue(value, "Key"); }
        }

        public string Value
        {
            get { return GetString("Value"); }
            set { SetValue(value, "Value"); }
        }
    }
}
