/*
 * A generic list-page view model with an observable Items collection, the current selection and
 * the last non-null selection, paging numbers, and add and delete commands. The command handlers
 * are empty virtual hooks for subclasses to override. PageIndexStart reads with PAGE_INDEX_START
 * passed to GetInt, and PageIndex reads with PageIndexStart passed to GetInt. Changing PageSize
 * may move PageIndex back to the start page and then runs CommandRefresh when that command exists
 * and can execute.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
namespace RenneZa.Common.Model.View
{
    public class ViewModelItems<T> : ViewModelModule
    {
        //分页默认起始变量
        public static int PAGE_INDEX_START
        {
            // The static lives on the generic class, so each closed type ViewModelItems<T> has its
            // own value. It is 0 until assigned.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ViewModelItems()
        {
            // This goes through the PageSize setter, so the page check and CommandRefresh can
            // already run during construction. The commands and Items are assigned afterwards.
            this.PageSize = 20;
            this.CommandAdd = new ActionCommand(this.OnCommandAdd);
            this.CommandDel = new ActionCommand(this.OnCommandDel);
            this.Items = new ObservableCollection<T>();
        }
        /// <summary>
        /// SelectedItem : 选中项目.
        /// </summary>
        public T SelectedItem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (T)GetValue(); }
            // A null selection leaves SelectedItemLast unchanged. For a value-type T the null
            // check always passes.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); if (value != null) { SelectedItemLast = value; } }
        }
        /// <summary>
        /// SelectedItemLast : 上一次选中项目.
        /// </summary>
        public T SelectedItemLast
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (T)GetValue(); }
            // The setter is private, so SelectedItemLast changes only through the SelectedItem
            // setter.
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { SetValue(value); }
        }
        /// <summary>
        /// Items : 项目集合.
        /// </summary>
        public ObservableCollection<T> Items
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ObservableCollection<T>)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 起始页面.
        /// </summary>
        public int PageIndexStart
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetInt(PAGE_INDEX_START); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetInt(value); }
        }
        /// <summary>
        /// PageSize : 分页大小.
        /// </summary>
        public int PageSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetInt(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The old size is read before writing, so the reset and the refresh happen only on
                // a real change.
                var lastSize = GetInt();
                SetInt(value);
                //分页有更改。则刷新缓存数据。
                if(lastSize!=value)
                {
                    // With start 1, page 5 and PageTotal 90, a new size of 20 gives 80, which is
                    // not above 90, so page 5 is kept. A size of 30 gives 120, which is above 90,
                    // so the page resets to 1.
                    if ((PageIndex-PageIndexStart)*value>PageTotal)
                    {
                        PageIndex = PageIndexStart;
                    }
                    //刷新数据
                    if (CommandRefresh?.CanExecute(null)??false)
                    {
                        // The refresh runs after any PageIndex reset, so it sees the adjusted
                        // page.
                        CommandRefresh.Execute(null);
                    }
                }
            }
        }
        /// <summary>
        /// PageIndex : 当前页面索引.
        /// </summary>
        public int PageIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetInt(PageIndexStart); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetInt(value); }
        }
        /// <summary>
        /// PageTotal : 查询回来的数据集大小.
        /// </summary>
        public int PageTotal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetInt(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetInt(value); }
        }
        /// <summary>
        /// 增加命令
        /// </summary>
        public ICommand CommandAdd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand CommandDel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue();}
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value); }
        }
        /// <summary>
        /// 删除某个东西
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnCommandDel(object obj)
        {
        }
        /// <summary>
        /// 增加某个东西
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnCommandAdd(object obj)
        {
        }
    }
}
