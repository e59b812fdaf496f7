/*
 * Modal editor for apply information: the model is initialized on load, and submit awaits the
 * model's update, then shows a success alert and closes through the parent. The closing hook
 * passes the success flag to the callback on every close, including one that follows no successful
 * update, in which case it passes false. Enter moves focus to the next control unless the key came
 * from a list box item.
 */
using RenneZa.Common.Fragments;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Util;
using RenneZa.His.Common;

namespace RenneZa.Lis.Business.Fragments.Child
{
    /// <summary>
    /// UpdateApplyInfoFragment.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateApplyInfoFragment : FragmentModal
    {
        public UpdateApplyInfoFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitDatas();
        }

        /// <summary>
        /// Because this is async void, exceptions from the update are caught here, so the fragment
        /// stays open without an alert.
        /// </summary>
        protected override async void OnCommandSubmit(object obj)
        {
            try
            {
                if (!await Model.UpdateApplyInfo()) return;
                // Set only when UpdateApplyInfo passes its checks and its save completes; a failed
                // check or an exception skips the alert and the close and leaves the flag false.
                updateSuccess = true;
                
                WdWinUtils.Alert("修改成功！", "提示");
                ParentFragment?.FragmentClose(this);
            }
            catch (Exception e)
            {

            }
        }

        internal Action<bool> UpdatedApplyInfoAction;

        private bool updateSuccess = false;
        public override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            UpdatedApplyInfoAction?.Invoke(updateSuccess);
        }

        protected override void OnCommandMoveFocus(object obj)
        {
            var arg = obj as KeyEventArgs;
            if (arg != null && arg.Key == Key.Enter && !arg.Handled)
            {
                // Enter on a list box item returns without marking the key handled, so focus is
                // not moved.
                if (arg.OriginalSource is System.Windows.Controls.ListBoxItem)
                {
                    return;
                }

                arg.Handled = true;
                FocusUtil.MoveFocusToNext(this, OnFocusMoveOutside);
            }
        }
    }
}
