/*
 * Shows month-by-month stock summary rows for one drug stock record. The constructor keeps the
 * drug stock id and summary type. When the fragment loads, it passes them to
 * YkDrugStockApi.SummaryData and puts the result into the view model's Items. A loading indicator
 * is shown around that call, and any exception is shown as a warning. The Excel command exports
 * the bound Grid.
 */
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.Controls.Excel;
using RenneZa.His.Models.Db;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using RenneZa.Common;

namespace RenneZa.His.YaoKu.Fragments.FenXi
{
    public class StockSumDetailViewModel : ListViewModel<YkStockMonthSum>
    {
        public ActionCommand CommandExcel { get => GetValue<ActionCommand>();  set => SetValue(value); }

        public StockSumDetailViewModel() { }
    }

    public partial class StockSumDetailFragment : FragmentList
    {
        /// <summary>
        /// Kept so that the load step, which runs after construction, can use the constructor's
        /// arguments.
        /// </summary>
        private string DrugStockId { get; set; }

        private int SumType { get; set; }

        public StockSumDetailFragment(string name, string specs, string drugStockId, int sumType)
        {
            InitializeComponent();
            Model.Title = $"药品「{name}」[{specs}]的月份汇总信息";

            DrugStockId = drugStockId;
            SumType = sumType;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // The data is fetched only once the fragment has loaded, not in the constructor.
            InitializeData(DrugStockId, SumType);
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or catch its exceptions, so the
        /// method catches them itself.
        /// </summary>
        async void InitializeData(string drugStockId, int sumType)
        {
            try
            {
                Loading?.Show();

                var resultList = await YkDrugStockApi.SummaryData(drugStockId, sumType);
                // A null or empty result leaves Items unchanged.
                if (resultList?.Count > 0)
                {
                    Model.Items = new ObservableCollection<YkStockMonthSum>(resultList);
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                // Runs on both success and failure, so the loading indicator never stays visible.
                Loading?.Hide();
            }
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();
            Model.CommandExcel = new ActionCommand(OnCommandExcel, 500);
        }

        void OnCommandExcel(object obj)
        {
            ExcelExport.ExportExcel(this, Grid);
        }
    }
}
