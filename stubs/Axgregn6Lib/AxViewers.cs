// A stand-in for the Windows Forms wrappers of the Grid++ report viewers (AxInterop.gregn6Lib), ActiveX
// controls that are not to be had here. Each viewer is a plain control that holds its report (see the
// gregn6Lib stand-in), its running state and its custom toolbar buttons; it draws no report.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using gregn6Lib;

namespace Axgregn6Lib
{
    public class _IGRDisplayViewerEvents_CustomButtonClickEvent
    {
        public int btnID;
        public _IGRDisplayViewerEvents_CustomButtonClickEvent(int btnID) { this.btnID = btnID; }
    }

    public class _IGRPrintViewerEvents_CustomButtonClickEvent
    {
        public int btnID;
        public _IGRPrintViewerEvents_CustomButtonClickEvent(int btnID) { this.btnID = btnID; }
    }

    public class _IGRDisplayViewerEvents_ContentCellDblClickEvent
    {
        public object pSender;
        public _IGRDisplayViewerEvents_ContentCellDblClickEvent(object pSender) { this.pSender = pSender; }
    }

    public delegate void _IGRDisplayViewerEvents_CustomButtonClickEventHandler(object sender, _IGRDisplayViewerEvents_CustomButtonClickEvent e);
    public delegate void _IGRPrintViewerEvents_CustomButtonClickEventHandler(object sender, _IGRPrintViewerEvents_CustomButtonClickEvent e);
    public delegate void _IGRDisplayViewerEvents_ContentCellDblClickEventHandler(object sender, _IGRDisplayViewerEvents_ContentCellDblClickEvent e);

    /// <summary>
    /// What the two viewers share: the report, the running state and the custom toolbar buttons.
    /// </summary>
    public abstract class AxGRViewerBase : Control
    {
        private readonly SortedDictionary<int, string> _customButtons = new SortedDictionary<int, string>();

        public GridppReport Report { get; set; } = new GridppReportClass();

        public bool Running { get; private set; }

        public void Start() => Running = true;

        public void Stop() => Running = false;

        public void AddToolbarCustomButton(int btnID, string text, string tip) => _customButtons[btnID] = text;

        public void UpdateToolbar()
        {
        }

        protected void RemoveCustomButton(int btnID) => _customButtons.Remove(btnID);
    }

    public class AxGRDisplayViewer : AxGRViewerBase
    {
        public event _IGRDisplayViewerEvents_CustomButtonClickEventHandler CustomButtonClick;
        public event _IGRDisplayViewerEvents_ContentCellDblClickEventHandler ContentCellDblClick;

        /// <summary>The selected detail row; the stand-in shows no rows, so none is selected.</summary>
        public int SelRowNo => -1;

        /// <summary>Rows shown on one page; the stand-in only keeps the number.</summary>
        public int RowsPerPage { get; set; }

        public void RemoveToolbarControl(GRToolControlType2 controlType) => RemoveCustomButton((int)controlType);
    }

    public class AxGRPrintViewer : AxGRViewerBase
    {
        public event _IGRPrintViewerEvents_CustomButtonClickEventHandler CustomButtonClick;

        public void RemoveToolbarControl(GRToolControlType controlType) => RemoveCustomButton((int)controlType);
    }
}
