/*
 * Alert page whose view model carries the title, message, confirm flag and icon kind. Its agree
 * and disagree commands record the choice in IsAgree and report it through OnSubmitAction, and its
 * copy command puts the message on the clipboard.
 */
using System;
using System.Windows;
using RenneZa.Common.Command;

namespace RenneZa.Common.Fragments
{
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class ShowAlertMsgFragment : DialogFragmentModal
    {

        /// <summary>
        /// 表示用户是否同意
        /// </summary>
        public bool IsAgree;


 
         /// <param name="imageType">可取值：Info,Warning,Error,Success</param>
        public ShowAlertMsgFragment(string title, string msg, bool isConfirm = false, string imageType = "")
        {
            

            InitializeComponent();

            Model.Title = title;
            Model.ShowAlterMsg = msg;

            Model.IsConfirm = isConfirm;
            Model.ImageType = imageType;
            Model.IsAgreeFocus = true;


        }

        protected override void InitialCommand()
        {

            Model.CommandAgree = new ActionCommand(OnSubmit);
            Model.CommandDisagree = new ActionCommand(OnCancel);
            Model.CopyCommand = new ActionCommand(o =>
            {
                Clipboard.SetText(Model.ShowAlterMsg);

            });
            
        }


        /// <summary>
        /// Receives true from the agree command and false from the disagree command; with no
        /// handler attached, the choice is only kept in IsAgree.
        /// </summary>
        public Action<bool> OnSubmitAction;

        private void OnSubmit(object obj)
        {
            IsAgree = true;
            OnSubmitAction?.Invoke(IsAgree);
        }

        private void OnCancel(object obj)
        {
            IsAgree = false;
            OnSubmitAction?.Invoke(IsAgree);
        }
    }
}
