// A stand-in for the record-editor engine (HC.View / EMRView): a paginated structured-document
// editor that is not served as a package. This stand-in keeps the document as data in memory
// (sections with header, page and footer areas) and saves/loads it to a stream; it does not
// render, lay out or print: a page ends only at a page break, print and image export do nothing.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;

namespace HC.View
{
    public enum SectionArea { saHeader, saPage, saFooter, Header = saHeader, Page = saPage, Footer = saFooter }

    public enum PaperOrientation { cpoPortrait, cpoLandscape, Portrait = cpoPortrait, Landscape = cpoLandscape, Vertical = cpoPortrait, Horizontal = cpoLandscape }

    public enum PrintResult { prOk, prNoPrinter, prNoSupport, prError }

    public delegate void TraverseItemEventHandle(HCCustomData aData, int aItemNo, int aTags, Stack<HCDomainNode> aDomainStack, ref bool aStop);

    /// <summary>A walk over the items of the chosen areas of every section (table cells included).</summary>
    public class HCItemTraverse
    {
        public HashSet<SectionArea> Areas { get; set; } = new HashSet<SectionArea>();

        public int Tag { get; set; }

        public bool Stop { get; set; }

        public TraverseItemEventHandle Process { get; set; }

        /// <summary>The section being walked.</summary>
        public HCSection CurSection { get; set; }
    }

    /// <summary>Settings of the program's build of the engine.</summary>
    public static class WdHC
    {
        /// <summary>Smallest table row height, in pixels.</summary>
        public static int MinRowHeight { get; set; } = 20;
    }

    public static class WdPaperSize
    {
        public const PaperKind Custom = PaperKind.Custom;
    }

    public class HCCustomSection
    {
        public HCCustomSection(HCView ownerView)
        {
            OwnerView = ownerView;
            Header = new HCSectionData(this);
            Page = new HCSectionData(this);
            Footer = new HCSectionData(this);
        }

        public HCView OwnerView { get; internal set; }

        public HCSectionData Header { get; internal set; }

        public HCSectionData Page { get; internal set; }

        public HCSectionData Footer { get; internal set; }

        public SectionArea ActiveArea { get; set; } = SectionArea.saPage;

        public HCSectionData ActiveData => GetData(ActiveArea);

        public HCSectionData GetData(SectionArea area)
        {
            return area == SectionArea.saHeader ? Header : area == SectionArea.saFooter ? Footer : Page;
        }

        public PaperKind PaperSize { get; set; } = PaperKind.A4;

        public PaperOrientation PaperOrientation { get; set; } = PaperOrientation.cpoPortrait;

        /// <summary>Paper size and margins in millimetres.</summary>
        public float PaperWidth { get; set; } = 210;
        public float PaperHeight { get; set; } = 297;
        public float PaperMarginTop { get; set; } = 25;
        public float PaperMarginLeft { get; set; } = 25;
        public float PaperMarginRight { get; set; } = 20;
        public float PaperMarginBottom { get; set; } = 20;

        public bool SymmetryMargin { get; set; } = true;

        public bool PageNoVisible { get; set; } = true;

        public int PageNoFrom { get; set; } = 1;

        public int PageCount => Page.PageCount;
    }

    public class HCSection : HCCustomSection
    {
        public HCSection(HCView ownerView) : base(ownerView) { }
    }

    public class HCView
    {
        private int _updateCount;
        private int _previewPage;

        public HCView()
        {
            Sections.Add(new HCSection(this));
        }

        public List<HCSection> Sections { get; } = new List<HCSection>();

        public int ActiveSectionIndex { get; set; }

        public HCSection ActiveSection => Sections[Math.Min(Math.Max(ActiveSectionIndex, 0), Sections.Count - 1)];

        /// <summary>The whole document refuses edits (each area has its own flag as well).</summary>
        public bool ReadOnly { get; set; }

        public bool IsChanged { get; set; }

        /// <summary>Raised when an edit changes the document.</summary>
        public event EventHandler OnChange;

        /// <summary>Raised when the document is replaced (load, clear) or an update ends.</summary>
        public event EventHandler OnUpdateView;

        public string PageNoFormat { get; set; } = "";

