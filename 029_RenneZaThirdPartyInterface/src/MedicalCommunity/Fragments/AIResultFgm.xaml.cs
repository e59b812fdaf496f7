/*
 * Shows the intelligent prescription-audit result as a modal dialog. AIResultFgmVM holds the
 * score, the result text and a copy command for the view to bind to. ShowResultFrm builds the
 * fragment, copies final_score and final_auditResult from the response's data into its model, and
 * opens it in a FragmentDialogWindow.
 */
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Fragments
{
    /// <summary>
    /// 智能审方结果弹窗
    /// </summary>
    public class AIResultFgmVM : ModalViewModel
    {
        public int Score
        {
            get => GetInt("Score");
            set => SetValue(value, "Score");
        }

        public string Result
        {
            get => GetString("Result");
            set => SetValue(value, "Result");
        }

        public ICommand CopyCommand
        {
            get => (ICommand)GetValue(nameof(CopyCommand));
            set => SetValue(value, nameof(CopyCommand));
        }

        public AIResultFgmVM()
        {
            CopyCommand = new ActionCommand(OnCopyCommand);
        }

        private void OnCopyCommand(object obj)
        {
        }
    }

    /// <summary>
    /// 智能审方结果弹窗
    /// </summary>
    public partial class AIResultFgm : DialogFragmentModal
    {
        /// <summary>
        /// 智能审方结果弹窗
        /// </summary>
        public AIResultFgm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 显示审方结果
        /// </summary>
        /// <param name="AIRes"></param>
        public static void ShowResultFrm(AIResponse AIRes)
        {
            // Dispatcher.Invoke runs exe on the UI thread and is synchronous, and ShowDialog
            // blocks until the dialog closes, so the caller waits until the user dismisses the
            // dialog.
            Application.Current.Dispatcher.Invoke(exe);
            void exe()
            {
                AIResultFgm AIFrm = new AIResultFgm();
                AIFrm.Model.Title = "智能审方结果";

                // When data is null, both the score and the result receive null through the
                // null-conditional access.
                AIFrm.Model.Score = AIRes.data?.final_score;
                AIFrm.Model.Result = AIRes.data?.final_auditResult;

                var fragment = new FragmentDialogWindow(AIFrm);

                fragment.ShowDialog();
            }
        }

    }
}
