/*
 * A dialog-style view model that binds cancel, submit and refresh-cache commands to empty virtual
 * handlers in its constructor, and carries an IsHasCache flag. Subclasses override the handlers
 * rather than replace the commands.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
namespace RenneZa.Common.Model.View
{
    public class ViewModelModal : ViewModelModule
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ViewModelModal()
        {
            // The delegates point at virtual methods, so executing a command runs the most derived
            // override even though the binding happens in this base constructor.
            this.CommandCancel = new ActionCommand(this.OnCommandCancel);
            this.CommandSubmit = new ActionCommand(this.OnCommandSubmit);
            this.CommandRefreshCache = new ActionCommand(this.OnCommandRefreshCache);
        }
        /// <summary>
        /// Nothing in this class sets IsHasCache, so an override that refreshes the cache must
        /// update the flag itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnCommandRefreshCache(object obj)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnCommandSubmit(object obj)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnCommandCancel(object obj)
        {
        }
        /// <summary>
        /// IsHasCache : 是否包含有缓存.
        /// </summary>
        public bool IsHasCache
        {
            // Stored through the base accessors, and false until some code sets it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetBool(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetBool(value); }
        }
        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CommandCancel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 提交命令
        /// </summary>
        public ICommand CommandSubmit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 刷新缓存命令
        /// </summary>
        public ICommand CommandRefreshCache
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
    }
}
