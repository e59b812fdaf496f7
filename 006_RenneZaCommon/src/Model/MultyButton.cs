/*
 * Bindable data object for a command button: a key/value pair, start and end texts, and a callback
 * taking a string. Every setter stores the value and then raises PropertyChanged with the
 * property's name, which CallerMemberName supplies. The event fires even when the new value equals
 * the old one.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Model
{
    /// <summary>
    /// 命令模式
    /// </summary>
    public class MultyButton : INotifyPropertyChanged
    {
        // 键
        private string commandKey;

        public string CommandKey
        {
            get { return commandKey; }
            set { commandKey = value; OnPropertyChanged(); }
        }

        // 值
        private string commandValue;

        public string CommandValue
        {
            get { return commandValue; }
            set { commandValue = value; OnPropertyChanged(); }
        }

        // 开始文本
        private string startText;

        public string StartText
        {
            get { return startText; }
            set { startText = value; OnPropertyChanged(); }
        }

        // 结束文本
        private string endText;

        public string EndText
        {
            get { return endText; }
            set { endText = value; OnPropertyChanged(); }
        }

        // 点击事件
        private Action<string> clickedAction;

        /// <summary>
        /// Stored only; nothing in this class invokes it, so the owner decides when to call it and
        /// with what string.
        /// </summary>
        public Action<string> ClickedAction
        {
            get { return clickedAction; }
            set { clickedAction = value; OnPropertyChanged(); }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null-conditional invoke skips raising when no handler is attached; the args
            // carry the caller's name, for example "StartText".
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
