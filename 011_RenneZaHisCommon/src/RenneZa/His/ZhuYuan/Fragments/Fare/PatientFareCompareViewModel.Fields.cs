/*
 * Holds the filter text and comparison-mode flag for a fare comparison list; setting the filter
 * immediately refilters the fare data.
 */
using System;
using System.Dynamic;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class PatientFareCompareViewModel : RenneZa.Common.Fragments.ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// The key is stored uppercased (null stays null), and filtering reruns on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public string FilterKey { get => GetString(); set { SetValue(value?.ToUpper()); FilterFareDatas(); } }
        public bool IsZhuYuanCompare { get => GetBool(); set => SetValue(value); }
    }
}
