/*
 * View model for the password dialog. The confirm command rejects a blank Password with an error.
 * Otherwise it closes the dialog and then invokes OnConfirm with itself.
 */
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using System.Windows.Input;
using System;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public class InputPassFgmVM : ModalViewModel
    {
        public InputPassFgm Fragment { get; internal set; }


        public Action<InputPassFgmVM> OnConfirm;

        public InputPassFgmVM()
        {
            CommandConfirm = new ActionCommand(OnCommandConfirm);
        }

        #region 屬性

        /// <summary>
        /// 确定
        /// </summary>
        public ICommand CommandConfirm
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// Whitespace-only input counts as blank. On rejection the dialog stays open and OnConfirm
        /// is not called.
        /// </summary>
        internal void OnCommandConfirm(object obj)
        {
            if (string.IsNullOrWhiteSpace(Password))
            {
                Messager?.Error("请读卡");
                return;
            }

            // Closing first means OnConfirm handlers run after the modal has submitted obj.
            Fragment.Close(obj);

            OnConfirm?.Invoke(this);

        }

        public string Password
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion
    }
}
