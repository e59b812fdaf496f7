using RenneZa.Common.Model;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 字典对象
    /// </summary>
    public class WdDict : DictionaryModel
    {
        /// <summary>
        /// 分组ID
        /// </summary>
        public string GroupID { get => GetString("GroupID"); set => SetValue(value, "GroupID"); }

        /// <summary>
        /// 字典键值
        /// </summary>
        public string Key { get => GetString("Key"); set => SetValue(value, "Key"); }

        /// <summary>
        /// 字典数值
        /// </summary>
        public string Value { get => GetString("Value"); set => SetValue(value, "Value"); }


    }
}
