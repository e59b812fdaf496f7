/*
 * A view model that keeps a PatientBLDocRecordEmrVM in the base class's named value store and
 * returns its own ParentModule when asked for the parent module.
 */
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.DocView.ViewModels;

namespace RenneZa.DocView.Fragments
{
	public class PatientBLDocRecordFgmVM : DocViewBaseViewModel
	{
        public PatientBLDocRecordFgmVM()
        {
        }

        public PatientBLDocRecordEmrVM EmrVM
        {
            get { return (PatientBLDocRecordEmrVM)GetValue(nameof(EmrVM)); }
            set { SetValue(value, nameof(EmrVM)); }
        }

        public override string GetParentModule()
        {
            return this.ParentModule;
        }
    }
}
