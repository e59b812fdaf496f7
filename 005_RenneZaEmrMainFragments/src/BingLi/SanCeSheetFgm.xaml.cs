using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RenneZa.Common.Controls;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models.Model;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Models.Db;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using Axgregn6Lib;
using RenneZa.Common.Converter;
using System.Windows.Resources;
using RenneZa.Controls.Attached;
using System.Windows.Media.Effects;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// SanCeSheetFgm.xaml 的交互逻辑
    /// </summary>
    public partial class SanCeSheetFgm : BLBaseFragmentModal
    {
        public static int MODULE_ID = 901105;
        public EventHandler ClosedEvent;
      
        public SanCeSheetFgmVM ViewModel => Model;
        public SanCeSheetFgm()
        { 
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            // The pager offers a single page size of 7.
            psPage.PageSizies = new int[] { 7 };
            Model.Report.Binding(Report, true);
            Loaded += SanCeSheetFgm_Loaded;
            tab.SelectionChanged +=Tab_SelectionChanged;

            FirstControl = this.dtTest;
            LastControl = txtEventRemark;
        }
       

        private void SanCeSheetFgm_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-added to the tree, so Init may run more
            // than once.
            Model.Init();
            WDControlAttach.AutoAttach(this.dgMain, true, true);
        }

        private void Tab_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // The third tab is never left selected. It triggers ShowCaldaBex, then selection moves to
            // the report tab if IsCaldaBex, otherwise to the data tab. The new index is 1 or 0, so the
            // re-raised event does nothing.
            if (tab.SelectedIndex == 2) {
                Model.ShowCaldaBex();
                if (Model.IsCaldaBex)
                {
                    tab.SelectedIndex = 1;
                }
                else {
                    tab.SelectedIndex = 0;
                }
            }
        }
    }

}
