/*
 * Copies one cost entry from the ybCostProperties string map into detail under a different key, as
 * a non-negative decimal rounded to two places.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Windows.Forms;
using RenneZa.Api.V2;
using RenneZa.ThirdParty.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        private sealed partial class ExportContext
        {
            internal void SetCostDetail(string code, string name)
            {
                decimal value = default(decimal);
                // A missing or empty code leaves the value at zero.
                if (ybCostProperties.ContainsKey(code) && !string.IsNullOrEmpty(ybCostProperties[code]))
                {
                    // Text that fails to parse also yields zero.
                    decimal.TryParse(ybCostProperties[code], out value);
                }
                // Negative values are clamped to zero; others use banker's rounding, e.g. 2.345
                // becomes 2.34 and 2.355 becomes 2.36.
                detail[name] = value < decimal.Zero ? decimal.Zero : decimal.Round(value, 2, MidpointRounding.ToEven);
            }
        }
    }
}
