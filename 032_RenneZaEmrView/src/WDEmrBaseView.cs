using System.Collections.Generic;
using EMRView;
using HC.View;

namespace RenneZa.Emr.View
{
    /// <summary>
    /// The program's record view: the engine's record view with the group helpers the pages use
    /// and the menu handlers (IWDEmrViewMenuCall) asked for the active item.
    /// </summary>
    public class WDEmrBaseView : HCEmrView
    {
        /// <summary>Handlers offered the menu of the active item.</summary>
        public List<IWDEmrViewMenuCall> MenuCalls { get; } = new List<IWDEmrViewMenuCall>();

        /// <summary>Text shown in the blank rest of a page where the next document starts on a new page (kept; nothing is rendered).</summary>
        public string PageBlankTip { get; set; } = "";

        /// <summary>Raised by Focus: the control showing the view takes the keyboard focus.</summary>
        internal event System.EventHandler FocusRequested;

        /// <summary>Gives the editor keyboard focus.</summary>
        public void Focus()
        {
            FocusRequested?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>The text inside the first group whose name is name; "" when there is none.</summary>
        public string GetDeGroupAsTextEx(string name)
        {
            foreach (var (data, beginNo) in FindGroups(name))
            {
                return data.ItemsToText(beginNo + 1, data.GetDomainEnd(beginNo));
            }
            return "";
        }

        /// <summary>Puts the text inside every group whose name is name.</summary>
        public void SetDataDeGroupTextEx(string name, string text)
        {
            foreach (var (data, beginNo) in FindGroups(name))
            {
                if (data.ItemsToText(beginNo + 1, data.GetDomainEnd(beginNo)) != (text ?? "") && data is HCRichData rich)
                {
                    rich.SetDomainText(beginNo, text);
                }
            }
        }

        /// <summary>Opening markers of the closed groups named name, in every area.</summary>
        private List<(HCCustomData, int)> FindGroups(string name)
        {
            var found = new List<(HCCustomData, int)>();
            var traverse = new WDItemTraverse
            {
                Areas = new HashSet<SectionArea> { SectionArea.saHeader, SectionArea.saPage, SectionArea.saFooter },
                Process = (HCCustomData data, int itemNo, int tags, Stack<HCDomainNode> stack, ref bool stop) =>
                {
                    if (data.Items[itemNo] is DeGroup g && g.MarkType == MarkType.cmtBeg && g[DeProp.Name] == name && data.GetDomainEnd(itemNo) > itemNo)
                    {
                        found.Add((data, itemNo));
                    }
                }
            };
            TraverseItem(traverse);
            return found;
        }

        /// <summary>Inserts a group (opening marker, text, closing marker) with the properties at the caret.</summary>
        internal DeGroup InsertDeGroup(IDictionary<string, string> props, string text)
        {
            var data = ActiveSection.ActiveData;
            var begin = new DeGroup(data) { MarkType = MarkType.cmtBeg };
            foreach (var kv in props)
            {
                begin[kv.Key] = kv.Value;
            }
            var end = new DeGroup(data) { MarkType = MarkType.cmtEnd, Propertys = begin.Propertys };
            if (!data.InsertItem(begin))
            {
                return null;
            }
            data.InsertItem(end);
            if (!string.IsNullOrEmpty(text))
            {
                data.SetDomainText(data.Items.IndexOf(begin), text);
            }
            // The caret goes inside the group, before its closing marker.
            data.CaretItemNo = data.Items.IndexOf(end);
            return begin;
        }

        /// <summary>Moves the caret after the item and makes its area the active one.</summary>
        internal void SetCaretAfter(HCCustomItem item)
        {
            var data = item.OwnerData;
            data.CaretItemNo = data.Items.IndexOf(item) + 1;
            if (data is HCSectionData sd && Sections.Contains(sd.Section as HCSection))
            {
                ActiveSectionIndex = Sections.IndexOf((HCSection)sd.Section);
                sd.Section.ActiveArea = sd == sd.Section.Header ? SectionArea.saHeader : sd == sd.Section.Footer ? SectionArea.saFooter : SectionArea.saPage;
            }
        }

        /// <summary>Offers the menu key for the active item to the handlers that accept it.</summary>
        internal void InvokeMenu(WDEmrViewMenuKey key)
        {
            var data = ActiveSectionTopLevelData();
            var item = data.GetActiveItem();
            foreach (var call in MenuCalls.ToArray())
            {
                if (call.CanShowMenu(data, item))
                {
                    call.OnMenuInvoke(key, item);
                }
            }
        }
    }
}
