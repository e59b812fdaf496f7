/*
 * Extends DataGrid with dependency properties that describe a pager: the record total, page size,
 * page count, current index and its starting base, how many page buttons to show, the page item
 * list and ellipsis flags, plus templates, icons and a page command. The class holds no paging
 * logic of its own. Each value is stored and returned exactly as assigned, so whatever sets
 * PageCount, Pages or the ellipsis flags must keep them consistent with PageTotal and PageSize.
 * The static constructor makes WPF use the style keyed to this type, and templates bound to these
 * properties draw the pager.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RenneZa.Common.Controls
{
    /// <summary>
    /// 表格控件
    /// </summary>
    public class GridControl : DataGrid
    {
        /// <summary>是否显示前面的省略号</summary>
        public static readonly DependencyProperty ShowPrevMoreProperty =
            DependencyProperty.Register("ShowPrevMore", typeof(bool), typeof(GridControl), new UIPropertyMetadata(false));

        /// <summary>是否显示后面的省略号</summary>
        public static readonly DependencyProperty ShowNextMoreProperty =
            DependencyProperty.Register("ShowNextMore", typeof(bool), typeof(GridControl), new UIPropertyMetadata(false));

        /// <summary>所有页码</summary>
        public static readonly DependencyProperty PagesProperty =
            DependencyProperty.Register("Pages", typeof(IList<PaginationItem>), typeof(GridControl), new UIPropertyMetadata(null));

        /// <summary>总共页数</summary>
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(GridControl), new UIPropertyMetadata(0));
        /// <summary>页大小</summary>
        public static readonly DependencyProperty PageSizeProperty =
            DependencyProperty.Register("PageSize", typeof(int), typeof(GridControl), new UIPropertyMetadata(10));
        /// <summary>当前页码</summary>
        public static readonly DependencyProperty PageIndexProperty =
            DependencyProperty.Register("PageIndex", typeof(int), typeof(GridControl), new UIPropertyMetadata(0));
        /// <summary>起始页码，0开始还是1开始</summary>
        public static readonly DependencyProperty PageIndexStartProperty =
            DependencyProperty.Register("PageIndexStart", typeof(int), typeof(GridControl), new UIPropertyMetadata(0));
        /// <summary>总记录数</summary>
        public static readonly DependencyProperty PageTotalProperty =
            DependencyProperty.Register("PageTotal", typeof(int), typeof(GridControl), new UIPropertyMetadata(0));
        /// <summary>列表控件最大显示页数</summary>
        public static readonly DependencyProperty MaxShowCountProperty =
            DependencyProperty.Register("MaxShowCount", typeof(int), typeof(GridControl), new UIPropertyMetadata(7));
        /// <summary>MyPagination模版,用户可以自定义样式</summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(ControlTemplate), typeof(GridControl), new UIPropertyMetadata(null));
        /// <summary>
        /// Style for each page item, with a null default. Nothing in this class applies it, so it
        /// only matters where the control's template binds to it.
        /// </summary>
        public static readonly DependencyProperty ItemStyleProperty =
            DependencyProperty.Register("ItemStyle", typeof(Style), typeof(GridControl), new UIPropertyMetadata(null));
        /// <summary>上一项模版图标</summary>
        public static readonly DependencyProperty IconPrevItemProperty =
            DependencyProperty.Register("IconPrevItem", typeof(object), typeof(GridControl), new UIPropertyMetadata(null));
        /// <summary>下一项模版图标</summary>
        public static readonly DependencyProperty IconNextItemProperty =
            DependencyProperty.Register("IconNextItem", typeof(object), typeof(GridControl), new UIPropertyMetadata(null));
        /// <summary>首页图标</summary>
        public static readonly DependencyProperty IconPrevPageProperty =
            DependencyProperty.Register("IconPrevPage", typeof(object), typeof(GridControl), new UIPropertyMetadata(null));
        /// <summary>末页图标</summary>
        public static readonly DependencyProperty IconNextPageProperty =
            DependencyProperty.Register("IconNextPage", typeof(object), typeof(GridControl), new UIPropertyMetadata(null));
        /// <summary>页码变化后执行的命令</summary>
        public static readonly DependencyProperty CommandPageProperty =
            DependencyProperty.Register("CommandPage", typeof(ICommand), typeof(GridControl), new PropertyMetadata(null));

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static GridControl()
        {
            // Overriding the default style key makes WPF look up a style keyed by GridControl
            // instead of reusing DataGrid's. If no style with that key exists in the theme
            // resources, the grid gets no default template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GridControl), new FrameworkPropertyMetadata(typeof(GridControl)));
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public GridControl()
        {
        }
        /// <summary>
        /// 是否显示前面的省略号
        /// </summary>
        public bool ShowPrevMore
        {
            // The cast unboxes the stored value. It holds for any value set through this property,
            // because the registered type is bool with a default of false.
            get { return (bool)GetValue(ShowPrevMoreProperty); }
            set { SetValue(ShowPrevMoreProperty, value); }
        }
        /// <summary>
        /// 是否显示后面的省略号
        /// </summary>
        public bool ShowNextMore
        {
            get { return (bool)GetValue(ShowNextMoreProperty); }
            set { SetValue(ShowNextMoreProperty, value); }
        }
        /// <summary>
        /// 所有页码
        /// </summary>
        public IList<PaginationItem> Pages
        {
            // The default is null, not an empty list, so any binding or code that enumerates Pages
            // must allow for null until a list is assigned.
            get { return (IList<PaginationItem>)GetValue(PagesProperty); }
            // Assigning a new list raises a change for Pages. Adding or removing items in the same
            // list does not, because the property stores only the reference.
            set { SetValue(PagesProperty, value); }
        }
        /// <summary>
        /// 总共页数
        /// </summary>
        public int PageCount
        {
            // PageCount is not computed from PageTotal and PageSize here. With the defaults of 0
            // records and size 10, it stays 0 until something sets it.
            get { return (int)GetValue(PageCountProperty); }
            set { SetValue(PageCountProperty, value); }
        }
        /// <summary>
        /// 页大小
        /// </summary>
        [Category("GridControl")]
        public int PageSize
        {
            // The default size is 10. No validation or coercion callback is registered, so zero or
            // negative values are stored as given.
            get { return (int)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }
        /// <summary>
        /// 当前页码
        /// </summary>
        [Category("GridControl")]
        public int PageIndex
        {
            // Starts at 0 and is not clamped against PageCount or PageIndexStart, so an
            // out-of-range index is kept unchanged.
            get { return (int)GetValue(PageIndexProperty); }
            set { SetValue(PageIndexProperty, value); }
        }
        /// <summary>
        /// 起始页码，0开始还是1开始
        /// </summary>
        [Category("GridControl")]
        public int PageIndexStart
        {
            // Meant to say whether PageIndex counts from 0 or from 1, but nothing limits it to
            // those two values. With 0 the first page has index 0; with 1 it has index 1.
            get { return (int)GetValue(PageIndexStartProperty); }
            set { SetValue(PageIndexStartProperty, value); }
        }
        /// <summary>
        /// 总记录数
        /// </summary>
        [Category("GridControl")]
        public int PageTotal
        {
            get { return (int)GetValue(PageTotalProperty); }
            set { SetValue(PageTotalProperty, value); }
        }
        /// <summary>
        /// 列表控件最大显示页数
        /// </summary>
        [Category("GridControl")]
        public int MaxShowCount
        {
            // The default of 7 limits how many page buttons are meant to show. The value is only
            // stored, and nothing prevents values below 1.
            get { return (int)GetValue(MaxShowCountProperty); }
            set { SetValue(MaxShowCountProperty, value); }
        }
        /// <summary>
        /// MyPagination模版,用户可以自定义样式
        /// </summary>
        [Category("GridControl")]
        public ControlTemplate ItemTemplate
        {
            get { return (ControlTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }
        /// <summary>
        /// The Category attribute groups this property with the other paging properties in a
        /// designer's property grid. It has no effect at run time.
        /// </summary>
        [Category("GridControl")]
        public Style ItemStyle
        {
            get { return (Style)GetValue(ItemStyleProperty); }
            set { SetValue(ItemStyleProperty, value); }
        }
        /// <summary>
        /// 上一项模版图标
        /// </summary>
        [Category("GridControl")]
        public object IconPrevItem
        {
            // The icons are typed object, so text, content or an element can be supplied. A single
            // UIElement instance can have only one visual parent, so one element cannot serve as
            // the icon for two controls at once.
            get { return GetValue(IconPrevItemProperty); }
            set { SetValue(IconPrevItemProperty, value); }
        }
        /// <summary>
        /// 下一项模版图标
        /// </summary>
        [Category("GridControl")]
        public object IconNextItem
        {
            get { return GetValue(IconNextItemProperty); }
            set { SetValue(IconNextItemProperty, value); }
        }
        /// <summary>
        /// 首页图标
        /// </summary>
        [Category("GridControl")]
        public object IconPrevPage
        {
            get { return GetValue(IconPrevPageProperty); }
            set { SetValue(IconPrevPageProperty, value); }
        }
        /// <summary>
        /// 末页图标
        /// </summary>
        [Category("GridControl")]
        public object IconNextPage
        {
            get { return GetValue(IconNextPageProperty); }
            set { SetValue(IconNextPageProperty, value); }
        }
        /// <summary>
        /// 页码变化后执行的命令
        /// </summary>
        public ICommand CommandPage
        {
            // Registered with plain PropertyMetadata and a null default. Nothing in this class
            // executes it, so it runs only where a template or caller invokes it, and that caller
            // must allow for null.
            get { return (ICommand)GetValue(CommandPageProperty); }
            set { SetValue(CommandPageProperty, value); }
        }
    }
}
