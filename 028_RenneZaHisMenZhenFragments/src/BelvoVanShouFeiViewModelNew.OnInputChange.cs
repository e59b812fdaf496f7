/*
 * Reacts to an edit of the selected drug row: caps unqty at maxUnqty for flagged rows, recomputes
 * its Money from Price and Amount, then refreshes the total.
 */
using System;
using System.Dynamic;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        #region Reactives

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnInputChange(object obj)
        {
            try
            {
                // Members bind at runtime; a missing member or unparsable number throws, skipping
                // the remaining steps.
                dynamic item = YaoPinDgRowItem;

                // Only lines flagged "1" are limit-checked; a null or absent flag (the priced rows
                // carry none) skips the check but the amount is still recalculated.
                if ("1".Equals(Renneza.Service.Client.Data.DataUtil.GetItemValue((object)item, "hasUnqty")))
                {
                    // Example: maxUnqty 2, unqty 5 resets unqty to 2.
                    if (int.Parse(item.maxUnqty.ToString()) < int.Parse(item.unqty.ToString()))
                    {
                        Messager.Warning(string.Format("药品({0})已拆零,不能再次拆零", item.maxUnqty));
                        item.unqty = item.maxUnqty;
                    }
                }

                item.Money = NumberUtil.GetTotalAmount(item.Price.ToString(), item.Amount.ToString());

                // Runs after Money is set so the total includes this row.
                CalcTotalMoeny();
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
