using RenneZa.Emr.View;

namespace RenneZa.BribeFen.Fragments.Emr
{
    public partial class TEmrEditorVM
    {
        /// <summary>
        /// Binds the editor to its view, with the list-editor worker registered on the view's
        /// element menu.
        /// </summary>
        public TEmrEditorVM(WDEmrView view)
            : base(view)
        {
            this.WDEmrView = view;
            this.Worker = new TEmrCaseDocWorker(view.HCEmrView);
            view.HCEmrView.MenuCalls.Add(this.Worker);
        }
    }
}
