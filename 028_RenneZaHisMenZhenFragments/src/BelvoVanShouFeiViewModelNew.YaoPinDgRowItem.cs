/*
 * Marks the selected grid row editable or read-only by its Yakpg_Type and sets the previous
 * selection back to editable.
 */
using System.Dynamic;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        public dynamic YaoPinDgRowItem
        {
            get => GetValue();
            set
            {
                // A null selection skips the flag changes but still stores null and clears
                // PreRowItem.
                if (value != null)
                {
                    // Only the five listed types stay editable; any other type, even null, becomes
                    // read-only.
                    if ("检验检查".Equals(value.Yakpg_Type)
                        || "材料费".Equals(value.Yakpg_Type)
                        || "治疗费".Equals(value.Yakpg_Type)
                        || "处置费".Equals(value.Yakpg_Type)
                        || "手术费".Equals(value.Yakpg_Type))
                    {
                        value.IsReadOnly = false;
                    }
                    else
                    {
                        value.IsReadOnly = true;
                    }

                    if (PreRowItem != null)
                    {
                        // The old row becomes editable again, whatever its type.
                        PreRowItem.IsReadOnly = false;
                    }
                }

                SetValue(value, nameof(YaoPinDgRowItem));
                // Kept so the next assignment can reset this row.
                PreRowItem = value;
            }
        }

    }
}
