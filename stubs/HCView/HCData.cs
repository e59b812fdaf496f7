// A stand-in for the record-editor engine (HC.View / EMRView): a paginated structured-document
// editor that is not served as a package. This stand-in keeps the document as data in memory
// and does not render, lay out or print. The data of an area or a table cell: its items and
// a caret (the index where the next item goes).
using System;
using System.Collections.Generic;
using System.Text;

namespace HC.View
{
    public class HCItems : List<HCCustomItem> { }

    public class HCDomainNode
    {
        public HCCustomData Data { get; set; }

        public int BeginNo { get; set; }
    }

    public class HCDomainInfo
    {
        public HCCustomData Data { get; set; }

        public int BeginNo { get; set; } = -1;

        public int EndNo { get; set; } = -1;
    }

    public class HCCustomData
    {
        private int _caret = -1;

        public HCItems Items { get; } = new HCItems();

        public bool ReadOnly { get; set; }

        /// <summary>The view the data belongs to, through its section or its table.</summary>
        public virtual HCView View => null;

        /// <summary>The index where the next item is inserted (the end when not set).</summary>
        public int CaretItemNo
        {
            get => _caret < 0 || _caret > Items.Count ? Items.Count : _caret;
            set => _caret = value;
        }

        /// <summary>The selected text: item, start offset and end offset in that item's text.</summary>
        public int SelectItemNo { get; set; } = -1;
        public int SelectStartOffset { get; set; }
        public int SelectEndOffset { get; set; }

        protected bool CanEdit => !ReadOnly && !(View?.ReadOnly ?? false);

        public HCCustomItem GetActiveItem()
        {
            if (SelectItemNo >= 0 && SelectItemNo < Items.Count)
            {
                return Items[SelectItemNo];
            }
            int i = CaretItemNo - 1;
            return i >= 0 ? Items[i] : (Items.Count > 0 ? Items[0] : null);
        }

        public void SelectLastItemAfterWithCaret()
        {
            SelectItemNo = -1;
            _caret = -1;
        }

        public virtual string SaveToText()
        {
            return ItemsToText(0, Items.Count);
        }

        /// <summary>Plain text of items [from, to): paragraphs on new lines, table rows as lines of tab-separated cells.</summary>
        public string ItemsToText(int from, int to)
        {
            var sb = new StringBuilder();
            for (int i = from; i < to; i++)
            {
                var item = Items[i];
                if ((item.ParaFirst || item is HCTableItem) && sb.Length > 0)
                {
                    sb.Append("\r\n");
                }
                if (item is HCTableItem table)
                {
                    for (int r = 0; r < table.RowCount; r++)
                    {
                        if (r > 0) sb.Append("\r\n");
                        for (int c = 0; c < table.ColCount; c++)
                        {
                            if (c > 0) sb.Append('\t');
                            sb.Append(table[r, c].CellData.SaveToText());
                        }
                    }
                }
                else
                {
                    sb.Append(item.Text);
                }
            }
            return sb.ToString();
        }

