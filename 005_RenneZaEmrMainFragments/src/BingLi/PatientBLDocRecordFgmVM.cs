/*
 * Modal view model that holds the record editor's view model in a stored value.
 */
using RenneZa.Common.Fragments;
using RenneZa.Emr.View;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class PatientBLDocRecordFgmVM : ModalViewModel
    {
        public PatientBLDocRecordEmrVM EmrVM { get => (PatientBLDocRecordEmrVM)GetValue(); set => SetValue(value); }
    }
}
