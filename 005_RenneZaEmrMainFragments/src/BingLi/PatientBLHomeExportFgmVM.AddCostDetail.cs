/*
 * Records one cost row against a per-category detail table and running patient totals, using
 * costMap, detail, patient and costSet shared across the class.
 */
using log4net;
using Microsoft.Win32;
using System;
using System.Net.Http.Headers;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.ThirdParty.Api;
using RenneZa.Emr.Main.Properties;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        private void AddCostDetail(dynamic cost)
        {
            // A blank or unmapped CostType falls back to "其中", so costMap must hold that key or
            // the lookup below throws.
            var costType = string.IsNullOrWhiteSpace(cost.CostType) || !costMap.ContainsKey(cost.CostType) ? "其中" : cost.CostType;
            var costKey = costMap[costType];
            // Banker's rounding to cents: 2.345 becomes 2.34 and 2.355 becomes 2.36.
            detail[$"{costKey}:0303"] = Math.Round((decimal)cost.Sum0303, 2, MidpointRounding.ToEven);
            detail[$"{costKey}:0108"] = Math.Round((decimal)cost.Sum0108, 2, MidpointRounding.ToEven);
            detail[$"{costKey}:0201"] = Math.Round((decimal)cost.Sum0201, 2, MidpointRounding.ToEven);
            detail[$"{costKey}:0311"] = Math.Round((decimal)cost.Sum0311, 2, MidpointRounding.ToEven);
            detail[$"{costKey}:0503"] = Math.Round((decimal)cost.Sum0503, 2, MidpointRounding.ToEven);

            // Totals use +=, so a repeated cost type overwrites its detail cells but adds to the
            // totals again; Sum0303 feeds SumTotalFee.
            patient.SumTotalFee += Math.Round((decimal)cost.Sum0303, 2, MidpointRounding.ToEven);
            patient.Sum0108 += Math.Round((decimal)cost.Sum0108, 2, MidpointRounding.ToEven);
            patient.Sum0201 += Math.Round((decimal)cost.Sum0201, 2, MidpointRounding.ToEven);
            patient.Sum0311 += Math.Round((decimal)cost.Sum0311, 2, MidpointRounding.ToEven);
            patient.Sum0503 += Math.Round((decimal)cost.Sum0503, 2, MidpointRounding.ToEven);

            // Adds the resolved type, including the fallback, to costSet.
            costSet.Add(costType);
        }
    }
}
