/*
 * A selectable list entry that pairs an id and a name with an IsSelected flag, all kept in the
 * keyed store.
 */
namespace RenneZa.His.WeiHu.Model
{
    using RenneZa.Common.Model;

    public class DeptRoomSelect : DictionaryModel
    {
        public bool IsSelected { get => GetBool("IsSelected"); set => SetValue(value, "IsSelected");  }
        /// <summary>
        /// 科室Id或床位Id
        /// </summary>
        public long Id { get => GetLong("Id"); set => SetValue(value, "Id"); }
        public string Name { get => GetString("Name"); set => SetValue(value, "Name"); }
    }
}
