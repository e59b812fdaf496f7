/*
 * Implements the tab operations over a WPF TabControl, which must be assigned to TabControl before
 * any of them is called. Tabs are matched by their Tag using Object.Equals, so the first tab whose
 * tag equals the key wins. Adding does not check for an existing tag, so duplicate tags are
 * possible unless HasItem is checked first. Closing asks the hosted page's OnClosing first and
 * keeps the tab when the page cancels.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Interfaces;
using System.Windows.Controls;
using System.ComponentModel;
using RenneZa.Emr.Main.Controls;

namespace RenneZa.Common.Fragments
{
    public class TabControlFragment :TabControlFragmentBase
    {
        private System.Windows.Controls.TabControl tab;

        public System.Windows.Controls.TabControl TabControl {
            get { return tab; }
            set { tab = value; }
        }
        public TabControlFragment() {}

        public override bool HasItem(object tag)
        {
            foreach (TabItem item in TabControl.Items)
            {
                if (Object.Equals(tag, item.Tag))
                {
                    return true;
                }
            }
            return false;
        }


        public override void AddItem(string title, object vm, object tag, object fragment)
        {
            // Content holds the page, DataContext the view model, and Tag the lookup key used by
            // every other method.
            var selectedItem = new SelfCloseTabItem(){ Title = title , DataContext = vm, Tag = tag, Content = fragment };
            TabControl.Items.Add(selectedItem);
            TabControl.SelectedItem = selectedItem;
        }

        /// <summary>
        /// The argument is compared against tab tags, not tab items; with no match, the selection
        /// is unchanged.
        /// </summary>
        public  override void ShowItem(object item)
        {
            foreach (TabItem it in TabControl.Items)
            {
                if (Object.Equals(item, it.Tag))
                {
                    TabControl.SelectedItem = it;
                    break;
                }
            }
        }

        public override object GetItemByTag(object tag)
        {
            foreach (TabItem item in TabControl.Items)
            {
                if (Object.Equals(tag, item.Tag))
                {
                    // Returns the tab's content, which is the hosted page, not the TabItem; null
                    // means no tab carries the tag.
                    return item.Content;
                }
            }
            return null;
        }

        public override bool CloseItem(object tag)
        {
            foreach (TabItem item in TabControl.Items)
            {
                if (Object.Equals(tag, item.Tag))
                {
                    var fragment = item.Content as Fragment;
                    if (fragment != null)
                    {
                        var e = new CancelEventArgs();
                        fragment.OnClosing(e);
                        if (e.Cancel)
                        {
                            return false;
                        }
                    }

                    // The break right after removal stops the loop before it enumerates the
                    // changed collection. When no tab matches, the method still returns true.
                    TabControl.Items.Remove(item);
                    break;
                }
            }
            return true;
        }

        public override void OnClosing(CancelEventArgs e)
        {
            // One CancelEventArgs is passed to each page in tab order, and the first page that
            // sets Cancel stops the rest from being asked.
            foreach (TabItem tabItem in TabControl.Items)
            {
                var fragment = tabItem.Content as Fragment;
                if (fragment != null)
                {
                    fragment.OnClosing(e);
                    if (e.Cancel)
                    {
                        break;
                    }
                }
            }
        }
    }
}
