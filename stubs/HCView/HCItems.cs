// A stand-in for the record-editor engine (HC.View / EMRView): a paginated structured-document
// editor that is not served as a package. This stand-in keeps the document as data in memory
// (sections, areas, items, tables, groups) and saves/loads it to a stream; it does not render,
// lay out or print. Items of the document.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace HC.View
{
    /// <summary>Style numbers: text items use a text style (0 and up); rect items are below Null.</summary>
    public static class HCStyle
    {
        public const int Null = -1;
        public const int Image = -2;
        public const int Table = -3;
        public const int Domain = -4;
    }

    public enum ParaAlignHorz { pahLeft, pahRight, pahCenter, pahJustify, pahScatter, Left = pahLeft }

    public enum BorderSide : byte { cbsLeft, cbsTop, cbsRight, cbsBottom, cbsLTRB, cbsRTLB }

    public enum MarkType { cmtBeg, cmtEnd }

    public abstract class HCCustomItem
    {
        public virtual int StyleNo { get; set; }

        /// <summary>The item starts a paragraph.</summary>
        public bool ParaFirst { get; set; }

        /// <summary>The item's paragraph starts a new page.</summary>
        public bool PageBreak { get; set; }

        public ParaAlignHorz ParaAlign { get; set; }

        public virtual string Text { get; set; } = "";

        /// <summary>The data holding the item.</summary>
        public HCCustomData OwnerData { get; set; }
    }

    public class HCTextItem : HCCustomItem
    {
        public HCTextItem() { }

        public HCTextItem(string text) { Text = text ?? ""; }
    }

    public abstract class HCCustomRectItem : HCCustomItem
    {
        protected HCCustomRectItem(HCCustomData ownerData) { OwnerData = ownerData; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool IsFormatDirty { get; private set; }

        /// <summary>Marks the item for a new layout pass.</summary>
        public void FormatDirty() { IsFormatDirty = true; }

        public override string Text { get => ""; set { } }
    }

    /// <summary>A marker that opens or closes a named domain (a group of items).</summary>
    public class HCDomainItem : HCCustomRectItem
    {
        public HCDomainItem(HCCustomData ownerData) : base(ownerData) { StyleNo = HCStyle.Domain; }

        public MarkType MarkType { get; set; }
    }

    public class HCBorderSides
    {
        public byte Value { get; set; } = 0x0F;

        public void InClude(byte side) { Value |= (byte)(1 << side); }

        public void ExClude(byte side) { Value &= (byte)~(1 << side); }

        public bool Contains(byte side) { return (Value & (1 << side)) != 0; }
    }

    public class HCTableCell
    {
        public HCTableCell(HCTableItem table) { CellData = new HCTableCellData(table); }

        public HCTableCellData CellData { get; internal set; }

        public HCBorderSides BorderSides { get; } = new HCBorderSides();
    }

    public class HCTableRow : List<HCTableCell> { }

    public class HCSelectCellRang
    {
        public int StartRow { get; set; } = -1;
        public int StartCol { get; set; } = -1;
    }

    public class HCTableItem : HCCustomRectItem
    {
        public HCTableItem(HCCustomData ownerData, int rowCount, int colCount, int width) : base(ownerData)
        {
            StyleNo = HCStyle.Table;
            ResetRowCol(width, rowCount, colCount, false);
        }

        public List<HCTableRow> Rows { get; } = new List<HCTableRow>();

        public int RowCount => Rows.Count;

        public int ColCount => Rows.Count > 0 ? Rows[0].Count : 0;

        public HCTableCell this[int row, int col] => Rows[row][col];

        /// <summary>Column widths (pixels); an equal share of the width after ResetRowCol.</summary>
        public List<int> ColWidths { get; } = new List<int>();

        public int ColWidth(int col) => ColWidths[col];

        public void SetColWidth(int col, int width) { ColWidths[col] = width; }

        /// <summary>The cell being edited (the stand-in edits no cell in place: null).</summary>
        public HCTableCell GetEditCell() => null;

        /// <summary>The selected cells (none in the stand-in: -1).</summary>
        public HCSelectCellRang SelectCellRang { get; } = new HCSelectCellRang();

        /// <summary>Drops every cell and builds rowCount x colCount empty cells.</summary>
        public void ResetRowCol(int width, int rowCount, int colCount, bool autoHeight)
        {
            Width = width;
            Rows.Clear();
            ColWidths.Clear();
            for (int c = 0; c < colCount; c++)
            {
                ColWidths.Add(width / colCount);
            }
            for (int r = 0; r < rowCount; r++)
            {
                var row = new HCTableRow();
                for (int c = 0; c < colCount; c++)
                {
                    row.Add(new HCTableCell(this));
                }
                Rows.Add(row);
            }
        }
    }

    public class HCImageItem : HCCustomRectItem
    {
        public HCImageItem(HCCustomData ownerData) : base(ownerData) { StyleNo = HCStyle.Image; }

        /// <summary>The image file's bytes.</summary>
        public byte[] ImageData { get; set; }

        public void LoadGraphicFile(string fileName)
        {
            ImageData = File.ReadAllBytes(fileName);
            using (var ms = new MemoryStream(ImageData))
            using (var image = Image.FromStream(ms))
            {
                Width = image.Width;
                Height = image.Height;
            }
        }

        /// <summary>Scales the size down, keeping its ratio, so that it fits in width x height.</summary>
        public void RestrainSize(int width, int height)
        {
            if (Width <= 0 || Height <= 0)
            {
                return;
            }
            double scale = Math.Min(1.0, Math.Min((double)width / Width, (double)height / Height));
            Width = (int)(Width * scale);
            Height = (int)(Height * scale);
        }
    }
}
