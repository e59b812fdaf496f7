/*
 * Filters rows of the drug list: a row is kept only when its category matches an enabled category
 * flag, refunded rows are allowed or it is not refunded, and it matches the search key when one is
 * set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        private bool IsEligible(object r)
        {
            // Members are bound at runtime, so a row type lacking any property read below throws
            // when it is checked.
            dynamic row = r;
            // The Western-medicine flag accepts two category strings. An empty key keeps every
            // row. A null code is treated as empty so the substring check cannot throw. The code
            // matches on a substring, but the system ID and item code must equal the key exactly:
            // key "12" matches code "A123" but not item code "123".
            return (IsWesternMedicine && StringTable.StringLookup.Lookup(158756).Equals(row.DrugCategory)
                    || IsWesternMedicine && StringTable.StringLookup.Lookup(162106).Equals(row.DrugCategory)
                    || IsZhongChengYao && StringTable.StringLookup.Lookup(158680).Equals(row.DrugCategory)
                    || IsHerbalMedicine && StringTable.StringLookup.Lookup(234430).Equals(row.DrugCategory)
                    || IsCaiLiao && StringTable.StringLookup.Lookup(234440).Equals(row.DrugCategory))
                && (IsAllRefund || !row.IsRefund)
                && (string.IsNullOrEmpty(DrugKey)
                    || (row.FuwuxiangmuBianma ?? "").Contains(DrugKey)
                    || Equals(row.DrugSystemID, DrugKey)
                    || Equals(row.ItemCode, DrugKey));
        }
    }
}
