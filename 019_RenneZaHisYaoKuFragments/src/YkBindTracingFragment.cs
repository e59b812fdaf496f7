/*
 * Shows the caller's tracing-code rows in a modal dialog grid. On load it gives Model the loading
 * indicator and the rows, a way to scroll the grid, and a close handler that submits when allowed.
 * Enter presses outside the trace-code box go to Model.MoveToNext, and row headers show 1-based
 * numbers.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Common.Controls;
using RenneZa.Common.Interfaces;
using RenneZa.His.Models;
using RenneZa.His.Models.Model;
using RenneZa.Common.Model.View;
using System.Windows.Controls.Primitives;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YkBindTracingFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YkBindTracingFragment : DialogFragmentModal
    {
        public static int MODULE_ID = 402700;
        private readonly ObservableCollection<YkTracingCode> TracingDatas;

        public Action OnFragmentLoadedAction;

        public YkBindTracingFragment(ObservableCollection<YkTracingCode> tracingDatas)
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
            // Kept until load, because Model.InitDatas is only called in OnFragmentLoaded.
            TracingDatas = tracingDatas;
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.Loading = DialogLoading;
            Model.InitDatas(TracingDatas);
            Model.GridScrollIntoViewAction = GridScrollIntoView;
            // Closing submits only if CommandSubmit.CanExecute(true) passes; otherwise nothing
            // extra runs.
            Model.OnDialogCloseAction = res =>
            {
                if (Model.CommandSubmit.CanExecute(true))
                {
                    Model.CommandSubmit.Execute(true);
                }
            };
            // Invoked last, so the caller's handler sees Model already wired and seeded.
            OnFragmentLoadedAction?.Invoke();
        }

        protected override void OnCommandMoveFocus(object obj)
        {
            if (obj is KeyEventArgs e)
            {
                // Enter inside the trace-code box is left to that box.
                if (e.OriginalSource == TbTraceCodes)
                {
                    return;
                }
                if (e.Key == Key.Return && !e.Handled)
                {
                    e.Handled = true;
                    // Only a result of 0 scrolls back to the first row.
                    switch (Model.MoveToNext(null))
                    {
                        case 0:
                            GridScrollIntoView(Model.TracingDatas[0]);
                            break;
                    }
                }
            }
        }

        private void GridScrollIntoView(YkTracingCode row)
        {
            DgTracingDatas.ScrollIntoView(row);
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so row 0 shows 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
    }
}
