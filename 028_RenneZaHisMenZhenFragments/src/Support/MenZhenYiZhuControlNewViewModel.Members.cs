using System.Collections.Generic;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel
    {
        /// <summary>The order-type columns of the order entry (the outpatient order types plus "常用").</summary>
        private List<GyDictYzType> yzTypes;

        /// <summary>Focus mode: the "常用" column follows "A01" instead of leading.</summary>
        public bool IsFocusModel { get => GetBool(); set => SetValue(value); }
    }
}
