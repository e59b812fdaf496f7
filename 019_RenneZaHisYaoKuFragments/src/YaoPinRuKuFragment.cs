/*
 * A list fragment edits a single stock-in document. The constructors choose the view mode and
 * initialize the model, and InitialCommand binds each model command to a handler. The statistics
 * handler recomputes every line's amounts from the dynamic items and totals them into the model.
 * Closing the fragment runs an optional callback after the base close logic.
 */
using System;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YaoKu.Constant;
using RenneZa.ThirdParty.Interface;
namespace RenneZa.His.YaoKu.Fragments
{
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class YaoPinRuKuFragment : FragmentList
    {
        private int numberprice { get; set; } = 3;
        public static int MODULE_ID = 401000;
        public bool AutoIn
        {
            get
            {
                // This is queried again on every read, with no caching, and is true only when the
                // returned parameter equals exactly "1".
                return HisModule.HisParam(
                    YaoPinRuKuFragment.MODULE_ID, HisSysParam.SYS_PA_100101, "", false).Equals("1");
            }
        }
        public Action CloseAction { get; set; }
        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // This runs after base.OnClosed, and the null-conditional call lets the fragment close
            // when no callback was set.
            CloseAction?.Invoke();
        }
        public YaoPinRuKuFragment()
        {
            this.InitializeComponent();
            this.InitModel(null);
        }

        public YaoPinRuKuFragment(string documentId, ViewMode mode)
        {
            this.InitializeComponent();
            // A blank or whitespace documentId forces ViewMode.Add whatever mode the caller
            // passes. The mode is set before InitModel runs, so it is already in place there.
            this.Model.Mode = string.IsNullOrWhiteSpace(documentId) ? ViewMode.Add : mode;
            this.InitModel(documentId);
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();
            // Save and Submit share OnCommandSave. Save passes true as the second argument, and
            // Submit relies on the parameter's default.
            this.Model.CommandSave = new ActionCommand(o => OnCommandSave(o, true), 500);
            this.Model.CommandSubmit = new ActionCommand(o => OnCommandSave(o), 500);
            this.Model.CommandAudit = new ActionCommand(o => SubmitData(), 500);
            this.Model.CommandBack = new ActionCommand(o => ButCancel_Click(null, null), 500);
            this.Model.CommandPrint = new ActionCommand(OnCommandPrint, 500);
            this.Model.CommandExcel = new ActionCommand(OnCommandExcel, 500);
            Model.CommandRefresh = new ActionCommand(o => NetworkLoadData(), 500);
            // The statistics, unit and price commands are built without the 500 argument that the
            // other commands pass.
            this.Model.CommandStatistics = new ActionCommand(OnCommandStatistics);
            this.Model.CommandUnitChanged = new ActionCommand(OnCommandUnitChanged);
            this.Model.CommandInPriceChanged = new ActionCommand(OnCommandInPriceChanged);
            this.Model.CommandProcurePlane = new ActionCommand(o => OnInit(), 500);
            this.Model.CommandFindRuKuData = new ActionCommand(o => BtnSoldevex_Click(null, null), 500);
            this.Model.CommandSoldevexReupload = new ActionCommand(o => OnSave(), 500);
        }
        private async void InitializeData(string documentId)
        {
            // A blank id does nothing. Because the method is async void, callers cannot await it
            // or catch exceptions from Init.
            if (!string.IsNullOrWhiteSpace(documentId))
            {
                await this.Init(documentId);
            }
        }
        #region Commands
        private void OnCommandPrint(object obj)
        {
            this.Model.ShowMessage(Lang.Get(100587), IconType.Info);
        }

        private void OnCommandExcel(object obj)
        {
            // The export uses whichever grid matches IsEditable, so it follows the grid currently
            // in use.
            ExcelExport.ExportExcel(this,
               this.Model.IsEditable ? GridEditable : GridReadonly, Lang.Get(114241), false);
        }

        private void OnCommandStatistics(object obj)
        {
            // With Items null, both sums stay 0 and still overwrite TotalCost and TotalRetail.
            decimal countOfUinit = 0, countOfRetail = 0;
            if (this.Model.Items != null)
            {
                // Items are dynamic, so rukuzl, InPrice, RetailPrice and the amount members are
                // resolved at run time.
                foreach (dynamic item in this.Model.Items)
                {
                    // Both amounts are recomputed on every call and overwrite the stored ones.
                    // The typed 入库数量 rukuzl (checked by Validate) must format as a whole number, or
                    // long.Parse throws. Prices parse with the current culture. Example: rukuzl 3,
                    // InPrice 2.50 and RetailPrice 4.00 give InAmount 7.50 and RetailAmount 12.00.
                    item.InAmount = long.Parse($"{item.rukuzl}") * decimal.Parse($"{item.InPrice}");
                    item.RetailAmount = long.Parse($"{item.rukuzl}") * decimal.Parse($"{item.RetailPrice}");
                    countOfUinit += item.InAmount;
                    countOfRetail += item.RetailAmount;
                }
            }
            // For example, items with InAmount 7.50 and 5.00 give a TotalCost of 12.50.
            this.Model.TotalCost = countOfUinit;
            this.Model.TotalRetail=countOfRetail;
        }
        #endregion
    }
}
