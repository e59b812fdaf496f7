/*
 * Find-and-replace controller for the active EMR document view, exposed as a static Instance that
 * serves as the DataContext of a topmost DocFinderWnd. SetDoc attaches an editor view and sets
 * IsShow, and both commands and ShowFinder return early while IsShow is false. ShowFinder creates
 * the window lazily, restores its last position and seeds SearckText from the current selection.
 * The command parameter chooses the search direction for find, and single or replace-all for
 * replace.
 */
using EMRView;
using HC.View;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.View;

/// <summary>
/// 病历文档查找类
/// </summary>
namespace RenneZa.DocView.Fragments
{
    public class DocFinder: ModalViewModel
    {
        /// <summary>
        /// The static constructor creates this instance, but the public constructor still allows
        /// separate instances with their own state.
        /// </summary>
        public static DocFinder Instance { get; private set; }

        /// <summary>Command parameters: search toward the start; replace every match.</summary>
        private const string FindCommandStr = "Forward";
        private const string ReplaceCommandStr = "ReplaceAll";

        private Window m_Window;

        public Window _Window { get => m_Window; set => m_Window = value; }

        public bool IsShow
        {
            get => GetBool("IsShow"); 
            set => SetValue(value, "IsShow");
        }
        public ICommand FindCommand
        {
            get => (ICommand)GetValue("FindCommand");
            set => SetValue(value, "FindCommand");
        }

        public ICommand ReplaceCommand
        {
            get => (ICommand)GetValue("ReplaceCommand");
            set => SetValue(value, "ReplaceCommand");
        }

        public string SearckText
        {
            get => GetString("SearckText");
            set => SetValue(value, "SearckText");
        }

        public string ReplaceText
        {
            get => GetString("ReplaceText");
            set => SetValue(value, "ReplaceText"); 
        }

        public WDEmrBaseView EmrView { get; private set; }

        static DocFinder()
        {
            Instance = new DocFinder();
        }

        /// <summary>
        /// This is the window position saved when the window closes; a value of 0 means none was
        /// saved, so default placement is kept.
        /// </summary>
        public double WndLeft { get; private set; }

        public double WndTop { get; private set; }

        public DocFinder()
        {
            SearckText = "";
            ReplaceText = "";
            FindCommand = new ActionCommand(OnFindCommand);
            ReplaceCommand = new ActionCommand(OnReplaceCommand);
        }

        /// <summary>
        /// 执行替换命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnReplaceCommand(object obj)
        {
            // Nothing happens without an attached document or with empty search text.
            if (!IsShow || string.IsNullOrEmpty(SearckText))
            {
                return;
            }

            // Only the exact parameter ReplaceAll runs the confirmed loop; any other parameter
            // replaces a single occurrence.
            if (ReplaceCommandStr.Equals(obj))
            {
                if (WdMessageBox.AskYesNo("替换后无法取消，确定要全部替换？请谨慎操作！！", "确认替换") != MessageBoxResult.Yes)
                {
                    return;
                }
                int i = 0;
                // Each pass searches for the next hit and replaces it, so the loop stops when
                // Search fails; for example, three matches give i = 3 and the message reports 3.
                while (Replace())
                {
                    i++;
                }
                if (i == 0)
                {
                    ShowErrorMsg("没有需要替换的内容！");
                }
                else
                {
                    ShowSuccessMsg($"已经完成{i}处的替换！");
                }
                return;
            }

            // If the selection already equals the search text, as it does after a successful Find,
            // it is replaced at once without a new search.
            string selectedValue = EmrView.SaveSelectToText();
            if (object.Equals(SearckText, selectedValue))
            {
                EmrView.Replace(ReplaceText);
                return;
            }

            if(!Replace())
            {
                ShowErrorMsg("没有需要替换的内容！");
            }
        }

        /// <summary>
        /// 替换下一个
        /// </summary>
        /// <returns></returns>
        private bool Replace()
        {
            // The second argument is the same direction flag that OnFindCommand sets to true only
            // for FindCommandStr.
            bool res = EmrView.Search(SearckText, false, false);
            if (res)
            {
                EmrView.Replace(ReplaceText);
            }
            return res;
        }

        private void OnFindCommand(object obj)
        {
            if (!IsShow || string.IsNullOrEmpty(SearckText))
            {
                return;
            }
            // The direction is true only when the parameter equals FindCommandStr; any other
            // value, including null, gives false.
            if (!EmrView.Search(SearckText, FindCommandStr.Equals(obj), false))
            {
                ShowErrorMsg("没有找到相应的内容！");
                return;
            }
            // After a successful search, an empty message replaces any earlier error.
            ShowErrorMsg("");
        }
        public void ShowFinder()
        {
            if (!IsShow)
            {
                return;
            }
            if (_Window == null)
            {
                _Window = new DocFinderWnd();
                // On close the position is remembered and the field is cleared, so the next
                // ShowFinder builds a new window at the same place.
                _Window.Closed += (s, e) => {
                    WndLeft = _Window.Left;
                    WndTop = _Window.Top;
                    _Window = null;
                };
                _Window.Topmost = true;
                _Window.DataContext = this;
                // A stored 0 is treated as unset, so a window at exactly 0 on either edge reopens
                // at its default position on that axis.
                if (WndLeft != 0)
                {
                    _Window.Left = WndLeft;
                }
                if (WndTop != 0)
                {
                    _Window.Top = WndTop;
                }
            }

            string selectedValue = EmrView.SaveSelectToText();
            // An empty selection keeps the previous search text.
            if (!string.IsNullOrEmpty(selectedValue))
            {
                SearckText = selectedValue;
            }
            _Window.Show();
            _Window.Activate();
        }

        public void SetDoc(EditPatientDocFgmVM model)
        {
            if (model == null)
            {
                // A null model detaches the view and hides the finder, but only if it was showing.
                if (IsShow)
                {
                    EmrView = null;
                    IsShow = false;
                }
                return;
            }
            // This line requires model.EmrVM to be non-null.
            EmrView = model.EmrVM.EmrView;
            IsShow = true;
        }
    }
}
