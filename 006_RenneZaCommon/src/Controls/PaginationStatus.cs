/*
 * Shows which items of a paged list are on screen and offers a choice of page sizes. Four
 * dependency properties hold the page number, the number of the first page, the item total and the
 * page size. PageStart and PageEnd are not stored but are recomputed from those four on every
 * read. When PageIndex, PageSize or PageTotal changes, the dependency-property hook writes to
 * PageStart and PageEnd, whose setters only raise PropertyChanged, so bindings on them fetch fresh
 * values.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;

namespace RenneZa.Common.Controls
{
	/// <summary>
	/// 显示翻页信息与每页显示数量选择
	/// </summary>
	public class PaginationStatus : ContentControl, INotifyPropertyChanged
	{

        static PaginationStatus()
        {
            // PageSize starts at 10 and binds two-way by default, so a binding on it writes
            // changes back to its source without Mode being set; the other three start at 0.
            PageSizeProperty = DependencyProperty.Register("PageSize", typeof(int), typeof(PaginationStatus), new FrameworkPropertyMetadata(10, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            PageIndexProperty = DependencyProperty.Register("PageIndex", typeof(int), typeof(PaginationStatus), new UIPropertyMetadata(0));
            PageIndexStartProperty = DependencyProperty.Register("PageIndexStart", typeof(int), typeof(PaginationStatus), new UIPropertyMetadata(0));
            PageTotalProperty = DependencyProperty.Register("PageTotal", typeof(int), typeof(PaginationStatus), new UIPropertyMetadata(0));
            // Makes the control look up a style keyed by its own type instead of the
            // ContentControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PaginationStatus), new FrameworkPropertyMetadata(typeof(PaginationStatus)));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "") { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Writing -1 stores nothing, because both setters discard the value and only notify,
            // which makes bindings re-run the getters. PageIndexStart is not in this list, so
            // changing it alone sends no notice.
            if (e.Property == PageIndexProperty || e.Property == PageSizeProperty || e.Property == PageTotalProperty) { PageEnd = -1;PageStart = -1; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PaginationStatus() { PageSizies = new int[] { 20, 30, 50, 100, 200};}
        /// <summary>
        /// 获取或设置当前页起始资料项绑定属性
        /// </summary>
        public int PageStart { [MethodImpl(MethodImplOptions.NoInlining)]get { return 1 + Math.Max(0,(PageIndex - PageIndexStart) * PageSize); } [MethodImpl(MethodImplOptions.NoInlining)]set { OnPropertyChanged(); } }
        /// <summary>
        /// 获取或设置当前页结束资料项绑定属性
        /// </summary>
        public int PageEnd { [MethodImpl(MethodImplOptions.NoInlining)]get { return Math.Min(PageTotal, (PageIndex - PageIndexStart + 1) * PageSize); } [MethodImpl(MethodImplOptions.NoInlining)]set { OnPropertyChanged(); } }
        /// <summary>
        /// 获取或设置用户可选的每页显示数量绑定属性
        /// </summary>
        public int[] PageSizies { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// 获取或设置PageSize依赖属性
        /// </summary>
        public int PageSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetValue(PageSizeProperty);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(PageSizeProperty, value);
            }
        }
        public static readonly DependencyProperty PageSizeProperty;

        /// <summary>
        /// 获取或设置PageIndex依赖属性
        /// </summary>
        public int PageIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetValue(PageIndexProperty);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(PageIndexProperty, value);
            }
        }
        public static readonly DependencyProperty PageIndexProperty;

        /// <summary>
        /// 获取或设置PageIndexStart依赖属性
        /// </summary>
        public int PageIndexStart
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetValue(PageIndexStartProperty);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(PageIndexStartProperty, value);
            }
        }
        public static readonly DependencyProperty PageIndexStartProperty;

        /// <summary>
        /// 获取或设置PageTotal依赖属性
        /// </summary>
        public int PageTotal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetValue(PageTotalProperty);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetValue(PageTotalProperty, value);
            }
        }
        public static readonly DependencyProperty PageTotalProperty;

    }
}
