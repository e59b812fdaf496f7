/*
 * Holds pushed fragments as children of a root grid and bubbles routed events when that grid goes
 * from holding nothing to holding a fragment, and from holding fragments back to empty. Pushing
 * makes the new fragment Current with this stack as its parent; closing defers to the base close
 * and then checks what remains.
 */
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.Main.Controls
{
    public class FragmentStack : Fragment
    {
        public static readonly RoutedEvent StackEmptyEvent = EventManager.RegisterRoutedEvent("StackEmpty",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FragmentStack));

        public event RoutedEventHandler StackEmpty
        {
            add { base.AddHandler(StackEmptyEvent, value); }
            remove { base.RemoveHandler(StackEmptyEvent, value); }
        }

        public static readonly RoutedEvent StackFullEvent = EventManager.RegisterRoutedEvent("StackFull",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FragmentStack));

        public event RoutedEventHandler StackFull
        {
            add { base.AddHandler(StackFullEvent, value); }
            remove { base.RemoveHandler(StackFullEvent, value); }
        }

        /// <summary>
        /// StackFull is raised before the add and only when the grid has no children, so it fires
        /// for the first fragment pushed onto an empty stack, not on every push.
        /// </summary>
        public override void FragmentStackPush(Fragment fragment, int top = -1)
        {
            InitializeFunctionStack();
            if (mRootGrid.Children.Count == 0)
            {
                this.RaiseEvent(new RoutedEventArgs(FragmentStack.StackFullEvent, this));
            }
            mRootGrid.Children.Add(fragment);
            fragment.ParentFragment = this;
            Current = fragment;
        }

        public override bool FragmentClose(Fragment fragment)
        {
            // StackEmpty fires only when the base close reports success and the grid is left with
            // no children; a failed close, or one that leaves other fragments, raises nothing.
            bool ret = base.FragmentClose(fragment);
            if (true == ret && mRootGrid.Children.Count == 0)
            {
                this.RaiseEvent(new RoutedEventArgs(FragmentStack.StackEmptyEvent, this));
            }

            return ret;
        }
    }
}
