/*
 * A modal whose submit first validates its view model; only when that passes does it run the base
 * submit, hand the model to the caller's callback and ask the parent fragment to close it.
 */
using System;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings {
    /// <summary>
    /// CopyHospTemplateFragment.xaml 的交互逻辑
    /// </summary>
    public partial class CopyHospTemplateFragment : FragmentModal {
        private Action<CopyHospTemplateFragmentVM> _actionSubmited;

        public Action<CopyHospTemplateFragmentVM> ActionSubmited {
            get => _actionSubmited;
            set => _actionSubmited = value;
        }

        public CopyHospTemplateFragment() {
            InitializeComponent();
        }
        protected override void OnCommandSubmit(object obj) {
            if (Model.Validate()) {
                base.OnCommandSubmit(obj);
                // A null callback or parent is skipped, so the modal works without either.
                ActionSubmited?.Invoke(Model);
                ParentFragment?.FragmentClose(this);
            }
        }
    }
}
