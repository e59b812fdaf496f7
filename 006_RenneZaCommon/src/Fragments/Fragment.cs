/*
 * Lets WPF views nest as a stack: a fragment lazily wraps its content in a grid, pushes child
 * fragments on top of it, and pops or closes them after each one is asked to confirm closing. A
 * push can be forwarded up the ParentFragment chain. The same chain is searched for the messager,
 * notifier and loading services when they are not set locally, and it receives tab and switcher
 * requests. Current walks down the top of each grid to the deepest fragment. Once loaded, a
 * fragment hands its resolved services to its view model, and an Enter key press moves focus
 * onward.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;

namespace RenneZa.Common.Fragments
{
    [DesignTimeVisible(false)]
    public class Fragment : ContentControl
    {
        /// <summary>
        /// Bubbles, so an ancestor element can handle a nested fragment's Closed notification; it
        /// is raised at the end of OnClosed.
        /// </summary>
        public static readonly System.Windows.RoutedEvent ClosedEvent = EventManager.RegisterRoutedEvent("Closed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Fragment));
        public event RoutedEventHandler Closed
        {
            add { this.AddHandler(ClosedEvent, value); }
            remove { this.RemoveHandler(ClosedEvent, value); }
        }
        /// <summary>
        /// Shared by all fragments; pushing a FragmentHolder records its Current here, and the code
        /// here only ever adds to it.
        /// </summary>
        public static readonly List<Fragment> StackPushFragments = new List<Fragment>();
        /// <summary>
        /// Null until the first push, pop or InitializeFunctionStack call; after that, index 0
        /// holds the original content and higher indexes hold pushed fragments.
        /// </summary>
        protected Grid mRootGrid = null;

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            Current = this;
            // The view model's move-focus command is routed back to this fragment, so subclasses
            // can override OnCommandMoveFocus.
            ViewModelModule viewModel = this.DataContext as ViewModelModule;
            if (viewModel != null)
            {
                viewModel.CommandMoveFocus = new ActionCommand((obj) => OnCommandMoveFocus(obj));
            }
            this.Loaded += OnFragmentLoaded;
        }

        protected virtual void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes this run only on the first Loaded, even if the fragment is later
            // unloaded and reloaded.
            this.Loaded -= OnFragmentLoaded;
            var viewModel = this.DataContext as ViewModel;
            if (viewModel != null)
            {
                // These getters fall back to ancestors, so the view model receives the nearest
                // service set on this fragment or on any ParentFragment, or null.
                viewModel.Loading = this.Loading;
                viewModel.Notifier = this.Notifier;
                viewModel.Messager = this.Messager;
            }
        }

        protected virtual void OnCommandMoveFocus(object obj)
        {
            // Only an unhandled Enter key moves focus; marking it handled stops other handlers
            // from acting on the same key press.
            if (obj is System.Windows.Input.KeyEventArgs k && k.Key == System.Windows.Input.Key.Return && !k.Handled)
            {
                k.Handled = true;
                FocusUtil.MoveFocusToNext(this, OnFocusMoveOutside);
            }
        }
        /// <summary>
        /// Passed to FocusUtil.MoveFocusToNext as a callback; the base returns false, and
        /// subclasses override it to supply another result.
        /// </summary>
        protected virtual bool OnFocusMoveOutside()
        {
            return false;
        }
        public static void RegisterFragment<T>()
        {
        }

        public void Close()
        {
            // Does nothing when ParentFragment is null, which is the case until a push or a caller
            // sets it.
            ParentFragment?.FragmentClose(this);
        }

        protected virtual Interfaces.IFragmentSwitcher Switcher
        {
            // Resolved up the ParentFragment chain; null at a root unless a subclass overrides it.
            get => ParentFragment?.Switcher;
        }

        public virtual void FragmentStackPush(Fragment fragment, int top = -1)
        {
            if (fragment is FragmentHolder holder)
            {
                StackPushFragments.Add(holder.Current);
            }
            // top counts the levels to climb: -1 goes to the topmost ancestor, 0 pushes here, and
            // each level passes top-1. With top 1, this fragment passes 0 to its parent, which
            // pushes the fragment itself.
            if (ParentFragment != null && top != 0)
            {
                ParentFragment.FragmentStackPush(fragment, top > 0 ? top - 1 : top);
            }
            else
            {
                InitializeFunctionStack();
                mRootGrid.Children.Add(fragment);
                // Linking the parent lets Close and the service lookups on the pushed fragment
                // reach this fragment.
                fragment.ParentFragment = this;
                Current = fragment;
            }
        }

        /// <summary>
        /// 当前页面压入顶级父级栈
        /// </summary>
        /// <param name="fragment"></param>
        /// <param name="top"></param>
        public void FragmentStackPushToTopParent(Fragment fragment, int top = -1)
        {
            var c = this;
            try
            {
                // Starts at the logical Parent and walks the visual tree to the nearest enclosing
                // Fragment, which is not necessarily the topmost one; any exception is written to
                // the console and the push falls back to this fragment.
                c = (Fragment)VisualUpwardSearch<Fragment>(this.Parent);
            }catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            c = c ?? this;
            c.FragmentStackPush(fragment, top);
        }


        /// <summary>搜索可视树，看是否有一个给定类型的节点，并返回它。</summary>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Stops at the first node that is a T, or returns null after passing the root.
            while (source != null && source.GetType() != typeof(T) && !(source is T))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            return source;
        }

        /// <summary>出栈</summary>
        public virtual bool FragmentStackPop()
        {
            InitializeFunctionStack();
            UIElementCollection Children = mRootGrid.Children;
            // Index 0 is the base content, so it is never popped; when it is the only child,
            // nothing happens and false is returned.
            if (Children.Count > 1)
            {
                int Index = Children.Count - 1;
                if (Children[Index] is Fragment)
                {
                    Fragment target = ((Fragment)Children[Index]);
                    CancelEventArgs closeArg = new CancelEventArgs();
                    // The top fragment can veto the pop, and on cancel nothing is removed. A top
                    // element that is not a Fragment is removed without any notification.
                    target.OnClosing(closeArg);
                    if (closeArg.Cancel) return false;
                    target.OnClosed(closeArg);
                }
                mRootGrid.Children.RemoveAt(Index);
                if (Index <= 0)
                {
                    Current = this;
                }
                else
                {
                    // Children is the live collection, so after RemoveAt this index names the new
                    // top element.
                    Fragment frag = Children[Index - 1] as Fragment;
                    if (frag != null)
                    {
                        Current = frag;
                    }
                    else
                    {
                        Current = this;
                    }
                }
                return true;
            }
            return false;
        }

        private Fragment parentFragment = default;

        public virtual bool FragmentPushTab(Fragment fragment, string title = null, string key = null)
        {
            // Comparing with true turns a missing parent into false; only an ancestor that accepts
            // the tab yields true.
            return ParentFragment?.FragmentPushTab(fragment, title, key) == true;
        }
        public virtual void OnSwitched(System.EventArgs eventArgs)
        {

        }
        public virtual void OnSwitching(CancelEventArgs e)
        {

        }
        public virtual bool FragmentClose(Fragment fragment)
        {
            if (mRootGrid != null)
            {
                // Only direct children of this grid are closed; a fragment elsewhere in the stack,
                // or a grid that was never created, gives false.
                var index = mRootGrid.Children.IndexOf(fragment);
                if (index >= 0)
                {
                    CancelEventArgs closeArg = new CancelEventArgs();
                    fragment.OnClosing(closeArg);
                    if (closeArg.Cancel) return false;
                    fragment.OnClosed(closeArg);
                    mRootGrid.Children.RemoveAt(index);
                    return true;
                }
            }
            return false;
        }

        protected virtual void InitializeFunctionStack()
        {
            if (mRootGrid == null)
            {
                // Content is detached first because a WPF element can have only one logical
                // parent; it then sits at index 0, beneath the pushed fragments.
                var content = Content as FrameworkElement;
                Content = null;
                mRootGrid = new Grid();
                if (content != null) mRootGrid.Children.Add(content);
                Content = mRootGrid;
            }
        }

        public virtual void OnClosed(EventArgs e)
        {
            if (mRootGrid != null && mRootGrid.Children.Count > 1)
            {
                // Closes stacked children from the top down, skipping index 0, before raising
                // Closed for this fragment.
                for (int i = mRootGrid.Children.Count - 1; i > 0; i--)
                {
                    if (mRootGrid.Children[i] is Fragment f)
                    {
                        f.OnClosed(e);
                    }
                }
            }
            this.RaiseEvent(new RoutedEventArgs(ClosedEvent, this));
        }

        public virtual void OnClosing(CancelEventArgs e)
        {
            if (mRootGrid != null && mRootGrid.Children.Count > 1)
            {
                // All children share the same args, so one child's cancel stops the loop and also
                // reaches the caller, which then keeps this fragment open.
                for (int i = mRootGrid.Children.Count - 1; i > 0; i--)
                {
                    if (mRootGrid.Children[i] is Fragment f)
                    {
                        f.OnClosing(e);
                        if (e.Cancel) return;
                    }
                }
            }
        }


        protected System.Windows.Window ParentWindow {
            get => Window.GetWindow(this);
        }

        public Fragment ParentFragment { get => parentFragment; set => parentFragment = value; }
        private IMessager messager;
        private INotifier notifier;
        private ILoading loading;


        public IMessager Messager
        {
            get {
                // An unset service is looked up through the ParentFragment chain, giving null when
                // no fragment up the chain has one; Notifier and Loading below work the same way.
                if (messager == null) return ParentFragment?.Messager; 
                return messager;
            }
            set => messager = value;
        }


        public INotifier Notifier
        {
            get
            {
                if (notifier == null) return ParentFragment?.Notifier;
                return notifier;
            }

            set => notifier = value;
        }


        public ILoading Loading
        {
            get
            {
                if (loading == null) return ParentFragment?.Loading;
                return loading;
            }

            set => loading = value;
        }


        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(Fragment), new UIPropertyMetadata(""));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }


        public static readonly DependencyProperty CurrentProperty =
        DependencyProperty.Register("Current", typeof(Fragment), typeof(Fragment),
            new UIPropertyMetadata(null));

        public virtual Fragment Current
        {
            get
            {
                // Follows the top grid child recursively: if A's top child is B and B's top child
                // is C, A.Current is C. When the top child is not a Fragment, this fragment is
                // returned.
                var root = mRootGrid;
                if (root != null && root.Children.Count > 0)
                {
                    var frag = root.Children[root.Children.Count - 1] as Fragment;
                    if (frag != null)
                    {
                        return frag.Current;
                    }
                }
                return this;
            }
            set{
                SetValue(CurrentProperty, Current);
            }
        }
    }
}
