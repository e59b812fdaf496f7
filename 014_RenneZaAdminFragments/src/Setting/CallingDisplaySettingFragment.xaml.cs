/*
 * Hosts the calling display settings in a modal fragment. When the fragment loads, it runs
 * Model.Init to read the settings file. When it closes, it passes Model.IsChanged to the optional
 * CloseAction callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using RenneZa.Common.Fragments;

namespace RenneZa.Admin.Fragments.Setting
{
    /// <summary>
    /// Interaction logic for CallingDisplaySettingFragment.xaml
    /// </summary>
    public partial class CallingDisplaySettingFragment : FragmentModal
    {
        public Action<bool> CloseAction = null;

        public CallingDisplaySettingFragment()
        {
            this.InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            this.Model.Init();
        }

        public override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // IsChanged starts false and only SaveSetting changes it, so closing without saving
            // reports false.
            CloseAction?.Invoke(Model.IsChanged);
        }
    }
}
