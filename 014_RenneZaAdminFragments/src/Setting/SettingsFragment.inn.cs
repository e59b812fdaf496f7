/*
 * Hosts the settings tabs and passes closing and closed events on to each tab whose content is a
 * Fragment. Tabs holding other content get no events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;

namespace RenneZa.Admin.Fragments.Setting
{
    /// <summary>
    /// SettingsFragment.xaml 的交互逻辑
    /// </summary>
    public  partial class SettingsFragment:Fragment
    {
        public SettingsFragment()
        {
            InitializeComponent();
        }

        public override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            foreach(TabItem item in TabControl.Items)
            {
                if(item.Content is Fragment fragment)
                {
                    fragment.OnClosing(e);
                    // Once any fragment sets Cancel, the remaining tabs are not asked and closing
                    // stops.
                    if (e.Cancel)
                        return;
                }
            }
        }

        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Every fragment tab gets OnClosed, which is where settings pages such as the common
            // one save their values.
            foreach (TabItem item in TabControl.Items)
            {
                if (item.Content is Fragment fragment)
                {
                    fragment.OnClosed(e);
                }
            }
        }
    }
}
