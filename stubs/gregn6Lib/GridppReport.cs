// A stand-in for the Grid++ report engine's type library (gregn6Lib), an ActiveX component that is not
// to be had here. It keeps a report's template text, parameters, printer settings and detail records
// in memory so that the program's code runs. It has no renderer: printing draws nothing, exporting
// reports that nothing was written, and the licence registration is always refused.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace gregn6Lib
{
    public enum GRExportType { gretXLS = 1, gretTXT, gretHTM, gretRTF, gretPDF, gretCSV, gretIMG }

    public enum GRExportImageType { greitBMP = 1, greitPNG, greitJPEG, greitGIF, greitTIFF, greitEMF }

    public enum GRPaperOrientation { grpoDefault = 0, grpoPortrait = 1, grpoLandscape = 2 }

    public enum GRPaperSourceKind { grpskUpper = 1, grpskLower, grpskMiddle, grpskManual, grpskEnvelope, grpskAutomaticFeed = 7 }

    public enum GRToolControlType { grtctPrint = 1, grtctPageSetup, grtctExport, grtctFirstPage, grtctPriorPage, grtctNextPage, grtctLastPage, grtctZoom, grtctClose }

    public enum GRToolControlType2 { grtct2Print = 1, grtct2PrintPreview, grtct2Export, grtct2Find, grtct2Refresh, grtct2Close }

    public enum GRControlType { grctText = 1, grctMemoBox, grctSubReport, grctPicture, grctBarcode, grctChart }

    public enum GRDockStyle { grdsNone = 0, grdsLeft, grdsTop, grdsRight, grdsBottom, grdsFill }

    public enum GRParameterDataType { grptString = 1, grptInteger, grptFloat, grptBoolean, grptDateTime }

    public interface IGRField
    {
        string Name { get; }
        object Value { get; set; }
        string AsString { get; set; }
    }

    public interface IGRFields : IEnumerable
    {
        int Count { get; }
        IGRField this[object index] { get; }
        int IndexByName(string name);
    }

    public interface IGRRecordset
    {
        IGRFields Fields { get; }
        void Empty();
        void Append();
        void Post();
    }

    public interface IGRDetailGrid
    {
        IGRRecordset Recordset { get; }
    }

    public interface IGRParameter
    {
        string Name { get; }
        GRParameterDataType DataType { get; set; }
        object Value { get; set; }
        string AsString { get; set; }
    }

    public interface IGRPrinter
    {
        string PrinterName { get; set; }
        string PaperName { get; set; }
        double PaperLength { get; set; }
        double PaperWidth { get; set; }
        GRPaperSourceKind PaperSource { get; set; }
        double TopMargin { get; set; }
        double BottomMargin { get; set; }
        double LeftMargin { get; set; }
        double RightMargin { get; set; }
        GRPaperOrientation PaperOrientation { get; set; }
        short PaperSize { get; set; }
        int Copies { get; set; }
    }

    public interface IGRSubReport
    {
        string Name { get; set; }
        GRDockStyle Dock { get; set; }
        bool ParentPageSettings { get; set; }
        GridppReport Report { get; }
    }

    public interface IGRControl
    {
        string Name { get; set; }
        GRControlType ControlType { get; }
        IGRSubReport AsSubReport { get; }
    }

    public interface IGRControls
    {
        int Count { get; }
        IGRControl Add(GRControlType controlType);
    }

    public interface IGRReportHeader
    {
        double Height { get; set; }
        bool CanGrow { get; set; }
        IGRControls Controls { get; }
    }

    public interface IGRReportHeaders
    {
        int Count { get; }
        IGRReportHeader Add();
    }

    public interface IGRE2IMGOption
    {
        string FileName { get; set; }
        GRExportImageType ImageType { get; set; }
        bool AllInOne { get; set; }
    }

    public interface IGRExportOption
    {
        GRExportType ExportType { get; }
        IGRE2IMGOption AsE2IMGOption { get; }
    }

    public interface IGridppReport
    {
        string Title { get; set; }
        IGRDetailGrid DetailGrid { get; }
        IGRDetailGrid RunningDetailGrid { get; }
        IGRPrinter Printer { get; }
        IGRReportHeaders ReportHeaders { get; }
        GRPaperOrientation DesignPaperOrientation { get; set; }
        double DesignPaperWidth { get; set; }
        double DesignPaperLength { get; set; }
        double DesignTopMargin { get; set; }
        double DesignBottomMargin { get; set; }
        double DesignLeftMargin { get; set; }
        double DesignRightMargin { get; set; }
        short DesignPaperSize { get; set; }
        bool Register(string serialNo);
        bool LoadFromStr(string text);
        string SaveToStr();
        bool LoadDataFromXML(string xml);
        IGRParameter ParameterByName(string name);
        IGRParameter AddParameter(string name, GRParameterDataType dataType);
        IGRField FieldByName(string name);
        IGRControl ControlByName(string name);
        void Print(bool showPrintDialog);
        IGRExportOption PrepareExport(GRExportType exportType);
        bool Export(bool doneMsgBox);
        void UnprepareExport();
        void ExportDirect(GRExportType exportType, string fileName, bool showOptionDlg, bool doneOpenFile);
    }

    public delegate void _IGridppReportEvents_PrintEndEventHandler();

    public interface GridppReport : IGridppReport
    {
        event _IGridppReportEvents_PrintEndEventHandler PrintEnd;
    }

    /// <summary>
    /// The in-memory report: template text, parameters, printer settings and detail records.
    /// </summary>
    public class GridppReportClass : GridppReport
    {
        private readonly Dictionary<string, GRParameter> _params = new Dictionary<string, GRParameter>(StringComparer.OrdinalIgnoreCase);
        private readonly List<GRControl> _controls = new List<GRControl>();
        private readonly GRDetailGrid _detailGrid = new GRDetailGrid();
        private readonly GRPrinter _printer = new GRPrinter();
        private readonly GRReportHeaders _headers;
        private string _template = "";
        private GRExportOption _export;

        public GridppReportClass()
        {
            _headers = new GRReportHeaders(_controls);
        }

        public string Title { get; set; } = "";
        public IGRDetailGrid DetailGrid => _detailGrid;
        public IGRDetailGrid RunningDetailGrid => _detailGrid;
        public IGRPrinter Printer => _printer;
        public IGRReportHeaders ReportHeaders => _headers;
        public GRPaperOrientation DesignPaperOrientation { get; set; }
        public double DesignPaperWidth { get; set; } = 210;
        public double DesignPaperLength { get; set; } = 297;
        public double DesignTopMargin { get; set; } = 10;
        public double DesignBottomMargin { get; set; } = 10;
        public double DesignLeftMargin { get; set; } = 10;
        public double DesignRightMargin { get; set; } = 10;
        public short DesignPaperSize { get; set; } = 9;

        public event _IGridppReportEvents_PrintEndEventHandler PrintEnd;

        /// <summary>
        /// The licence registration: the stand-in holds no licence and refuses every serial number.
        /// </summary>
        public bool Register(string serialNo) => false;

        public bool LoadFromStr(string text)
        {
            _template = text ?? "";
            _controls.Clear();
            _detailGrid.Rs.Reset();
            return true;
        }

        public string SaveToStr() => _template;

        /// <summary>
        /// Elements holding child elements become detail records (their children the fields); the
        /// other elements under the document's data node set the parameter of their name.
        /// </summary>
        public bool LoadDataFromXML(string xml)
        {
            if (string.IsNullOrEmpty(xml)) return false;
            var doc = XDocument.Parse(xml);
            var rs = _detailGrid.Rs;
            rs.Reset();
            foreach (var el in doc.Descendants())
            {
                if (el.HasElements)
                {
                    if (el.Elements().All(e => !e.HasElements) && el.Parent != null && el.Parent.Parent != null && el.Parent.Parent.Parent != null)
                    {
                        rs.Append();
                        foreach (var f in el.Elements()) rs.Fields.Get(f.Name.LocalName, true).Value = f.Value;
                        rs.Post();
                    }
                }
                else if (el.Parent != null && el.Parent.Name.LocalName == "Xml")
                {
                    (ParameterByName(el.Name.LocalName) ?? AddParameter(el.Name.LocalName, GRParameterDataType.grptString)).Value = el.Value;
                }
            }
            return true;
        }

        public IGRParameter ParameterByName(string name) => name != null && _params.TryGetValue(name, out var p) ? p : null;

        public IGRParameter AddParameter(string name, GRParameterDataType dataType)
        {
            var p = new GRParameter(name) { DataType = dataType };
            _params[name] = p;
            return p;
        }

        public IGRField FieldByName(string name) => _detailGrid.Rs.Fields.Get(name, false);

        public IGRControl ControlByName(string name) => _controls.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// There is no renderer and no printer behind the stand-in: nothing is printed, but the
        /// print run ends, so PrintEnd is raised.
        /// </summary>
        public void Print(bool showPrintDialog)
        {
            PrintEnd?.Invoke();
        }

        public IGRExportOption PrepareExport(GRExportType exportType) => _export = new GRExportOption(exportType);

        /// <summary>
        /// Nothing can be rendered, so no file is written and the export reports failure.
        /// </summary>
        public bool Export(bool doneMsgBox) => false;

        public void UnprepareExport() => _export = null;

        public void ExportDirect(GRExportType exportType, string fileName, bool showOptionDlg, bool doneOpenFile)
        {
            throw new NotSupportedException("The Grid++ report engine is not installed: " + exportType + " export is not available.");
        }
    }

    internal class GRParameter : IGRParameter
    {
        public GRParameter(string name) { Name = name; }
        public string Name { get; }
        public GRParameterDataType DataType { get; set; }
        public object Value { get; set; }
        public string AsString { get => Value?.ToString() ?? ""; set => Value = value; }
    }

    internal class GRPrinter : IGRPrinter
    {
        public string PrinterName { get; set; } = "";
        public string PaperName { get; set; } = "A4";
        public double PaperLength { get; set; } = 297;
        public double PaperWidth { get; set; } = 210;
        public GRPaperSourceKind PaperSource { get; set; } = GRPaperSourceKind.grpskAutomaticFeed;
        public double TopMargin { get; set; } = 10;
        public double BottomMargin { get; set; } = 10;
        public double LeftMargin { get; set; } = 10;
        public double RightMargin { get; set; } = 10;
        public GRPaperOrientation PaperOrientation { get; set; }
        public short PaperSize { get; set; } = 9;
        public int Copies { get; set; } = 1;
    }

    internal class GRDetailGrid : IGRDetailGrid
    {
        public readonly GRRecordset Rs = new GRRecordset();
        public IGRRecordset Recordset => Rs;
    }

    /// <summary>
    /// Records are rows of field values; the fields read and write the current row.
    /// </summary>
    internal class GRRecordset : IGRRecordset
    {
        public readonly List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
        public Dictionary<string, object> Current;
        private readonly GRFields _fields;

        public GRRecordset() { _fields = new GRFields(this); }

        public GRFields Fields => _fields;
        IGRFields IGRRecordset.Fields => _fields;

        public void Reset()
        {
            Rows.Clear();
            Current = null;
            _fields.Clear();
        }

        public void Empty()
        {
            Rows.Clear();
            Current = null;
        }

        public void Append()
        {
            Current = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        public void Post()
        {
            if (Current != null && !Rows.Contains(Current)) Rows.Add(Current);
        }
    }

    internal class GRFields : IGRFields
    {
        private readonly List<GRField> _list = new List<GRField>();
        private readonly GRRecordset _rs;

        public GRFields(GRRecordset rs) { _rs = rs; }

        public int Count => _list.Count;

        public IGRField this[object index] => index is int i ? _list[i] : Get(index?.ToString(), false);

        public int IndexByName(string name) => _list.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));

        public GRField Get(string name, bool create)
        {
            var i = IndexByName(name);
            if (i >= 0) return _list[i];
            if (!create) return null;
            var f = new GRField(name, _rs);
            _list.Add(f);
            return f;
        }

        public void Clear() => _list.Clear();

        public IEnumerator GetEnumerator() => _list.GetEnumerator();
    }

    internal class GRField : IGRField
    {
        private readonly GRRecordset _rs;

        public GRField(string name, GRRecordset rs)
        {
            Name = name;
            _rs = rs;
        }

        public string Name { get; }

        public object Value
        {
            get => _rs.Current != null && _rs.Current.TryGetValue(Name, out var v) ? v : null;
            set { if (_rs.Current != null) _rs.Current[Name] = value; }
        }

        public string AsString { get => Value?.ToString() ?? ""; set => Value = value; }
    }

    internal class GRControl : IGRControl
    {
        private readonly GRSubReport _sub;

        public GRControl(GRControlType type)
        {
            ControlType = type;
            if (type == GRControlType.grctSubReport) _sub = new GRSubReport(this);
        }

        public string Name { get; set; }
        public GRControlType ControlType { get; }
        public IGRSubReport AsSubReport => _sub;
    }

    internal class GRSubReport : IGRSubReport
    {
        private readonly GRControl _owner;
        private readonly GridppReport _report = new GridppReportClass();

        public GRSubReport(GRControl owner) { _owner = owner; }

        public string Name { get => _owner.Name; set => _owner.Name = value; }
        public GRDockStyle Dock { get; set; }
        public bool ParentPageSettings { get; set; } = true;
        public GridppReport Report => _report;
    }

    internal class GRControls : IGRControls
    {
        private readonly List<GRControl> _all;

        public GRControls(List<GRControl> all) { _all = all; }

        public int Count => _all.Count;

        public IGRControl Add(GRControlType controlType)
        {
            var c = new GRControl(controlType);
            _all.Add(c);
            return c;
        }
    }

    internal class GRReportHeader : IGRReportHeader
    {
        public GRReportHeader(List<GRControl> all) { Controls = new GRControls(all); }
        public double Height { get; set; }
        public bool CanGrow { get; set; }
        public IGRControls Controls { get; }
    }

    internal class GRReportHeaders : IGRReportHeaders
    {
        private readonly List<GRReportHeader> _list = new List<GRReportHeader>();
        private readonly List<GRControl> _all;

        public GRReportHeaders(List<GRControl> all) { _all = all; }

        public int Count => _list.Count;

        public IGRReportHeader Add()
        {
            var h = new GRReportHeader(_all);
            _list.Add(h);
            return h;
        }
    }

    internal class GRExportOption : IGRExportOption, IGRE2IMGOption
    {
        public GRExportOption(GRExportType type) { ExportType = type; }
        public GRExportType ExportType { get; }
        public IGRE2IMGOption AsE2IMGOption => ExportType == GRExportType.gretIMG ? this : null;
        public string FileName { get; set; }
        public GRExportImageType ImageType { get; set; } = GRExportImageType.greitPNG;
        public bool AllInOne { get; set; }
    }
}
