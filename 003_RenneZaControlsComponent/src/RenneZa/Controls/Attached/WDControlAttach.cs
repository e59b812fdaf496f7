/*
 * Attached properties that make ComboBox, CheckComboBox and TextBox controls easier to drive from
 * the keyboard: opening the drop-down on focus, selecting all text on focus, or keeping the caret
 * at the end. AutoAttach walks a visual tree and turns on the first two for each matching control.
 * The drop-down handlers share two pieces of static state: the control last opened by focus, and a
 * per-control table of pending callbacks. OnDropDownClosedCallback registers a callback there that
 * runs once, either when a ComboBox closes its list or when a CheckComboBox is focused again with
 * its list shut, and is then removed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;
using RenneZa.Controls.Behavior;

namespace RenneZa.Controls.Attached
{
    public static class WDControlAttach
    {
        public static readonly DependencyProperty AutoOpenProperty = DependencyProperty.RegisterAttached(
            "AutoOpen", typeof(bool), typeof(WDControlAttach),
            new PropertyMetadata(false, OnAutoOpenChanged));

        /// <summary>
        /// The combo most recently opened by a focus handler, shared by both combo kinds. The
        /// CheckComboBox handler compares against it to tell a first focus from a return of focus.
        /// </summary>
        private static object _preControl = null;
        /// <summary>
        /// Holds one pending callback per control, keyed by the control itself. Registering again
        /// replaces the earlier entry, and an entry is removed only after it has run.
        /// </summary>
        private static readonly Dictionary<object, Action> _actions = new Dictionary<object, Action>();

        /// <summary>
        ///     自动打开下拉框
        /// </summary>
        public static bool GetAutoOpen(DependencyObject obj)
        {
            return (bool) obj.GetValue(AutoOpenProperty);
        }

        public static void SetAutoOpen(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoOpenProperty, value);
        }

        private static void OnAutoOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var isOpen = e.NewValue as bool?;
            var cbb = d as ComboBox;
            if (cbb != null)
            {
                // The handlers are added on each change to true and are never removed, so true,
                // then false, then true again subscribes them twice.
                if (isOpen != null && isOpen == true)
                {
                    cbb.GotFocus += (sender, args) =>
                    {
                        // GotFocus also bubbles up from the items inside the drop-down. Ignoring
                        // those events stops the list from reopening while the user picks an item.
                        if (args.OriginalSource is ComboBoxItem) return;
                        cbb.IsDropDownOpen = true;
                        _preControl = cbb;
                    };
                    cbb.DropDownClosed += (sender, args) =>
                    {
                        if (_actions.ContainsKey(cbb))
                        {
                            // Any exception from the callback is swallowed, and the entry is
                            // removed either way, so each registered callback runs at most once.
                            try
                            {
                                _actions[cbb]();
                            }
                            catch (Exception)
                            {
                            }

                            _actions.Remove(cbb);
                        }
                    };
                }
            }
            else
            {
                var ccbb = d as CheckComboBox;
                if (ccbb != null && isOpen != null && isOpen == true)
                    ccbb.GotFocus += (sender, args) =>
                    {
                        // For example, focusing A opens A's list. Closing it and focusing A again
                        // with the list shut runs A's callback. If B was focused in between,
                        // _preControl is B, so returning to A just opens A's list again.
                        if (!Equals(_preControl, ccbb))
                        {
                            //第一次获取焦点打开下拉框
                            ccbb.IsDropDownOpen = true;
                            _preControl = ccbb;
                        }
                        else
                        {
                            //第二次获取焦点并且下拉框没有打开的时候 执行回调方法
                            if (!ccbb.IsDropDownOpen && _actions.ContainsKey(ccbb))
                            {
                                try
                                {
                                    _actions[ccbb]();
                                }
                                catch (Exception)
                                {
                                }

                                _actions.Remove(ccbb);
                            }
                        }
                    };
            }
        }

        /// <summary>
        /// Works as an extension on any UIElement. For a ComboBox that is not already focused,
        /// Focus() raises GotFocus, and when AutoOpen is on that reopens the list, so the callback
        /// fires on the next close. A CheckComboBox is not refocused here; its callback waits for
        /// the next focus with the list closed.
        /// </summary>
        public static void OnDropDownClosedCallback(this UIElement sender, Action callback)
        {
            _actions[sender] = callback;
            if (sender is ComboBox)
                sender.Focus(); //CheckComboBox closed 事件再次触发获取焦点时选中并关闭，不必执行此操作
        }

        public static readonly DependencyProperty SelectAllTextProperty = DependencyProperty.RegisterAttached(
            "SelectAllText", typeof(bool), typeof(WDControlAttach),
            new PropertyMetadata(false, OnSelectAllTextChanged));

        /// <summary>
        ///     获得焦点选中所有文字
        /// </summary>
        public static bool GetSelectAllText(DependencyObject obj)
        {
            return (bool) obj.GetValue(SelectAllTextProperty);
        }

        public static void SetSelectAllText(DependencyObject obj, bool value)
        {
            obj.SetValue(SelectAllTextProperty, value);
        }

        private static void OnSelectAllTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Each change to true adds a new behavior instance. The behavior does nothing on
            // elements that are not TextBoxes.
            if (e.NewValue as bool? == true && d != null)
                Interaction.GetBehaviors(d)
                    .Add(new SelectAllTextBoxBehavior());
        }

        public static readonly DependencyProperty CurserToEndOnGotFocusProperty = DependencyProperty.RegisterAttached(
            "CurserToEndOnGotFocus",
            typeof(bool),
            typeof(WDControlAttach),
            new PropertyMetadata(false, OnCurserToEndOnGotFocusChanged));

        /// <summary>
        ///     获得焦点光标到最后
        /// </summary>
        public static bool GetCurserToEndOnGotFocus(DependencyObject obj)
        {
            return (bool) obj.GetValue(CurserToEndOnGotFocusProperty);
        }

        public static void SetCurserToEndOnGotFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(CurserToEndOnGotFocusProperty, value);
        }

        private static void OnCurserToEndOnGotFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The behavior is added with IsFocus left false, so the caret moves to the end after
            // every text change, not on focus.
            if (e.NewValue as bool? == true && d != null)
                Interaction.GetBehaviors(d)
                    .Add(new PutCursorAtEndTextBoxBehavior());
        }

        /// <summary>
        ///     自动关联附加属性(App.xaml)
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="isAutoOpen"></param>
        /// <param name="isSelectAllText"></param>
        public static void AutoAttach(DependencyObject parent, bool isAutoOpen = true, bool isSelectAllText = true)
        {
            // Collects every Control below parent, not parent itself. Setting a property to true
            // runs its change callback, which subscribes the handlers; a control already set to
            // true gets no second subscription because the value does not change.
            var ctrls = new List<Control>();
            FindVisualChild(parent, ref ctrls);
            ctrls.ForEach(ctrl =>
            {
                // The controls are tested as TextBox, then ComboBox, then CheckComboBox, and each
                // control matches at most one branch.
                var txt = ctrl as TextBox;
                if (txt != null)
                {
                    if (isSelectAllText) //全部选中
                        txt.SetValue(SelectAllTextProperty, true);
                }
                else
                {
                    var cbb = ctrl as ComboBox;
                    if (cbb != null)
                    {
                        if (isAutoOpen) //默认都打开下拉框
                            cbb.SetValue(AutoOpenProperty, true);
                    }
                    else
                    {
                        var ccbb = ctrl as CheckComboBox;
                        if (ccbb != null && isAutoOpen)
                            ccbb.SetValue(AutoOpenProperty, true);
                    }
                }
            });
        }

        /// <summary>
        ///     查找父控件下包含的所有指定子控件
        /// </summary>
        /// <typeparam name="T">控件类型</typeparam>
        /// <param name="parent">控件的父控件</param>
        /// <param name="lstT">控件列表</param>
        public static void FindVisualChild<T>(DependencyObject parent, ref List<T> lstT)
            where T : DependencyObject
        {
            // Searches depth-first and adds each child before its descendants, and the search
            // continues below matches, so nested matches are included. Only elements already in
            // this visual tree are found, so controls inside templates that are not yet applied,
            // or inside popups, are missed.
            if (parent != null)
            {
                T childItem = null;
                var chindrenCount = VisualTreeHelper.GetChildrenCount(parent);
                for (var i = 0; i < chindrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    childItem = child as T;
                    if (childItem != null)
                        lstT.Add(childItem);
                    FindVisualChild(child, ref lstT);
                }
            }
        }
    }
}
