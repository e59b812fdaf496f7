/*
 * Blanks the ItemName of FareInfoRow whenever ItemTypeSelectChanged runs, leaving everything
 * untouched while FareInfoRow is null.
 */
using System.Dynamic;
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class NurseProofreadViewModel : ListViewModel<ExpandoObject>
    {
        void ItemTypeSelectChanged(object obj)
        {
            if (FareInfoRow != null)
            {
                FareInfoRow.ItemName = "";
            }
        }
    }
}
