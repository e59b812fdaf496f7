using System.Collections.Generic;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// A row of a checkable list (the editor's order and result lists).
    /// </summary>
    public class TreeModel : DictionaryModel
    {
        public bool IsChecked { get => GetBool(nameof(IsChecked)); set => SetValue(value, nameof(IsChecked)); }
    }

    /// <summary>
    /// One inpatient order as the record editor lists it: child orders hang under the order their ParOrderId names.
    /// </summary>
    public class ZyOrderDto : TreeModel
    {
        public string OrderId { get => GetString(nameof(OrderId)); set => SetValue(value, nameof(OrderId)); }
        public string ParOrderId { get => GetString(nameof(ParOrderId)); set => SetValue(value, nameof(ParOrderId)); }
        public string BeginDate { get => GetString(nameof(BeginDate)); set => SetValue(value, nameof(BeginDate)); }
        public string EndDate { get => GetString(nameof(EndDate)); set => SetValue(value, nameof(EndDate)); }
        public List<object> Children { get => (List<object>)GetValue(nameof(Children)); set => SetValue(value, nameof(Children)); }
    }
}
