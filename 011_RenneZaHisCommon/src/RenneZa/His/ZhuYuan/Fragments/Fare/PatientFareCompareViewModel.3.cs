using System;
using System.Dynamic;
using RenneZa.Common;
using RenneZa.His.Business;
using RenneZa.His.Business.ViewModels.Scheme;
using RenneZa.His.Common;
using RenneZa.His.Common.ViewModels;
using RenneZa.His.Models;
using RenneZa.His.Models.Output;
using RenneZa.His.Models.Parameters;
using RenneZa.His.Models.Print;
using RenneZa.His.Models.Scheme;
using RenneZa.His.ZhuYuan.Fragments.Dept;
using RenneZa.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class PatientFareCompareViewModel : RenneZa.Common.Fragments.ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Stored upper-cased, with null kept as null. The rows are refiltered only after storing,
        /// so FilterFareDatas reads the new key.
        /// </summary>
        public string FilterKey { get => GetString(); set { SetValue(value?.ToUpper()); FilterFareDatas(); } }
        public bool IsZhuYuanCompare { get => GetBool(); set => SetValue(value); }
    }
}
