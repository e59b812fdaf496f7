using System.Dynamic;
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class NurseProofreadViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// The page's command parameters, built here from the lookup the handlers compare with: select-all
        /// (OnSelectedRows) ticks every order on entry 0, and the add-fee handler (AddFareDataRow) makes an item fee row
        /// (Flag 1) on entry 0 and a drug fee row (Flag 0) on any other value; ParameterOther differs from entry 0 by
        /// construction.
        /// </summary>
        public string ParameterChecked => btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(0);

        public string ParameterOther => "!" + ParameterChecked;
    }
}