        public bool IsUpdating => _updateCount > 0;

        public void BeginUpdate() { _updateCount++; }

        public void EndUpdate()
        {
            if (_updateCount > 0 && --_updateCount == 0)
            {
                OnUpdateView?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void DoChange()
        {
            IsChanged = true;
            OnChange?.Invoke(this, EventArgs.Empty);
        }

        public int PageCount
        {
            get
            {
                int n = 0;
                Sections.ForEach(s => n += s.PageCount);
                return n;
            }
        }

        /// <summary>The page (0-based, whole document) of the caret.</summary>
        public int ActivePageIndex
        {
            get
            {
                int n = 0;
                for (int i = 0; i < Sections.Count && Sections[i] != ActiveSection; i++)
                {
                    n += Sections[i].PageCount;
                }
                var data = ActiveSection.Page;
                return n + (ActiveSection.ActiveArea == SectionArea.saPage ? data.PageOfItem(data.CaretItemNo - 1) : 0);
            }
        }

        /// <summary>The first page shown.</summary>
        public int PagePreviewFirst => Math.Min(_previewPage, PageCount - 1);

        public void PageDown()
        {
            _previewPage = Math.Min(_previewPage + 1, PageCount - 1);
        }

        public HCCustomData ActiveSectionTopLevelData()
        {
            return ActiveSection.ActiveData;
        }

        /// <summary>Lays the pages out again after a margin change (nothing to lay out here).</summary>
        public void ResetActiveSectionMargin()
        {
            OnUpdateView?.Invoke(this, EventArgs.Empty);
        }

        public bool InsertText(string text) => ActiveSection.ActiveData.InsertText(text);

        public bool InsertBreak() => ActiveSection.ActiveData.InsertBreak();

        public bool InsertPageBreak() => ActiveSection.ActiveData.InsertPageBreak();

        public bool InsertItem(HCCustomItem item) => ActiveSection.ActiveData.InsertItem(item);

        public void ApplyParaAlignHorz(ParaAlignHorz align) => ActiveSection.ActiveData.ApplyParaAlignHorz(align);

        /// <summary>Inserts the page items of the document in the stream at the caret.</summary>
        public bool InsertStream(Stream stream)
        {
            var other = new HCView();
            other.LoadFromStream(stream);
            var data = ActiveSection.ActiveData;
            foreach (var section in other.Sections)
            {
                foreach (var item in section.Page.Items.ToArray())
                {
                    if (!data.InsertItem(item))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the keyword in the text items of the active area, from the selection (or the caret),
        /// toward the start when forward is true (the engine's sense), toward the end otherwise,
        /// and selects it.
        /// </summary>
        public bool Search(string keyword, bool forward, bool matchCase)
        {
            var data = ActiveSection.ActiveData;
            if (string.IsNullOrEmpty(keyword))
            {
                return false;
            }
            var cmp = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            bool hasSel = data.SelectItemNo >= 0 && data.SelectItemNo < data.Items.Count;
            if (!forward)
            {
                int from = hasSel ? data.SelectItemNo : data.CaretItemNo;
                int offset = hasSel ? data.SelectEndOffset : 0;
                for (int i = from; i < data.Items.Count; i++, offset = 0)
                {
                    var item = data.Items[i];
                    int at = item is HCCustomRectItem || offset > item.Text.Length ? -1 : item.Text.IndexOf(keyword, offset, cmp);
                    if (at >= 0)
                    {
                        return Select(data, i, at, keyword.Length);
                    }
                }
            }
            else
            {
                int from = hasSel ? data.SelectItemNo : data.CaretItemNo - 1;
                int end = hasSel ? data.SelectStartOffset : int.MaxValue;
                for (int i = from; i >= 0; i--, end = int.MaxValue)
                {
                    var item = data.Items[i];
                    if (item is HCCustomRectItem)
                    {
                        continue;
                    }
                    string text = item.Text.Substring(0, Math.Min(end, item.Text.Length));
                    int at = text.LastIndexOf(keyword, cmp);
                    if (at >= 0)
                    {
                        return Select(data, i, at, keyword.Length);
                    }
                }
            }
            return false;
        }

        private static bool Select(HCCustomData data, int itemNo, int offset, int length)
        {
            data.SelectItemNo = itemNo;
            data.SelectStartOffset = offset;
            data.SelectEndOffset = offset + length;
            data.CaretItemNo = itemNo + 1;
            return true;
        }

        public string SaveSelectToText()
        {
            var data = ActiveSection.ActiveData;
            if (data.SelectItemNo < 0 || data.SelectItemNo >= data.Items.Count)
            {
                return "";
            }
            string text = data.Items[data.SelectItemNo].Text;
            int start = Math.Min(data.SelectStartOffset, text.Length);
            return text.Substring(start, Math.Min(data.SelectEndOffset, text.Length) - start);
        }

        /// <summary>Replaces the selected text (or inserts the text at the caret when nothing is selected).</summary>
        public void Replace(string text)
        {
            var data = ActiveSection.ActiveData;
            if (data.SelectItemNo < 0 || data.SelectItemNo >= data.Items.Count)
            {
                data.InsertText(text);
                return;
            }
            if (data.ReadOnly || ReadOnly)
            {
                return;
            }
            var item = data.Items[data.SelectItemNo];
            string old = item.Text;
            int start = Math.Min(data.SelectStartOffset, old.Length);
            int end = Math.Min(data.SelectEndOffset, old.Length);
            item.Text = old.Substring(0, start) + (text ?? "") + old.Substring(end);
            data.SelectStartOffset = start + (text ?? "").Length;
            data.SelectEndOffset = data.SelectStartOffset;
            DoChange();
        }

        /// <summary>Plain text of the page areas of every section.</summary>
        public string SaveToText()
        {
            var parts = new List<string>();
            Sections.ForEach(s => parts.Add(s.Page.SaveToText()));
            return string.Join("\r\n", parts);
        }

        public void Clear()
        {
            Sections.Clear();
            Sections.Add(new HCSection(this));
            ActiveSectionIndex = 0;
            _previewPage = 0;
            IsChanged = false;
            OnUpdateView?.Invoke(this, EventArgs.Empty);
        }

        public void SaveToStream(Stream stream)
        {
            HCDocumentFormat.Save(this, stream);
        }

        /// <summary>Loads the document written by SaveToStream, read from the start of the stream.</summary>
        public void LoadFromStream(Stream stream)
        {
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }
            var sections = HCDocumentFormat.Load(this, stream);
            Sections.Clear();
            Sections.AddRange(sections);
            ActiveSectionIndex = 0;
            _previewPage = 0;
            IsChanged = false;
            OnUpdateView?.Invoke(this, EventArgs.Empty);
        }

        public void SaveToFile(string fileName)
        {
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                SaveToStream(fs);
            }
        }

        public void LoadFromFile(string fileName)
        {
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                LoadFromStream(fs);
            }
        }

        /// <summary>Walks the items of the chosen areas of each section, table cells included.</summary>
        public void TraverseItem(HCItemTraverse traverse)
        {
            var domainStack = new Stack<HCDomainNode>();
            foreach (var section in Sections.ToArray())
            {
                traverse.CurSection = section;
                foreach (var area in new[] { SectionArea.saHeader, SectionArea.saPage, SectionArea.saFooter })
                {
                    if (traverse.Stop)
                    {
                        return;
                    }
                    if (traverse.Areas.Contains(area))
                    {
                        section.GetData(area).Traverse(traverse, domainStack);
                    }
                }
            }
        }

        // The stand-in does not render: printing and image export report that they are not supported.
        public PrintResult Print(string printer, int copies = 1) => PrintResult.prNoSupport;

        public PrintResult Print(string printer, int startPage, int endPage, int copies = 1) => PrintResult.prNoSupport;

        public PrintResult PrintOdd(string printer) => PrintResult.prNoSupport;

        public PrintResult PrintEven(string printer) => PrintResult.prNoSupport;

        public PrintResult PrintCurPageByActiveLine(string printer, bool printHeader, bool printFooter) => PrintResult.prNoSupport;

        public PrintResult PrintCurPageSelected(string printer, bool printHeader, bool printFooter) => PrintResult.prNoSupport;

        public void SaveToImage(string path, string prefix, string imageType, bool onePaper) { }
    }
}
