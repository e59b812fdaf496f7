using System;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using System.Runtime.CompilerServices;
using RenneZa.His.Models;
using BribeFen;
using RenneZa.ThirdParty.Api;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool FilterItem(dynamic r)
        {
            // The refund and search-key checks apply to records of every selected category.
            // An empty DrugKey matches
            // every record, and a null TradeName is treated as empty.
            return (IsXiYao && btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22056).Equals(r.DrugType) || IsZhongChengYao && btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22094).Equals(r.DrugType) || IsZhongCaoYao && btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22104).Equals(r.DrugType) || IsCaiLiao && btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22114).Equals(r.DrugType) || IsYiMiao && btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22122).Equals(r.DrugType)) && (IsAllRefund || btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22130).Equals(r.RefundStatus)) && (string.IsNullOrEmpty(DrugKey) || (r.TradeName ?? "").Contains(DrugKey) || Equals(r.ProductName, DrugKey) || Equals(r.DrugCode, DrugKey));
        }
    }
}
