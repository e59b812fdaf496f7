/*
 * Sets up the baby three-measurement sheet: the constructor fixes the module id, pager size and
 * report binding and sets the first and last focus controls, while model initialization and grid
 * attachment wait for the Loaded event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RenneZa.Common.Constant;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.Controls.Attached;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi {
    /// <summary>
    /// 宝宝-三测单
    /// </summary>
    public partial class BabySanCeSheetFgm : BLBaseFragmentModal {
        public static int MODULE_ID = 901108;

        public EventHandler ClosedEvent;

        public BabySanCeSheetFgmVM ViewModel { get { return this.Model; } }

        public BabySanCeSheetFgm() {
            InitializeComponent();

            this.Model.ModuleId = MODULE_ID;

            // The pager offers a single page size, so every page shows 7 rows.
            this.psPage.PageSizies = new int[] { 7 };

            this.Model.Report.Binding(this.Report, true);

            this.Loaded += this.BabySanCeSheetFgm_Loaded;

            this.FirstControl = this.txtTW;
            this.LastControl = this.txtEventRemark;
        }
        private void BabySanCeSheetFgm_Loaded(object sender, RoutedEventArgs e) {
            // Runs each time Loaded fires, after the controls exist, so the grid can be attached.
            this.Model.Init();
            WDControlAttach.AutoAttach(this.dgMain, true, true);
        }
    }
}