        /// <summary>The index of the marker that closes the domain opened at beginNo, or -1.</summary>
        public int GetDomainEnd(int beginNo)
        {
            int depth = 0;
            for (int i = beginNo; i < Items.Count; i++)
            {
                if (Items[i] is HCDomainItem d)
                {
                    depth += d.MarkType == MarkType.cmtBeg ? 1 : -1;
                    if (depth == 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        internal void Traverse(HCItemTraverse traverse, Stack<HCDomainNode> domainStack)
        {
            for (int i = 0; i < Items.Count && !traverse.Stop; i++)
            {
                var item = Items[i];
                if (item is HCDomainItem domain)
                {
                    if (domain.MarkType == MarkType.cmtBeg)
                    {
                        domainStack.Push(new HCDomainNode { Data = this, BeginNo = i });
                    }
                    else if (domainStack.Count > 0)
                    {
                        domainStack.Pop();
                    }
                }
                bool stop = traverse.Stop;
                traverse.Process?.Invoke(this, i, traverse.Tag, domainStack, ref stop);
                traverse.Stop = stop;
                if (i < Items.Count && Items[i] is HCTableItem table)
                {
                    foreach (var row in table.Rows)
                    {
                        foreach (var cell in row)
                        {
                            if (traverse.Stop) return;
                            cell.CellData.Traverse(traverse, domainStack);
                        }
                    }
                }
            }
        }
    }

    public class HCRichData : HCCustomData
    {
        private ParaAlignHorz _paraAlign;

        /// <summary>The width (pixels) the items may take.</summary>
        public virtual int Width => 600;

        public bool InsertItem(HCCustomItem item)
        {
            if (!CanEdit || item == null)
            {
                return false;
            }
            int at = CaretItemNo;
            item.OwnerData = this;
            item.ParaAlign = _paraAlign;
            Items.Insert(at, item);
            CaretItemNo = at + 1;
            SelectItemNo = -1;
            View?.DoChange();
            return true;
        }

        /// <summary>Inserts the text at the caret; each line break starts a new paragraph.</summary>
        public bool InsertText(string text)
        {
            if (!CanEdit)
            {
                return false;
            }
            string[] lines = (text ?? "").Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i == 0 && lines[i].Length == 0)
                {
                    continue;
                }
                InsertItem(new HCTextItem(lines[i]) { ParaFirst = i > 0 });
            }
            return true;
        }

        public bool InsertBreak()
        {
            return InsertItem(new HCTextItem() { ParaFirst = true });
        }

        public bool InsertPageBreak()
        {
            return InsertItem(new HCTextItem() { ParaFirst = true, PageBreak = true });
        }

        /// <summary>Aligns the caret's paragraph and the items inserted after it.</summary>
        public void ApplyParaAlignHorz(ParaAlignHorz align)
        {
            _paraAlign = align;
            int start = CaretItemNo - 1;
            while (start > 0 && !Items[start].ParaFirst)
            {
                start--;
            }
            for (int i = start; i >= 0 && i < Items.Count; i++)
            {
                if (i > start && Items[i].ParaFirst)
                {
                    break;
                }
                Items[i].ParaAlign = align;
            }
            View?.DoChange();
        }

        /// <summary>Replaces the items of the domain opened at beginNo with the text.</summary>
        public void SetDomainText(int beginNo, string text)
        {
            int endNo = GetDomainEnd(beginNo);
            if (endNo < 0)
            {
                return;
            }
            Items.RemoveRange(beginNo + 1, endNo - beginNo - 1);
            string[] lines = (text ?? "").Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                var item = new HCTextItem(lines[i]) { ParaFirst = i > 0, OwnerData = this };
                Items.Insert(beginNo + 1 + i, item);
            }
            SelectItemNo = -1;
            CaretItemNo = -1;
            View?.DoChange();
        }
    }

    public class HCViewData : HCRichData
    {
        /// <summary>The innermost domain around the caret (BeginNo -1 when none).</summary>
        public HCDomainInfo ActiveDomain
        {
            get
            {
                var open = new Stack<int>();
                for (int i = 0; i < CaretItemNo; i++)
                {
                    if (Items[i] is HCDomainItem d)
                    {
                        if (d.MarkType == MarkType.cmtBeg) open.Push(i);
                        else if (open.Count > 0) open.Pop();
                    }
                }
                if (open.Count == 0)
                {
                    return new HCDomainInfo { Data = this };
                }
                int begin = open.Peek();
                return new HCDomainInfo { Data = this, BeginNo = begin, EndNo = GetDomainEnd(begin) };
            }
        }
    }

    public class HCSectionData : HCViewData
    {
        public HCSectionData(HCCustomSection section) { Section = section; }

        public HCCustomSection Section { get; }

        public override HCView View => Section?.OwnerView;

        /// <summary>The paper width between the margins, at 96 pixels an inch.</summary>
        public override int Width => Section == null ? base.Width
            : (int)((Section.PaperWidth - Section.PaperMarginLeft - Section.PaperMarginRight) * 96 / 25.4);

        /// <summary>Number of pages: one, and one more for each page break.</summary>
        public int PageCount
        {
            get
            {
                int n = 1;
                foreach (var item in Items)
                {
                    if (item.PageBreak) n++;
                }
                return n;
            }
        }

        /// <summary>The page (0-based) the item is on.</summary>
        public int PageOfItem(int itemNo)
        {
            int page = 0;
            for (int i = 0; i <= itemNo && i < Items.Count; i++)
            {
                if (Items[i].PageBreak && i > 0) page++;
            }
            return page;
        }
    }

    public class HCTableCellData : HCViewData
    {
        public HCTableCellData(HCTableItem table) { Table = table; }

        public HCTableItem Table { get; }

        public override HCView View => Table?.OwnerData?.View;

        public override int Width => Table == null || Table.ColCount == 0 ? base.Width : Table.Width / Table.ColCount;
    }
}
