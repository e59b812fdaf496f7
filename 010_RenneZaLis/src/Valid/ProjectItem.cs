using RenneZa.Common.Model;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 收费项目：项目编码、名称、单位、标题、序号与价格。
    /// </summary>
    public class ProjectItem : DictionaryModel
    {
        public string ItemCode { get => GetString("ItemCode"); set => SetValue(value, "ItemCode"); }

        public string ItemName { get => GetString("ItemName"); set => SetValue(value, "ItemName"); }

        public string ItemUnit { get => GetString("ItemUnit"); set => SetValue(value, "ItemUnit"); }

        public string Title { get => GetString("Title"); set => SetValue(value, "Title"); }

        public string Index { get => GetString("Index"); set => SetValue(value, "Index"); }

        public decimal Price { get => GetDecimal("Price"); set => SetValue(value, "Price"); }

        public decimal ComPrice { get => GetDecimal("ComPrice"); set => SetValue(value, "ComPrice"); }
    }
}
