using System;
using RenneZa.Emr.View;

namespace EMRView
{
    /// <summary>The popup that edits the value of a record element chosen in the view.</summary>
    public delegate void SetActiveItemTextHandle(DeItem item, string text, ref bool cancel);

    public class frmRecordPop
    {
        /// <summary>The page's handler of element popups; returns true when it handled the element.</summary>
        public static Func<frmRecordPop, DeItem, bool> OnDefaultPopup { get; set; }

        public frmRecordPop(WDEmrViewVM viewVM)
        {
            ViewVM = viewVM;
            OnSetActiveItemText = (DeItem item, string text, ref bool cancel) =>
            {
                if (!cancel)
                {
                    item.Text = text;
                    item.AllocValue = true;
                    viewVM.EmrView.IsChanged = true;
                }
            };
        }

        /// <summary>Puts the text chosen in the popup into the element (unless cancel is set).</summary>
        public SetActiveItemTextHandle OnSetActiveItemText { get; set; }

        public WDEmrViewVM ViewVM { get; }

        /// <summary>Puts the caret at the element and hands it to OnDefaultPopup; false when nobody handled it.</summary>
        public bool PopupDeItem(DeItem deItem)
        {
            ViewVM.EmrView.SetCaretAfter(deItem);
            return OnDefaultPopup?.Invoke(this, deItem) ?? false;
        }
    }
}
