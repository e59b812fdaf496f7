using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Select all and clear: every listed patient's IsSelect is set, as the DIP page's list does,
        /// and the list is announced again so the view reads the new marks.
        /// </summary>
        private void OnSellectAllCommand(object obj)
        {
            SetAllSelected(true);
        }

        private void OnCleanCommand(object obj)
        {
            SetAllSelected(false);
        }

        private void SetAllSelected(bool selected)
        {
            if (PatientList == null || PatientList.Count == 0)
            {
                return;
            }
            foreach (dynamic patient in PatientList)
            {
                patient.IsSelect = selected;
            }
            OnPropertyChanged("PatientList");
        }
    }
}
