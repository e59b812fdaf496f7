/*
 * Abstract modal view model whose Api method asks WdDocViewApiFactory.Get for a factory keyed by
 * the result of the subclass's GetParentModule.
 */
using System.Runtime.CompilerServices;

namespace RenneZa.DocView.ViewModels
{
    using RenneZa.Common.Fragments;
    using RenneZa.DocView.Api;

    public abstract class DocViewBaseViewModel : ModalViewModel
    {
        private string _ParentModule;
        public string ParentModule { [MethodImpl(MethodImplOptions.NoInlining)] get => _ParentModule; [MethodImpl(MethodImplOptions.NoInlining)] set => _ParentModule = value; }
        public abstract string GetParentModule();
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual WdDocViewApiFactory Api()
        {
            // Keyed by GetParentModule, not the ParentModule property; Get is called anew on every
            // call.
            return WdDocViewApiFactory.Get(this.GetParentModule());
        }
    }
}
