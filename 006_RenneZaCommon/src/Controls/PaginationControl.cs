/*
 * A WPF pager control that turns a record total and a page size into a page count. From that count
 * it builds a short list of numbered page items around the current page, plus two flags that say
 * whether more pages lie before or after the listed range. Changes to the total, the page size or
 * the current index pass through OnPropertyChanged into InitPages, which rebuilds Pages and both
 * flags. Each navigation command works out a target index and hands it to RaisePageIndexEvent.
 * That method checks the range and raises a bubbling PageIndexChanged event, and it sets PageIndex
 * only if no handler marks the event handled. Afterwards the caller-supplied CommandPage runs with
 * the index that was accepted.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;

namespace RenneZa.Common.Controls
{
    /// <summary>
    /// Indices come in two forms. PageIndex and every command target are offset by PageIndexStart,
    /// which defaults to 0, so they are 0-based by default. PaginationItem.Index and the number
    /// passed to CommandPageIndex always count from 1. With PageIndexStart 1 the two forms agree.
    /// </summary>
    public class PaginationControl : Control
    {

        /// <summary>
        /// 首行 Command
        /// </summary>
        public static readonly DependencyProperty CommandFirstItemProperty =
            DependencyProperty.Register("CommandFirstItem", typeof(ICommand), typeof(PaginationControl));

        /// <summary>
        /// 末行 Command
        /// </summary>
        public static readonly DependencyProperty CommandLastItemProperty =
            DependencyProperty.Register("CommandLastItem", typeof(ICommand), typeof(PaginationControl));

        /// <summary>
        /// 上一项 Command
        /// </summary>
        public static readonly DependencyProperty CommandPrevItemProperty =
            DependencyProperty.Register("CommandPrevItem", typeof(ICommand), typeof(PaginationControl));

        /// <summary>
        /// 下一项 Command
        /// </summary>
        public static readonly DependencyProperty CommandNextItemProperty =
            DependencyProperty.Register("CommandNextItem", typeof(ICommand), typeof(PaginationControl));

        /// <summary>
        /// 上一页 Command
        /// </summary>
        public static readonly DependencyProperty CommandPrevPageProperty =
            DependencyProperty.Register("CommandPrevPage", typeof(ICommand), typeof(PaginationControl));

        /// <summary>
        /// 下一页 Command
        /// </summary>
        public static readonly DependencyProperty CommandNextPageProperty =
            DependencyProperty.Register("CommandNextPage", typeof(ICommand), typeof(PaginationControl));

        /// <summary>
        /// 指定项 Command
        /// </summary>
        public static readonly DependencyProperty CommandPageIndexProperty =
            DependencyProperty.Register("CommandPageIndex", typeof(ICommand), typeof(PaginationControl));

        /// <summary>
        /// 指定页 Command
        /// </summary>
        public static readonly DependencyProperty CommandPageProperty =
            DependencyProperty.Register("CommandPage", typeof(ICommand), typeof(PaginationControl));

        /// <summary>
        /// 前面更多项符号
        /// </summary>
        public static readonly DependencyProperty ShowPrevMoreProperty =
            DependencyProperty.Register("ShowPrevMore", typeof(bool), typeof(PaginationControl), new UIPropertyMetadata(false));

        /// <summary>
        /// 后面更多项符号
        /// </summary>
        public static readonly DependencyProperty ShowNextMoreProperty =
            DependencyProperty.Register("ShowNextMore", typeof(bool), typeof(PaginationControl), new UIPropertyMetadata(false));

        /// <summary>
        /// 显示的页列表
        /// </summary>
        public static readonly DependencyProperty PagesProperty =
            DependencyProperty.Register("Pages", typeof(IList<PaginationItem>), typeof(PaginationControl), new UIPropertyMetadata(null));

        /// <summary>
        /// 页列表长度
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(PaginationControl), new UIPropertyMetadata(0));

        /// <summary>
        /// 页长度，默认 10
        /// </summary>
        public static readonly DependencyProperty PageSizeProperty =
            DependencyProperty.Register("PageSize", typeof(int), typeof(PaginationControl), new UIPropertyMetadata(10));

        /// <summary>
        /// 当前页
        /// </summary>
        public static readonly DependencyProperty PageIndexProperty =
            DependencyProperty.Register("PageIndex", typeof (int), typeof (PaginationControl), new UIPropertyMetadata(0));

        /// <summary>
        /// 页起始
        /// </summary>
        public static readonly DependencyProperty PageIndexStartProperty =
            DependencyProperty.Register("PageIndexStart", typeof (int), typeof (PaginationControl), new UIPropertyMetadata(0));

        /// <summary>
        /// 记录总长度
        /// </summary>
        public static readonly DependencyProperty PageTotalProperty =
            DependencyProperty.Register("PageTotal", typeof(int), typeof(PaginationControl), new UIPropertyMetadata(0));

        /// <summary>
        /// 最大显示数
        /// </summary>
        public static readonly DependencyProperty MaxShowCountProperty =
            DependencyProperty.Register("MaxShowCount", typeof (int), typeof (PaginationControl), new UIPropertyMetadata(7));

        /// <summary>
        /// Item 模板
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(ControlTemplate), typeof(PaginationControl), new UIPropertyMetadata(null));

        /// <summary>
        /// Item Style
        /// </summary>
        public static readonly DependencyProperty ItemStyleProperty =
            DependencyProperty.Register("ItemStyle", typeof(Style), typeof(PaginationControl), new UIPropertyMetadata(null));

        /// <summary>
        /// 上一项 Icon
        /// </summary>
        public static readonly DependencyProperty IconPrevItemProperty =
            DependencyProperty.Register("IconPrevItem", typeof(DataTemplate), typeof(PaginationControl), new UIPropertyMetadata(null));

        /// <summary>
        /// 下一项 Icon
        /// </summary>
        public static readonly DependencyProperty IconNextItemProperty =
            DependencyProperty.Register("IconNextItem", typeof(DataTemplate), typeof(PaginationControl), new UIPropertyMetadata(null));

        /// <summary>
        /// 上一页 Icon
        /// </summary>
        public static readonly DependencyProperty IconPrevPageProperty =
            DependencyProperty.Register("IconPrevPage", typeof(DataTemplate), typeof(PaginationControl), new UIPropertyMetadata(null));

        /// <summary>
        /// 下一页 Icon
        /// </summary>
        public static readonly DependencyProperty IconNextPageProperty =
            DependencyProperty.Register("IconNextPage", typeof(DataTemplate), typeof(PaginationControl), new UIPropertyMetadata(null));

        /// <summary>
        /// 页改变事件
        /// </summary>
        public static readonly RoutedEvent PageIndexChangedEvent =
            EventManager.RegisterRoutedEvent("PageIndexChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof (PaginationControl));



        /// <summary>
        /// Points the default style key at this type, so the control takes its template from the
        /// theme style keyed by PaginationControl. Without a template, a WPF Control has no visual
        /// tree to show.
        /// </summary>
        static PaginationControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (PaginationControl), 
                new FrameworkPropertyMetadata(typeof(PaginationControl)));
        }

        public PaginationControl()
        {
            // Each instance gets its own seven navigation commands, each tied to its handler below
            // and all built with the same 500L and null arguments. They are ordinary dependency
            // property values, so a style or binding can replace any of them. CommandPage is not
            // created here and stays null until a consumer sets it.
            CommandFirstItem = new ActionCommand(OnCommandFirstItem, 500L, null);
            CommandLastItem = new ActionCommand(OnCommandLastItem, 500L, null);
            CommandPrevItem = new ActionCommand(OnCommandPrevItem, 500L, null);
            CommandNextItem = new ActionCommand(OnCommandNextItem, 500L, null);
            CommandPrevPage = new ActionCommand(OnCommandPrevPage, 500L, null);
            CommandNextPage = new ActionCommand(OnCommandNextPage, 500L, null);
            CommandPageIndex = new ActionCommand(OnCommandPageIndex, 500L, null);

        }

        /// <summary>
        /// Only these three properties start a rebuild, so changing only MaxShowCount or
        /// PageIndexStart leaves Pages as it was until one of them changes. InitPages writes
        /// PageCount, Pages, ShowPrevMore and ShowNextMore, and none of these is in the list, so
        /// the rebuild never calls itself again.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == PageTotalProperty || e.Property == PageSizeProperty || e.Property == PageIndexProperty)
            {
                // InitPages leaves PageCount alone when the total is not positive, so this is the
                // only place that clears it. It runs before InitPages, so the rebuild sees 0 pages
                // and produces an empty list with both flags false.
                if (e.Property == PageTotalProperty && PageTotal == 0) PageCount = 0;
                InitPages();
            }
        }

        #region Commands

        /// <summary>
        /// The shared path for every navigation handler below. It first tries to move to the index
        /// through the event, then forwards the index to CommandPage if the move went through.
        /// </summary>
        private void ReaiseEventCommand(int index)
        {
            RaisePageIndexEvent(index);
            // This runs after the event, so PageIndex may already hold the new value. CommandPage
            // only gets the index when PageIndex now equals it, so an index rejected as out of
            // range, or one whose event a handler marked handled, is not passed on.
            if (PageIndex == index && (CommandPage?.CanExecute(index) ?? false)) CommandPage.Execute(index);
        }

        /// <summary>
        /// 首行 Command
        /// </summary>
        public void OnCommandFirstItem(object obj)
        {
            // The target is the lowest valid index, PageIndexStart, whatever the current page is.
            ReaiseEventCommand(PageIndexStart);
        }


        /// <summary>
        /// 末行 Command
        /// </summary>
        public void OnCommandLastItem(object obj)
        {
            // The last valid index: 10 pages with PageIndexStart 0 gives 9, and with start 1 gives
            // 10. When PageCount is 0 the target falls below the start, and RaisePageIndexEvent
            // rejects it.
            ReaiseEventCommand(PageCount - 1 + PageIndexStart);
        }


        /// <summary>
        /// 上一项 Command
        /// </summary>
        public void OnCommandPrevItem(object obj)
        {
            // On the first page this goes one below PageIndexStart, and the range check in
            // RaisePageIndexEvent drops it, so no clamping is needed here.
            ReaiseEventCommand(PageIndex - 1);
        }

        /// <summary>
        /// 下一项 Command
        /// </summary>
        public void OnCommandNextItem(object obj)
        {
            // On the last page this goes one past the last index, and RaisePageIndexEvent drops it
            // the same way.
            ReaiseEventCommand(PageIndex + 1);
        }

        /// <summary>
        /// 上一页 Command
        /// </summary>
        public void OnCommandPrevPage(object obj)
        {
            // Jumps back by a whole MaxShowCount, clamped to the first index. PageIndex 3,
            // MaxShowCount 7 and start 0 give max(-4, 0) = 0.
            ReaiseEventCommand(Math.Max(PageIndex - MaxShowCount, PageIndexStart));
        }

        /// <summary>
        /// 下一页 Command
        /// </summary>
        public void OnCommandNextPage(object obj)
        {
            // Jumps forward by MaxShowCount, clamped to the last index. PageIndex 5, MaxShowCount
            // 7, 10 pages and start 0 give min(12, 9) = 9.
            ReaiseEventCommand(Math.Min(PageIndex + MaxShowCount, PageCount - 1 + PageIndexStart));
        }

        /// <summary>
        /// 指定项 Command
        /// </summary>
        public void OnCommandPageIndex(object obj)
        {
            // The parameter is a 1-based page number, like PaginationItem.Index, and is turned
            // into the offset index: number 3 with start 0 gives index 2. A parameter that is not
            // a boxed int counts as page 1.
            ReaiseEventCommand((obj as int? ?? 1) - 1 + PageIndexStart);
        }


        /// <summary>
        /// 首行 Command
        /// </summary>
        public ICommand CommandFirstItem
        {
            get { return (ICommand)GetValue(CommandFirstItemProperty); }
            set { SetValue(CommandFirstItemProperty, value); }
        }


        /// <summary>
        /// 末行 Command
        /// </summary>
        public ICommand CommandLastItem
        {
            get { return (ICommand)GetValue(CommandLastItemProperty); }
            set { SetValue(CommandLastItemProperty, value); }
        }


        /// <summary>
        /// 上一项 Command
        /// </summary>
        public ICommand CommandPrevItem
        {
            get { return (ICommand)GetValue(CommandPrevItemProperty); }
            set { SetValue(CommandPrevItemProperty, value); }
        }

        /// <summary>
        /// 下一项 Command
        /// </summary>
        public ICommand CommandNextItem
        {
            get { return (ICommand)GetValue(CommandNextItemProperty); }
            set { SetValue(CommandNextItemProperty, value); }
        }

        /// <summary>
        /// 上一页 Command
        /// </summary>
        public ICommand CommandPrevPage
        {
            get { return (ICommand)GetValue(CommandPrevPageProperty); }
            set { SetValue(CommandPrevPageProperty, value); }
        }

        /// <summary>
        /// 下一页 Command
        /// </summary>
        public ICommand CommandNextPage
        {
            get { return (ICommand)GetValue(CommandNextPageProperty); }
            set { SetValue(CommandNextPageProperty, value); }
        }

        /// <summary>
        /// 指定项 Command<br />
        /// int
        /// </summary>
        public ICommand CommandPageIndex
        {
            get { return (ICommand)GetValue(CommandPageIndexProperty); }
            set { SetValue(CommandPageIndexProperty, value); }
        }
        /// <summary>
        /// 指定页 Command
        /// </summary>
        public ICommand CommandPage
        {
            get { return (ICommand)GetValue(CommandPageProperty); }
            set { SetValue(CommandPageProperty, value); }
        }

        #endregion

        /// <summary>
        /// 前面更多项符号
        /// </summary>
        public bool ShowPrevMore
        {
            get { return (bool)GetValue(ShowPrevMoreProperty); }
            set { SetValue(ShowPrevMoreProperty, value); }
        }

        /// <summary>
        /// 后面更多项符号
        /// </summary>
        public bool ShowNextMore
        {
            get { return (bool)GetValue(ShowNextMoreProperty); }
            set { SetValue(ShowNextMoreProperty, value); }
        }

        /// <summary>
        /// 显示的页列表
        /// </summary>
        public IList<PaginationItem> Pages
        {
            get { return (IList<PaginationItem>) GetValue(PagesProperty); }
            set { SetValue(PagesProperty, value); }
        }

        /// <summary>
        /// 页列表长度
        /// </summary>
        public int PageCount
        {
            // This counts pages, not the items in Pages. InitPages works it out from PageTotal and
            // PageSize when the total is positive. It bounds the last-page targets and the range
            // check in RaisePageIndexEvent.
            get { return (int)GetValue(PageCountProperty); }
            set { SetValue(PageCountProperty, value); }
        }

        /// <summary>
        /// 页长度，默认 10
        /// </summary>
        [System.ComponentModel.Category("PaginationControl")]
        public int PageSize
        {
            get { return (int)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }

        /// <summary>
        /// 当前页
        /// </summary>
        [System.ComponentModel.Category("PaginationControl")]
        public int PageIndex
        {
            // Setting this directly also rebuilds Pages through OnPropertyChanged, but it raises
            // no PageIndexChanged event and runs no CommandPage.
            get { return (int)GetValue(PageIndexProperty); }
            set { SetValue(PageIndexProperty, value); }
        }

        /// <summary>
        /// 页起始
        /// </summary>
        [System.ComponentModel.Category("PaginationControl")]
        public int PageIndexStart
        {
            get { return (int) GetValue(PageIndexStartProperty); }
            set { SetValue(PageIndexStartProperty, value); }
        }

        /// <summary>
        /// 记录总长度
        /// </summary>
        [System.ComponentModel.Category("PaginationControl")]
        public int PageTotal
        {
            get { return (int)GetValue(PageTotalProperty); }
            set { SetValue(PageTotalProperty, value); }
        }

        /// <summary>
        /// 最大显示数
        /// </summary>
        [System.ComponentModel.Category("PaginationControl")]
        public int MaxShowCount
        {
            // Sets both the width of the page window in InitPages and how far the previous-page
            // and next-page commands jump.
            get { return (int)GetValue(MaxShowCountProperty); }
            set { SetValue(MaxShowCountProperty, value); }
        }

        /// <summary>
        /// Item 模板
        /// </summary>
        [System.ComponentModel.Category("PaginationControl")]
        public ControlTemplate ItemTemplate
        {
            get { return (ControlTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Item Style
        /// </summary>
        [System.ComponentModel.Category("PaginationControl")]
        public Style ItemStyle
        {
            get { return (Style)GetValue(ItemStyleProperty); }
            set { SetValue(ItemStyleProperty, value); }
        }


        /// <summary>
        /// 上一项 Icon
        /// </summary>
        [System.ComponentModel.Category("PaginationControl")]
        public DataTemplate IconPrevItem
        {
            get { return (DataTemplate)GetValue(IconPrevItemProperty); }
            set { SetValue(IconPrevItemProperty, value); }
        }

        /// <summary>
        /// 下一项 Icon
        /// </summary>
        [System.ComponentModel.Category("PaginationControl")]
        public DataTemplate IconNextItem
        {
            get { return (DataTemplate)GetValue(IconNextItemProperty); }
            set { SetValue(IconNextItemProperty, value); }
        }

        /// <summary>
        /// 上一页 Icon
        /// </summary>
        [System.ComponentModel.Category("PaginationControl")]
        public DataTemplate IconPrevPage
        {
            get { return (DataTemplate)GetValue(IconPrevPageProperty); }
            set { SetValue(IconPrevPageProperty, value); }
        }

        /// <summary>
        /// 下一页 Icon
        /// </summary>
        [System.ComponentModel.Category("PaginationControl")]
        public DataTemplate IconNextPage
        {
            get { return (DataTemplate)GetValue(IconNextPageProperty); }
            set { SetValue(IconNextPageProperty, value); }
        }




        /// <summary>
        /// Rebuilds the visible page numbers from PageCount and the current page. It lists max - 1
        /// items when the current page is near either end, fewer in the middle, and every page when
        /// there are no more than max of them.
        /// </summary>
        private void InitPages()
        {
            //最大显示项数
            int max = MaxShowCount;

            //分页栏左右显示的页数
            int showMax = (max - 1)/2;

            //根据总项数和页长度计算页数
            if (PageTotal > 0)
            {
                // PageCount is only recomputed when the total is positive; with PageTotal 0 the
                // previous PageCount is kept unless the total itself just changed to 0, which
                // clears it. A PageSize below 1 is treated as 1 so the division
                // never divides by zero. For example, 95 records at 10 per page gives 10 pages.
                PageCount = Math.Max(0, (int) Math.Ceiling(PageTotal*1.0/Math.Max(PageSize, 1)));
            }

            //页数据
            int i = PageIndex + (1 - PageIndexStart);
            // With the default max of 7, showMax is 3. The leading flag is set once the current
            // number i passes 4, and the trailing flag while i stays below pageCount - 3. With 7
            // or fewer pages neither flag is set.
            int pageCount = PageCount;

            //前面...
            bool showPrevMore = pageCount > max && i > (max - showMax);
            //后面...
            bool showNextMore = pageCount > max && i < pageCount - showMax;

            // A new list is built on every call, so assigning it to Pages always counts as a
            // change for the dependency property.
            List<PaginationItem> pages = new List<PaginationItem>();

            if (showPrevMore && !showNextMore)
            {
                //前... 末页
                for (int j = pageCount - (max - 2); j <= pageCount; j++)
                {
                    // Near the end, the last max - 1 pages are listed: with 20 pages, max 7 and
                    // current number 18, that is pages 15 to 20. Each IsCurrent compares the
                    // item's 1-based number with the current page number, the same value as i.
                    pages.Add(new PaginationItem
                    {
                        Index = j,
                        IsCurrent = j == PageIndex + 1 - PageIndexStart
                    });
                }
            }
            else if (!showPrevMore & showNextMore)
            {
                //首页 ... 
                for (int j = 1; j < max; j++)
                {
                    // Near the start, when the current number is 4 or less with the defaults,
                    // pages 1 to max - 1 are listed: six items when max is 7.
                    pages.Add(new PaginationItem
                    {
                        Index = j,
                        IsCurrent = j == PageIndex + 1 - PageIndexStart
                    });
                }
            }
            else if (showPrevMore & showNextMore)
            {
                //前... ... 
                for (int j = i - showMax + 1; j <= i + showMax - 1; j++)
                {
                    // In the middle, the list holds the current number with showMax - 1 pages on
                    // each side. Current number 10 of 20 with max 7 gives pages 8 to 12, five
                    // items.
                    pages.Add(new PaginationItem
                    {
                        Index = j,
                        IsCurrent = j == PageIndex + 1 - PageIndexStart
                    });
                }
            }
            else
            {
                //首页 ... 尾页
                for (int j = 1; j <= pageCount; j++)
                {
                    // With no more than max pages, every page from 1 to pageCount is listed. When
                    // pageCount is 0 the loop does not run and the list is empty.
                    pages.Add(new PaginationItem
                    {
                        Index = j,
                        IsCurrent = j == PageIndex + 1 - PageIndexStart
                    });
                }
            }

            //赋值
            Pages = pages;
            // Both flags are written on every rebuild, so a later rebuild with fewer pages clears
            // any flag an earlier one set.
            ShowPrevMore = showPrevMore;
            ShowNextMore = showNextMore;
        }


        /// <summary>
        /// PageIndex 改变事件
        /// </summary>
        public event RoutedEventHandler PageIndexChanged
        {
            // Handlers attached here, or on any element higher in the tree because the event
            // bubbles, see each navigation before PageIndex changes. Marking the event handled
            // stops the change and also stops CommandPage from running.
            add { AddHandler(PageIndexChangedEvent, value); }
            remove { RemoveHandler(PageIndexChangedEvent, value); }
        }


        /// <summary>
        /// 选择索引
        /// </summary>
        private void RaisePageIndexEvent(int index)
        {
            // The request is dropped without an event when there are no pages, when the index
            // equals the current one, or when it lies outside [PageIndexStart, PageCount +
            // PageIndexStart). With 10 pages and start 1, the valid indices are 1 to 10.
            if (PageCount > 0 && PageIndex != index && index >= PageIndexStart && index < PageCount + PageIndexStart)
            {
                //触发事件
                RoutedEventArgs arg = new RoutedEventArgs(PageIndexChangedEvent, index);
                // The target index is passed as the event's source object, so a handler reads it
                // from there. PageIndex still holds the old value at this point.
                RaiseEvent(arg);
                if (!arg.Handled)
                {
                    // Setting PageIndex goes back through OnPropertyChanged and rebuilds Pages
                    // before control returns to ReaiseEventCommand. That is why ReaiseEventCommand
                    // sees the new value.
                    PageIndex = index;
                }
            }
        }

    }
}
