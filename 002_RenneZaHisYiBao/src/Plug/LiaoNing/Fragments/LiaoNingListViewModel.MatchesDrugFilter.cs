/*
 * Decides whether one row passes the drug list filter by checking its drug type against the
 * enabled type flags, its refund state and a search key.
 */
using System;
using System.Linq;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 药品筛选条件
        /// </summary>
        private bool MatchesDrugFilter(dynamic r)
        {
            // IsZhongChengYao accepts two type values. Refunded rows pass only when IsAllRefund is
            // set. An empty DrugKey matches every row, a null DrugCode counts as empty, the code
            // matches on a substring, and the name and spell code must match exactly.
            return ((IsXiYao && StringTable.StringLookup.Lookup(158756).Equals(r.DrugType)) || (IsZhongChengYao && StringTable.StringLookup.Lookup(162106).Equals(r.DrugType)) || (IsZhongChengYao && StringTable.StringLookup.Lookup(158680).Equals(r.DrugType)) || (IsZhongCaoYao && StringTable.StringLookup.Lookup(234430).Equals(r.DrugType)) || (IsCaiLiao && StringTable.StringLookup.Lookup(234440).Equals(r.DrugType))) && (IsAllRefund || !r.IsRefund) && (string.IsNullOrEmpty(DrugKey) || (r.DrugCode ?? "").Contains(DrugKey) || Equals(r.DrugName, DrugKey) || Equals(r.SpellCode, DrugKey));
        }
    }
}
