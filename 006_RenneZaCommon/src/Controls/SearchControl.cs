/*
 * A TextBox that adds no behaviour of its own; its look comes from a style keyed by its own type,
 * which the static constructor sets up once.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows;

namespace RenneZa.Common.Controls
{
    /// <summary>
    /// 为各搜索输入框提供通用支持
    /// </summary>
    public class SearchControl : TextBox
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        static SearchControl() 
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchControl), new FrameworkPropertyMetadata(typeof(SearchControl)));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SearchControl() { }
    }
}
