/*
 * Decides whether a dynamic row passes the list's category-tag, refund and search-key filters.
 */
using System;
using System.Linq;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.Controls;
using RenneZa.His.YiBao;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// 3505退费查询
    /// </summary>
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        private bool EvaluateRefund(dynamic r)
        {
            // All three groups must hold: a null AREA_CODE counts as empty, and Code and Pym must
            // equal DrugKey exactly rather than contain it.
            return (IsXiYao && "01".Equals(r.Tag)
                || IsXiYao && "02".Equals(r.Tag)
                || IsZhongChengYao && "03".Equals(r.Tag)
                || IsZhongCaoYao && "04".Equals(r.Tag)
                || IsCaiLiao && "08".Equals(r.Tag))
                && (IsAllRefund || !r.IsRefund)
                && (string.IsNullOrEmpty(DrugKey) || (r.AREA_CODE ?? "").Contains(DrugKey) || Equals(r.Code, DrugKey) || Equals(r.Pym, DrugKey));
        }
    }
}
