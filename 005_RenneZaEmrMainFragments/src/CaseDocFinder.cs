/*
 * Drives a find-and-replace tool window over the editor view of whichever document was last passed
 * to SetDoc, and exposes a static Instance. SetDoc attaches or detaches that view and sets IsShow,
 * which every command and ShowFinder check before doing anything. ShowFinder creates the window on
 * demand, binds it to this object, restores its last position and fills the search box from the
 * current selection. The find and replace commands then pass SearckText and ReplaceText to the
 * view's Search and Replace calls.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Fragments.HuanZhe;

namespace RenneZa.Emr.Main.Fragments
{
    public class CaseDocFinder : ModalViewModel
    {
        /// <summary>
        /// Assigned once by the static constructor.
        /// </summary>
        public static CaseDocFinder Instance { get; private set; }

        public System.Windows.Window _Window { get; set; }

        public bool IsShow { get { return GetBool("IsShow"); } set { SetValue(value, "IsShow"); } }

        public System.Windows.Input.ICommand FindCommand { get { return (System.Windows.Input.ICommand)GetValue("FindCommand"); } set { SetValue(value, "FindCommand"); } }
        public System.Windows.Input.ICommand ReplaceCommand { get { return (System.Windows.Input.ICommand)GetValue("ReplaceCommand"); } set { SetValue(value, "ReplaceCommand"); } }

        public string SearckText { get { return GetString("SearckText"); } set { SetValue(value, "SearckText"); } }
        public string ReplaceText { get { return GetString("ReplaceText"); } set { SetValue(value, "ReplaceText"); } }

        public RenneZa.Emr.View.WDEmrBaseView EmrView { get; private set; }
        static CaseDocFinder()
        {
            Instance = new CaseDocFinder();
        }
        /// <summary>
        /// Saved when the window closes; zero is read as nothing saved, so a window closed at
        /// exactly zero reopens at its default place.
        /// </summary>
        public double WndLeft { get; private set; }
        public double WndTop { get; private set; }
        public CaseDocFinder()
        {
            SearckText = "";
            ReplaceText = "";
            FindCommand = new Common.Command.ActionCommand(OnFindCommand);
            ReplaceCommand = new Common.Command.ActionCommand(OnReplaceCommand);
        }

        private void OnReplaceCommand(object obj)
        {
            if (!IsShow || string.IsNullOrEmpty(SearckText))
            {
                return;
            }
            // The command parameter "ReplaceAll" selects replace-all, and any other parameter
            // replaces a single match.
            if("ReplaceAll".Equals(obj))
            {
                if (His.Common.WdWinUtils.AskYesNo("提示", "全文替换不能撤销操作，确定全文替换吗？") != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }
                int count = 0;
                // Each pass searches for the next match and replaces it, stopping at the first
                // failed search; three matches give a count of 3.
                while (Replace())
                {
                    count++;
                }
                if(count == 0)
                {
                    ShowErrorMsg("操作失败，请检查你的输入是否有下一个");
                }
                else
                {
                    ShowSuccessMsg(string.Format("替换成功，总共替换了{0}处", count));
                }
                return;
            }
            // If the selection is already the search text, such as a hit just found by Find, it is
            // replaced in place without searching again.
            string s = EmrView.SaveSelectToText();
            if(SearckText.Equals(s))
            {
                EmrView.Replace(ReplaceText);
                return;
            }
            if(!Replace())
            {
                ShowErrorMsg("操作失败，请检查你的输入是否有下一个");
            }
        }
        /// <summary>
        /// Searches with both flags false, replaces the hit if one is found, and reports whether a
        /// match was found.
        /// </summary>
        bool Replace()
        {
            bool rslt = EmrView.Search(SearckText, false, false);
            if(rslt)
            {
                EmrView.Replace(ReplaceText);
            }
            return rslt;
        }
        private void OnFindCommand(object obj)
        {
            if (!IsShow || string.IsNullOrEmpty(SearckText))
            {
                return;
            }
            // Search's second argument is true only when the parameter is the string "Forward".
            if (!EmrView.Search(SearckText, "Forward".Equals(obj), false))
            {
                ShowErrorMsg("没有找到");
            }
            else
            {
                // An empty message clears any earlier "not found" error.
                ShowErrorMsg("");
            }
            
        }
        public void ShowFinder()
        {
            if(!IsShow)
            {
                return;
            }
            if(_Window == null)
            {
                _Window = new BingLi.CaseDocFinderWnd();
                // Keeps the position for the next window and drops the reference, so the next
                // ShowFinder builds a new window.
                _Window.Closed += (s, e) =>
                {
                    WndLeft = _Window.Left;
                    WndTop = _Window.Top;
                    _Window = null;
                };
                _Window.Topmost = true;
                _Window.DataContext = this;
                if (WndLeft != 0) _Window.Left = WndLeft;
                if (WndTop != 0) _Window.Top = WndTop;
            }
            string txt = EmrView.SaveSelectToText();
            // An empty selection keeps the previous search text.
            if (!string.IsNullOrEmpty(txt)) SearckText = txt;
            _Window.Show();
            _Window.Activate();
        }
        public void SetDoc(BingLi.EditPatientBLDocFgmVM model)
        {
            // A null model detaches the view and hides the finder, and does nothing if it is
            // already hidden.
            if(model == null)
            {
                if(IsShow)
                {
                    EmrView = null;
                    IsShow = false;
                }
                return;
            }
            EmrView = model.EmrVM.EmrView;
            IsShow = true;
        }
    }
}
