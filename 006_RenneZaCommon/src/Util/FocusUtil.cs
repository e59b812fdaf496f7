/*
 * Moves keyboard focus one step from the focused element, and can keep it inside a fragment. The
 * Next and Previous wrappers only fix the direction for MoveFocus. With no fragment or no endFunc
 * it is a single plain traversal. With both, the new focus target is checked against the fragment;
 * if focus has left the fragment or the move failed, endFunc decides whether focus goes back to
 * the starting element and moves once more.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System;
using RenneZa.Common.Fragments;
using System.Runtime.CompilerServices;

namespace RenneZa.Common.Util
{
    public class FocusUtil
    {
        /// <summary>
        /// 聚焦到下一个控件直到结束聚焦
        /// </summary>
        /// <param name="fragment">片段</param>
        /// <param name="endFunc">真则退出</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MoveFocusToNext(Fragment fragment = null, Func<bool> endFunc = null)
        {
            MoveFocus(FocusNavigationDirection.Next, fragment, endFunc);
        }

        /// <summary>
        /// 聚焦到上一个控件直到结束聚焦
        /// </summary>
        /// <param name="fragment">片段</param>
        /// <param name="endFunc">真则退出</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MoveFocusToPrevious(Fragment fragment = null, Func<bool> endFunc = null)
        {
            MoveFocus(FocusNavigationDirection.Previous, fragment, endFunc);
        }

        /// <summary>
        /// 按指定方向聚焦到下一个控件直到结束聚焦
        /// </summary>
        /// <param name="direction">聚焦指向</param>
        /// <param name="fragment">片段</param>
        /// <param name="endFunc">真则退出</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MoveFocus(FocusNavigationDirection direction, Fragment fragment = null, Func<bool> endFunc = null)
        {
            var traversalRequest = new TraversalRequest(direction);
            var uiElement = Keyboard.FocusedElement as UIElement;
            // When no UIElement has keyboard focus, neither branch runs and the call does nothing.
            if (uiElement != null && uiElement.MoveFocus(traversalRequest) &&
                fragment != null && endFunc != null)
            {
                // Walks up the visual tree from the newly focused element; reaching the fragment,
                // or the element that had focus before, means focus stayed inside and nothing more
                // is done.
                var depObj = Keyboard.FocusedElement as DependencyObject;
                while (depObj != null)
                {
                    if (depObj == fragment || depObj == uiElement)
                    {
                        return;
                    }
                    depObj = VisualTreeHelper.GetParent(depObj);
                }
            }

            // endFunc is called only when both optional arguments are given; if it returns true,
            // the original element is re-focused and the move is repeated once, with no further
            // check of where focus lands.
            if (fragment != null && endFunc != null && endFunc() && uiElement != null)
            {
                uiElement.Focus();
                uiElement.MoveFocus(traversalRequest);
            }
        }

    }
}
