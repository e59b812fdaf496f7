/*
 * A modal whose submit validates its view model and, only on success, runs the base submit, passes
 * the model to the optional callback and closes through the parent. Each new instance takes its
 * module id from a shared static field.
 */
using System;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings {
    /// <summary>
    /// InsertDiagSelectTextFgm.xaml 的交互逻辑
    /// </summary>
    public partial class InsertDiagSelectTextFgm : FragmentModal {
        /// <summary>
        /// Static, so it is shared by all instances; the constructor copies it into the model, so
        /// it must be set before construction, and -1 remains if it never is.
        /// </summary>
        public static int MODULE_ID = -1;

        private Action<InsertDiagSelectTextFgmVM> _actionSubmited;

        public Action<InsertDiagSelectTextFgmVM> ActionSubmited {
            get => _actionSubmited;
            set => _actionSubmited = value;
        }

        public InsertDiagSelectTextFgm() {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
        protected override void OnCommandSubmit(object obj) {
            if (Model.Validate()) {
                base.OnCommandSubmit(obj);
                ActionSubmited?.Invoke(Model);
                ParentFragment?.FragmentClose(this);
            }
        }
    }
}
