/*
 * Manages open items that are shown either as separate top-level WPF windows, when IsUseWindow is
 * set, or as AvalonDock documents in a LayoutDocumentPane, floated at once when IsAutoFloat is
 * set. Each item is found by its tag object, and because the tags are typed object, == compares
 * references: two equal strings held in different instances do not match. Adding an item hooks its
 * closing event so the hosted Fragment can veto a close made by the user. CloseItem asks the
 * fragment itself and then records the target in ClosingWindow, so the handler skips asking again.
 * Lookups search the pane's children together with FloatingItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Layout;
using RenneZa.Common.Fragments;
using System.Windows;
using System.ComponentModel;
using RenneZa.Emr.Main.Fragments.HuanZhe;

namespace RenneZa.Emr.Main.Fragments
{
    public class TabControlFragmentV2 : TabControlFragmentBase
    {
        /// <summary>
        /// Used whenever IsUseWindow is false, so it must be assigned before items are added or
        /// looked up in that mode.
        /// </summary>
        public LayoutDocumentPane TabControl { get; set; }

        public bool IsAutoFloat { get; set; }

        public bool IsUseWindow { get; set; }

        /// <summary>
        /// Documents floated by AddDocument. They are searched alongside TabControl.Children
        /// because a floated document may no longer be a child of the pane.
        /// </summary>
        protected HashSet<CaseLayoutDocument> FloatingItems { get; set; }

        protected HashSet<Window> WindowItems { get; set; }

        /// <summary>
        /// The window or document that CloseItem is closing right now. Its closing handler sees the
        /// match, skips the fragment check CloseItem already ran, and resets this field to null.
        /// </summary>
        private object ClosingWindow { get; set; }

        public TabControlFragmentV2()
            : base()
        {
            FloatingItems = new HashSet<CaseLayoutDocument>();
            WindowItems = new HashSet<Window>();
        }

        public override bool HasItem(object tag)
        {
            if (IsUseWindow)
            {
                foreach (var wnd in WindowItems)
                {
                    if (wnd.Tag == tag)
                        return true;
                }
            }
            else
            {
                // Every child of the pane must be a CaseLayoutDocument, or the cast in this loop
                // throws.
                foreach (CaseLayoutDocument item in TabControl.Children.Concat(FloatingItems))
                {
                    if (tag == item.Tag)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Wraps the view model in a new PatientListFragment. In window mode no fragment veto is
        /// hooked, and the window only leaves WindowItems once it has closed.
        /// </summary>
        public void AddItem(string title, object vm, object tag)
        {
            PatientListFragment view = new PatientListFragment();
            view.DataContext = vm;
            if (IsUseWindow)
            {
                Window wnd = new Window() { ShowInTaskbar = true, ShowActivated = true };
                wnd.Title = title;
                wnd.Content = view;
                wnd.Tag = tag;
                wnd.Closed += (sender, e) => WindowItems.Remove(wnd);
                wnd.Show();
                WindowItems.Add(wnd);
            }
            else
            {
                AddDocument(title, tag, view);
            }
        }

        /// <summary>
        /// The window is maximized, and its Closing handler lets the hosted Fragment cancel a close
        /// started by the user.
        /// </summary>
        public override void AddItem(string title, object vm, object tag, object fragment)
        {
            if (IsUseWindow)
            {
                Window wnd = new Window() { ShowInTaskbar = true, ShowActivated = true };
                wnd.Title = title;
                wnd.Content = fragment;
                wnd.Tag = tag;
                wnd.WindowState = WindowState.Maximized;
                wnd.Closing += (sender, e) =>
                {
                    // When CloseItem started this close, the fragment has already been asked, so
                    // the handler skips straight to the cleanup.
                    if (ClosingWindow == null || ClosingWindow != wnd)
                    {
                        var oFragment = wnd.Content as Fragment;
                        if (oFragment != null)
                        {
                            CancelEventArgs argCancel = new CancelEventArgs();
                            oFragment.OnClosing(argCancel);
                            if (argCancel.Cancel)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                    }
                    // Reached both after the fragment allowed the close and when CloseItem started
                    // it.
                    WindowItems.Remove(wnd);
                    ClosingWindow = null;
                };
                wnd.Show();
                WindowItems.Add(wnd);
            }
            else
            {
                AddDocument(title, tag, fragment);
            }
        }

        private void AddDocument(string title, object tag, object content)
        {
            if(content is Fragment)
            {
                ((Fragment)content).PreviewMouseLeftButtonDown += (sender, args) =>
                {

                };
            }
            // Opened maximized, and its Tag is what the lookups compare against.
            var item = new CaseLayoutDocument
            {
                Title = title,
                Tag = tag,
                Content = content,
                IsMaximized =  true
            };
            // Same veto logic as the window handler. It removes the item only from FloatingItems,
            // which is the set this class owns.
            item.Closing += (sender, e) =>
            {
                if (ClosingWindow == null || ClosingWindow != item)
                {
                    var oFragment = item.Content as Fragment;
                    if (oFragment != null)
                    {
                        CancelEventArgs argCancel = new CancelEventArgs();
                        oFragment.OnClosing(argCancel);
                        if (argCancel.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
                FloatingItems.Remove(item);
                ClosingWindow = null;
            };
            TabControl.Children.Add(item);
            // Selects the new document so that it is the visible tab.
            TabControl.SelectedContentIndex = TabControl.Children.IndexOf(item);
            if (IsAutoFloat)
            {
                // Floating happens after the document has been added and selected in the pane.
                item.Float();
                FloatingItems.Add(item);
            }
        }


        /// <summary>
        /// Brings forward the first item whose tag matches and does nothing when none matches.
        /// </summary>
        public override void ShowItem(object item)
        {
            if (IsUseWindow)
            {
                foreach (var wnd in WindowItems)
                {
                    if (item == wnd.Tag)
                    {
                        wnd.Activate();
                        break;
                    }
                }
            }
            else
            {
                foreach (CaseLayoutDocument wnd in TabControl.Children.Concat(FloatingItems))
                {
                    if (item == wnd.Tag)
                    {
                        // A docked document is selected in the pane. Otherwise the window that
                        // hosts its content is activated, and nothing happens if the content is
                        // not in any window.
                        if (TabControl.Children.Contains(wnd))
                            TabControl.SelectedContentIndex = TabControl.Children.IndexOf(wnd);
                        else
                            Window.GetWindow(wnd.Content as DependencyObject)?.Activate();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the hosted content, either the fragment or the PatientListFragment view, or null
        /// when no tag matches.
        /// </summary>
        public override object GetItemByTag(object tag)
        {
            if (IsUseWindow)
            {
                foreach (var wnd in WindowItems)
                {
                    if (tag == wnd.Tag)
                        return wnd.Content;
                }
            }
            else
            {
                foreach (CaseLayoutDocument wnd in TabControl.Children.Concat(FloatingItems))
                {
                    if (tag == wnd.Tag)
                        return wnd.Content;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false only when the fragment vetoes. A closed item returns true, and so does a
        /// tag that matches nothing.
        /// </summary>
        public override bool CloseItem(object tag)
        {
            if (IsUseWindow)
            {
                foreach (var wnd in WindowItems)
                {
                    if (wnd.Tag == tag)
                    {
                        var oFragment = wnd.Content as Fragment;
                        if (oFragment != null)
                        {
                            CancelEventArgs argCancel = new CancelEventArgs();
                            oFragment.OnClosing(argCancel);
                            if (argCancel.Cancel)
                                return false;
                        }
                        // The loop breaks right after this removal. Removing from a HashSet and
                        // then continuing the enumeration would throw.
                        WindowItems.Remove(wnd);
                        // Set before Close so the Closing handler, which runs during Close, does
                        // not ask the fragment a second time.
                        ClosingWindow = wnd;
                        wnd.Close();
                        break;
                    }
                }
            }
            else
            {
                CaseLayoutDocument item = null;
                // Floating documents are searched first, then the docked children.
                foreach (CaseLayoutDocument wnd in FloatingItems)
                {
                    if (tag == wnd.Tag)
                    {
                        item = wnd;
                        break;
                    }
                }
                if (item == null)
                {
                    foreach (CaseLayoutDocument wnd in TabControl.Children)
                    {
                        if (tag == wnd.Tag)
                        {
                            item = wnd;
                            break;
                        }
                    }
                }

                if (item == null)
                    return true;
                else
                {
                    var oFragment = item.Content as Fragment;
                    if (oFragment != null)
                    {
                        CancelEventArgs argCancel = new CancelEventArgs();
                        oFragment.OnClosing(argCancel);
                        if (argCancel.Cancel)
                            return false;
                    }
                    FloatingItems.Remove(item);
                    // Marks the document so its Closing handler skips the second veto check.
                    ClosingWindow = item;
                    item.Close();
                }
            }
            return true;
        }


        /// <summary>
        /// Checks every open item and cancels at the first veto. For example, with three windows
        /// where the second vetoes, the first closes, the loop stops, the third stays open and
        /// e.Cancel is true.
        /// </summary>
        public override void OnClosing(CancelEventArgs e)
        {
            if (IsUseWindow)
            {
                // Iterates over a copy because CloseItem removes entries from WindowItems.
                foreach (var wnd in WindowItems.ToArray())
                {
                    if (!CloseItem(wnd.Tag))
                    {
                        e.Cancel = true;
                        break;
                    }
                }

            }
            else
            {
                // Documents are only asked here and are not closed. Distinct stops a document that
                // appears in both sequences from being asked twice.
                foreach (LayoutContent item in TabControl.Children.Concat(FloatingItems).Distinct())
                {
                    var oFragment = item.Content as Fragment;
                    if (oFragment != null)
                    {
                        // The caller's own args are passed on, so the first fragment that sets
                        // Cancel ends the loop.
                        oFragment.OnClosing(e);
                        if (e.Cancel)
                            return;
                    }
                }
            }
        }
    }
}
