/*
 * Base view model for a module screen, holding a title, a message, a message icon, wait text and
 * several commands. Each value is stored in DictionaryModel's keyed storage under its property's
 * own name via nameof. The constructor builds the refresh and move-focus commands around the
 * virtual OnCommandRefresh and OnCommandMoveFocus, so a derived module supplies behavior by
 * overriding those methods instead of replacing the commands. The detail and sum commands are only
 * stored here, and callers assign them.
 */
namespace RenneZa.Common.Model.View
{
    using System.Runtime.CompilerServices;
    using Command;
    using Constant;

    public class ViewModelModule : ViewModel
    {
        /// <summary>
        /// Read with GetInt but written with the general SetValue, unlike Title, which pairs
        /// GetString with SetString.
        /// </summary>
        public int ModuleId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.GetInt(nameof(ModuleId));
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.SetValue(value, nameof(ModuleId));
        }

        public string Title
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.GetString(nameof(Title));
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.SetString(value, nameof(Title));
        }

        public string Message
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.GetString(nameof(Message));
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.SetString(value, nameof(Message));
        }
        
        /// <summary>
        /// Kept as an int in storage and cast back to IconType on read, so any stored integer comes
        /// back as that enum value even if no named member has it.
        /// </summary>
        public IconType MessageType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (IconType) this.GetInt(nameof(MessageType));
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.SetInt((int) value, nameof(MessageType));
        }

        public string WaitMessage
        {
            // Uses a cast rather than GetString, so a non-string value stored under this key
            // throws InvalidCastException.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (string) this.GetValue(nameof(WaitMessage));
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.SetValue(value, nameof(WaitMessage));
        }

        /// <summary>
        /// 用于控制将入光标的指令
        /// </summary>
        public System.Windows.Input.ICommand CommandMoveFocus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (System.Windows.Input.ICommand) this.GetValue(nameof(CommandMoveFocus));
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.SetValue(value, nameof(CommandMoveFocus));
        }

        /// <summary>
        /// 用于控制数据加载的指令
        /// </summary>
        public System.Windows.Input.ICommand CommandRefresh
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (System.Windows.Input.ICommand) this.GetValue(nameof(CommandRefresh));
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.SetValue(value, nameof(CommandRefresh));
        }

        /// <summary>
        /// 用于控制详细数据加载的指令
        /// </summary>
        public System.Windows.Input.ICommand CommandDetail
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (System.Windows.Input.ICommand) this.GetValue(nameof(CommandDetail));
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.SetValue(value, nameof(CommandDetail));
        }

        /// <summary>
        /// 统计命令
        /// </summary>
        public ActionCommand CommandSumDetail
        {
            // Typed as the concrete ActionCommand, while the other command properties expose only
            // ICommand.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (ActionCommand) this.GetValue(nameof(CommandSumDetail));
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.SetValue(value, nameof(CommandSumDetail));
        }

        /// <summary>
        /// 重置统计命令
        /// </summary>
        public System.Windows.Input.ICommand CommandSumReset
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (System.Windows.Input.ICommand) this.GetValue(nameof(CommandSumReset));
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.SetValue(value, nameof(CommandSumReset));
        }

        /// <summary>
        /// 输入框内容发生变化之后,需要光标移动时调用
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnCommandMoveFocus(object obj)
        {
        }

        /// <summary>
        /// Empty by default; it runs when CommandRefresh executes, and the call reaches a derived
        /// override.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnCommandRefresh(object parameter)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ViewModelModule()
        {
            // These method groups bind to the most-derived overrides, so commands created in the
            // base constructor still run the subclass's handlers.
            this.CommandRefresh = new ActionCommand(OnCommandRefresh, 500);
            this.CommandMoveFocus = new ActionCommand(OnCommandMoveFocus, 0);
        }
    }
}
