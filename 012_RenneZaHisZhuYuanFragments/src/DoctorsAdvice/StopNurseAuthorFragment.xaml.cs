/*
 * Dialog fragment that collects a nurse before a stop action continues. On load, the view model is
 * filled with default values. On submit, a nurse must have been resolved into Model.NurseInfo. If
 * none is set, an alert is shown and the dialog stays open. Otherwise the selected nurse is handed
 * to the ActionSubmited callback and the dialog asks its parent to close it.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// StopNurseAuthorFragment.xaml 的交互逻辑
    /// </summary>
    public partial class StopNurseAuthorFragment : FragmentModal
    {
        /// <summary>
        /// Optional callback. It receives Model.NurseInfo only after a successful submit.
        /// </summary>
        public Action<object> ActionSubmited
        {
            get;
            set;
        }

        public StopNurseAuthorFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }

        protected override void OnCommandSubmit(object obj)
        {
            if (Model.NurseInfo == null)
            {
                WdWinUtils.Alert("请重新输入护士姓名或工号!", "提示");
                return;
            }
            // Reads the delegate once, so the null check and the call use the same value.
            var action = ActionSubmited;
            if (action != null)
            {
                action(Model.NurseInfo);
            }
            
            // With no parent fragment nothing closes the dialog, but the callback has already run.
            ParentFragment?.FragmentClose(this);
        }
    }
}
