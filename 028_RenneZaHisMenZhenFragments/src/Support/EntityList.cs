using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RenneZa.His.MenZhen
{
    /// <summary>A bindable list of rows (entities or dynamic records).</summary>
    public class EntityList<T> : ObservableCollection<T>
    {
        public EntityList()
        {
        }

        public EntityList(IEnumerable<T> items) : base(items)
        {
        }
    }
}
