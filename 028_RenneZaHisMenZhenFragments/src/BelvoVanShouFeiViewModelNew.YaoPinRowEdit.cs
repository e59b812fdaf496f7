/*
 * Opens the drug-row edit fragment for a prescription row and, after it submits, returns input to
 * the order entry. It first builds the unit choices the fragment offers by matching the row's
 * srScarceMedicine and srFirmSpeciFica values against YaoPinUnitDatas.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.DocView.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {

        /// <summary>
        /// 药品行编辑
        /// </summary>
        private void YaoPinRowEdit(dynamic yaoPinRow)
        {
            string bigUnit = yaoPinRow.srScarceMedicine.ToString();
            string smallUnit = yaoPinRow.srFirmSpeciFica.ToString();
            List<object> unitDatas = new List<object>();
            // When both unit fields are equal, only one choice is offered: the first entry with a
            // non-null value.
            if (bigUnit.Equals(smallUnit))
            {
                object tuple = YaoPinUnitDatas.FirstOrDefault(o => RenneZa.Common.Util.DynamicUtil.TryGetDynamicData(o, "value", null) != null);
                if (tuple != null) unitDatas.Add(tuple);
            }
            else
            {
                // Each lookup also accepts the 自定义 entry, so if that entry comes first, the same
                // entry can be added for both units.
                object tuple = YaoPinUnitDatas.FirstOrDefault(o => RenneZa.Common.Util.DynamicUtil.TryGetDynamicData(o, "unit", null) == bigUnit || RenneZa.Common.Util.DynamicUtil.TryGetDynamicData(o, "unit", null) == "自定义");
                if (tuple != null) unitDatas.Add(tuple);
                object tuple2 = YaoPinUnitDatas.FirstOrDefault(o => RenneZa.Common.Util.DynamicUtil.TryGetDynamicData(o, "unit", null) == smallUnit || RenneZa.Common.Util.DynamicUtil.TryGetDynamicData(o, "unit", null) == "自定义");
                if (tuple2 != null) unitDatas.Add(tuple2);
            }

            AddYaoPinFragmentNew frag = new AddYaoPinFragmentNew(yaoPinRow, unitDatas);
            // AfterAddRowData runs once the fragment is submitted.
            frag.FragmentSubmitAction = AfterAddRowData;
            Fragment.FragmentStackPush(new FragmentHolder(frag, false), -1);
        }



        private void AfterAddRowData()
        {
            // Clearing YzThing and focusing it readies entry of the next row.
            YzThing = "";
            YzThingFocus = true;
        }



    }


}
