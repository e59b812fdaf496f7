/*
 * Runs the dialog that binds trace codes to drug rows being sent. The constructor fills the shared
 * view model with the rows, the outpatient or inpatient type and the send flag. On load, the
 * fragment gives the model a loading indicator and a grid-scroll callback before InitDatas runs.
 * Enter advances through the model, and QueryTraceCodes posts the remaining codes to the trace
 * service for per-code counts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using RenneZa.His.YaoFang.Service;
using RenneZa.His.YiBao.Service;
using RenneZa.ThirdParty.Api;

namespace RenneZa.His.YaoFang.Fragments
{
    public partial class YfSendDrugBindTracingModal : ModalViewModel
    {
        private async Task<List<TraceCodeCounts>> QueryTraceCodes(List<string> codes)
        {
            // List.Remove drops only the first TraceWMCode entry, and it changes the caller's
            // list.
            codes.Remove(TraceWMCode);
            // If no codes remain after the removal, the method returns null rather than an empty
            // list, so callers must check for null.
            if (codes.Count == 0) return null;
            return await ServiceRequestV2.Post("org.trace.22_65_5").Json().IgnoreTimeCheck().Add("codeitems", codes)
                .RequestList<TraceCodeCounts>();
        }
    }
    /// <summary>
    /// Interaction logic for YfSendDrugBindTracingFragment.xaml
    /// </summary>
    public partial class YfSendDrugBindTracingFragment : DialogFragmentModal
    {
        public static int MODULE_ID = 309000;
        public YfSendDrugBindTracingModal TracingModel;
        public YfSendDrugBindTracingFragment(List<YfTracingCode> tracingDatas, int mzZyType, bool isSend)
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            Model.TracingDatas = tracingDatas;
            Model.MzZyType = mzZyType;
            Model.IsSend = isSend;
            this.TracingModel = Model;
        }

        protected override void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.Model.Loading = this.DialogLoading;
            // The callback is set before InitDatas, so it is already in place when InitDatas runs.
            Model.GridScrollIntoViewAction = GridScrollIntoView;
            Model.InitDatas();
        }

        protected override void OnCommandMoveFocus(object obj)
        {
            KeyEventArgs k = obj as KeyEventArgs;
            if (null != k)
            {
                // Keys from the trace-code text box go back to that box, so Enter there does not
                // move on to the next row.
                if (k.OriginalSource == TbTraceCodes)
                {
                    return;
                }
                if (k.Key == Key.Return && !k.Handled)
                {
                    k.Handled = true;
                    // When MoveToNext returns 0, the grid scrolls back to the first row.
                    if (Model.MoveToNext(null) == 0)
                    {
                        GridScrollIntoView(Model.TracingDatas[0]);
                    }
                }
            }
        }

        void GridScrollIntoView(YfTracingCode row)
        {
            this.DgTracingDatas.ScrollIntoView(row);
        }

        private void DataGrid_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the row at index 0 shows header 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
    }
}
