/*
 * View model for the waiting dialog: it sets the title to 请稍候 and stores the message Text under
 * the key "Text".
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public class WaitingTitleDialogVM : ModalViewModel
    {
        public WaitingTitleDialogVM() : base()
        {
            this.Title = "请稍候";
        }

        public string Text
        {
            get { return this.GetString("Text"); }
            set { this.SetValue(value, "Text"); }
        }
    }
}
