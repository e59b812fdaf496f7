// A stand-in for the record-editor engine (HC.View / EMRView): a paginated structured-document
// editor that is not served as a package. This stand-in keeps the document as data in memory
// and does not render, lay out or print. The record (EMR) layer: data elements, element groups,
// element tables and images, each carrying a set of named properties.
using System.Collections.Generic;
using HC.View;

namespace EMRView
{
    public class DeItem : HCTextItem
    {
        /// <summary>The property holding an element's (or a group's) key.</summary>
        public const string TagField = "Index";

        /// <summary>The property holding the user who wrote the element.</summary>
        public const string USER_FIELD = "UserId";

        public DeItem() { }

        public DeItem(string text) : base(text) { }

        public Dictionary<string, string> Propertys { get; set; } = new Dictionary<string, string>();

        /// <summary>A property's value; "" when the element has none.</summary>
        public string this[string key]
        {
            get => Propertys.TryGetValue(key, out string v) && v != null ? v : "";
            set => Propertys[key] = value;
        }

        /// <summary>The element has been given a value.</summary>
        public bool AllocValue { get; set; }

        /// <summary>The element's kind, which the record layer keeps under its key (TagField).</summary>
        public string DeTypeValue => this[TagField];
    }

    /// <summary>A marker opening or closing an element group; both markers share the group's properties.</summary>
    public class DeGroup : HCDomainItem
    {
        public DeGroup(HCCustomData ownerData) : base(ownerData) { }

        /// <summary>The group's content may not be edited.</summary>
        public bool ReadOnly { get; set; }

        public Dictionary<string, string> Propertys { get; set; } = new Dictionary<string, string>();

        public string this[string key]
        {
            get => Propertys.TryGetValue(key, out string v) && v != null ? v : "";
            set => Propertys[key] = value;
        }
    }

    public class DeTable : HCTableItem
    {
        public DeTable(HCCustomData ownerData, int rowCount, int colCount, int width)
            : base(ownerData, rowCount, colCount, width) { }

        public Dictionary<string, string> Propertys { get; set; } = new Dictionary<string, string>();

        public string this[string key]
        {
            get => Propertys.TryGetValue(key, out string v) && v != null ? v : "";
            set => Propertys[key] = value;
        }
    }

    public class DeImageItem : HCImageItem
    {
        public DeImageItem(HCCustomData ownerData) : base(ownerData) { }

        public Dictionary<string, string> Propertys { get; set; } = new Dictionary<string, string>();
    }

    public class HCEmrView : HCView
    {
        /// <summary>Design mode: the template's elements and groups are edited as such.</summary>
        public bool DesignModeEx { get; set; }

        /// <summary>Edits are kept as revision trace.</summary>
        public bool Trace { get; set; }

        public bool HideTrace { get; set; }

        /// <summary>Exports pages to PDF (the stand-in does not render: not supported).</summary>
        public PrintResult PrintPDF(string fileName, int copies, int[] pages) => PrintResult.prNoSupport;

        /// <summary>The text inside the first group whose key (TagField) is index; "" when there is none.</summary>
        public string GetDeGroupAsText(string index)
        {
            string result = null;
            var traverse = new HCItemTraverse
            {
                Areas = new HashSet<SectionArea> { SectionArea.saHeader, SectionArea.saPage, SectionArea.saFooter },
                Process = (HCCustomData data, int itemNo, int tags, Stack<HCDomainNode> stack, ref bool stop) =>
                {
                    if (data.Items[itemNo] is DeGroup g && g.MarkType == MarkType.cmtBeg && g[DeItem.TagField] == index)
                    {
                        int end = data.GetDomainEnd(itemNo);
                        result = end < 0 ? "" : data.ItemsToText(itemNo + 1, end);
                        stop = true;
                    }
                }
            };
            TraverseItem(traverse);
            return result ?? "";
        }
    }
}

namespace HC.View
{
    /// <summary>An order (instruction) element; its Tag holds the order as JSON and is saved with the document.</summary>
    public class DetailElement : EMRView.DeItem
    {
        public DetailElement() { }

        public DetailElement(string text) : base(text) { }

        /// <summary>The property holding the Tag.</summary>
        private const string TagKey = "DetailTag";

        /// <summary>null when the element has none.</summary>
        public string Tag
        {
            get => Propertys.TryGetValue(TagKey, out string v) ? v : null;
            set => Propertys[TagKey] = value;
        }
    }
}
