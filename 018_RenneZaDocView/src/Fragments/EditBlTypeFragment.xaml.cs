/*
 * A modal fragment that stamps its model with a fixed module number and, on submit, runs the base
 * submit, hands the model to the optional callback, then asks the parent fragment to close it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.DocView.Fragments
{
    public partial class EditDocTypeFragment: FragmentModal
    {
        // ── 模块编号 ─────────────────────
        public static int MODULE_ID = 903033;

        /// <summary>编辑完成后的回调（可选，外部注册后收到主 ViewModel）</summary>
        public Action<EditBLTypeFragmentVM> ActionSubmited
        {
            get { return actionSubmited; }
            set { actionSubmited = value; }
        }
        private Action<EditBLTypeFragmentVM> actionSubmited;

        // ── 构造器 ──────────────────────────────────────────────────
        public EditDocTypeFragment()
        {
            InitializeComponent();

            this.Model.ModuleId = MODULE_ID;
        }

        protected override void OnCommandSubmit(object obj)
        {
            // An invalid model skips every step below, so the modal stays open and no callback
            // fires.
            if (Model.Validate())
            {
                base.OnCommandSubmit(obj);
                ActionSubmited?.Invoke(Model);
                ParentFragment?.FragmentClose(this);
            }
        }
    }
}
