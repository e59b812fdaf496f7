/*
 * Manages part of the outpatient charging view model. It rebuilds DjlxDict from the
 * _BaseRegTypeList entries matching a brlx value and preselects one entry through SelDjlxIndex. It
 * also recomputes the selected fare line's Money, copies Zjhm to the clipboard, and removes the
 * fare lines of a deselected prescription from FareList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls;
using RenneZa.DocView;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.Fragments;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.YiBao;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenShouFeiViewModel : ListViewModel<object>
    {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ChangeDjlxDict(string brlx)
        {
            // An empty or whitespace brlx falls back to BaseQfList.T_BRLX_ZC, so the filter always
            // compares against a concrete value.
            if (string.IsNullOrWhiteSpace(brlx))
            {
                brlx = BaseQfList.T_BRLX_ZC;
            }
            //filter
            var filterBaseRegTypeList = _BaseRegTypeList?.Where(t => t.Brlx.ToString().Equals(brlx))?.ToList();
            // When nothing matches, the user is alerted and DjlxDict and SelDjlxIndex keep their
            // previous values.
            if(filterBaseRegTypeList == null || filterBaseRegTypeList.Count==0)
            {
                WdWinUtils.Alert("未找到对应挂号类型，请检查排班信息", "结算");
                return;
            }

            // ToDictionary throws if two filtered entries share the same Code.
            DjlxDict = filterBaseRegTypeList.ToDictionary<BaseDjlx, object, object>(k => k.Code, v => v.Name);
            var defaultIndex = 0;
            if(SelJieSuanPatientItem != null && string.Equals(brlx, SelJieSuanPatientItem.Bjcb?.ToString()))
            {
                // The index follows the dictionary's enumeration order, and FindIndex returns -1
                // when no key matches.
                defaultIndex = DjlxDict.ToList().FindIndex(i => i.Key.Equals(SelJieSuanPatientItem.Bjcb.GetJcbXm()));
            }
            // A missing match, such as -1, selects the first entry at index 0.
            SelDjlxIndex = defaultIndex < 0 ? 0 : defaultIndex;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MenZhenShouFeiViewModel() : base()
        {

        }



        //复制身份证 zjhm
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CopyZjhmToClipboard(object param)
        {
            Clipboard.SetDataObject(Zjhm);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CalcMoney(object param)
        {
            // Any exception from the calculation or from ShowFareInfo is caught and ignored.
            try
            {
                if (SelFareItem == null)
                {
                    return;
                }

                var selFareItem = SelFareItem;
                // Money is recomputed from ExecUnitPrice and Quantity, both passed as strings.
                selFareItem.Money = NumberUtil.GetTotalAmount(selFareItem.ExecUnitPrice.ToString(), selFareItem.Quantity.ToString(), 2);
                ShowFareInfo();
            }
            catch (Exception)
            {
            }
        }


        //选择处方
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectOrDiscardMed(MzPrescriptionViewModel c)
        {
            //设置为不选中
            if (!c.isSelect)
            {
                // ToList takes a snapshot of the matches first, because removing from FareList
                // while its Where query is being enumerated would fail. Selecting a prescription
                // does nothing here.
                FareList.Where(t => t.PrescriptionCode.Equals(c.PrescriptionCode)).ToList().ForEach(RemoveFareListItem);
              
            }
        }


        //移除FareListItem
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RemoveFareListItem(MzSettCostViewModel fare)
        {
            FareList.Remove(fare);
        }
    }
}
