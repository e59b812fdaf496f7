// A stand-in for the Windows Forms wrapper of the Grid++ report designer (AxInterop.grdes6Lib), an
// ActiveX control that is not to be had here. It holds the report being designed and raises the
// designer's save and open events; it offers no design surface.
using System;
using System.Windows.Forms;
using gregn6Lib;

namespace Axgrdes6Lib
{
    public class AxGRDesigner : Control
    {
        public GridppReport Report { get; set; } = new GridppReportClass();

        /// <summary>Cleared by a SaveReport/OpenReport handler to stop the designer's own action.</summary>
        public bool DefaultAction { get; set; } = true;

        public event EventHandler SaveReport;
        public event EventHandler OpenReport;

        /// <summary>Commits pending edits into Report; the stand-in has none.</summary>
        public void Post()
        {
        }

        /// <summary>Shows Report anew; the stand-in has nothing to redraw.</summary>
        public void Reload()
        {
        }
    }
}
