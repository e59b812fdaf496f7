/*
 * A modal fragment for editing document info: its constructor ties the model to a fixed module
 * number, the caller's parent module and this fragment, and a valid submit passes the model to an
 * optional callback before closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.DocView.Fragments
{
    public partial class EditDocInfoFragment : FragmentModal
    {
        // ── 模块编号 ──────────────────────────────
        public static int MODULE_ID = 903032;

        /// <summary>编辑完成后的回调（可选，外部注册后收到主 ViewModel）</summary>
        public Action<EditBLFragmentVM> ActionSubmited
        {
            get { return actionSubmited; }
            set { actionSubmited = value; }
        }

        private Action<EditBLFragmentVM> actionSubmited;

        // ── 构造器 ──────────────────────────────────────────────────
        /// <param name="parentModule">父模块标识</param>
        public EditDocInfoFragment(string parentModule)
        {
            InitializeComponent();

            this.Model.ModuleId = MODULE_ID;
            this.Model.ParentModule = parentModule;
            this.Model.Fragment = this;
        }

        // ── 提交 ─────────────────────────────────────────────────
        protected override void OnCommandSubmit(object obj)
        {
            if (Model.Validate())
            {
                base.OnCommandSubmit(obj);
                // The callback runs after the base submit and before closing; with no parent
                // fragment set, the modal is not closed here.
                ActionSubmited?.Invoke(Model);
                ParentFragment?.FragmentClose(this);
            }
        }
    }
}
