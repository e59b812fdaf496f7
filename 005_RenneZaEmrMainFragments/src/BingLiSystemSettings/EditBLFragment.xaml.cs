using System;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// 病历模板的新建与编辑
    /// </summary>
    public partial class EditBLFragment : FragmentModal
    {
        public Action<EditBLFragmentVM> ActionSubmited { get; set; }

        public EditBLFragment()
        {
            InitializeComponent();
            Model.Fragment = this;
        }

        /// <summary>
        /// Invalid input keeps the page open; the callback runs after validation passes.
        /// </summary>
        protected override void OnCommandSubmit(object obj)
        {
            if (Model.Validate())
            {
                base.OnCommandSubmit(obj);
                ActionSubmited?.Invoke(Model);
                ParentFragment?.FragmentClose(this);
            }
        }
    }
}
