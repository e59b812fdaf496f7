/*
 * Hosts closable tabs inside a modal, each tab identified by the object in its Tag. AddItem adds a
 * tab and selects it. HasItem, ShowItem, GetItemByTag and CloseItem look tabs up again by tag,
 * walking them in order and stopping at the first match. The constructor gives the view model a
 * reference back to this fragment.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Controls;

namespace RenneZa.His.YiJi.Fragments
{
    public partial class LisPacsViewerFragment : FragmentModal
    {
        public HashSet<object> OpeningItems { get; set; }
        public LisPacsViewerVM ViewModel { get; private set; }
        public LisPacsViewerFragment()
        {
            InitializeComponent();
            ViewModel = this.Model;
            OpeningItems = new HashSet<object>();
            this.Model.Fragment = this;
        }

        internal bool HasItem(object tag)
        {
            foreach (TabItem item in TabControl.Items)
            {
                // Tags are typed object, so == compares references, and a separate but equal tag
                // object is not found.
                if (tag == item.Tag) { return true; }
            }
            return false;
        }

        internal void AddItem(string title, object vm, object tag, Fragment fragment)
        {
            var item = new SelfCloseTabItem
            {
                Title = title,
                DataContext = vm,
                Tag = tag,
                Content = fragment
            };
            this.TabControl.Items.Add(item);
            TabControl.SelectedItem = item;
        }

        internal void ShowItem(object item)
        {
            foreach (TabItem tabitem in TabControl.Items)
            {
                if (item == tabitem.Tag)
                {
                    TabControl.SelectedItem = tabitem;
                    return;
                }
            }
        }

        public object GetItemByTag(object tag)
        {
            foreach (TabItem item in TabControl.Items)
            {
                if (tag == item.Tag) return item.Content;
            }
            // Returns the tab's content, or null when no tab carries the tag.
            return null;
        }

        internal void CloseItem(object tag)
        {
            foreach (TabItem item in TabControl.Items)
            {
                if (tag == item.Tag)
                {
                    // Returning right after Remove stops the loop from going on over the
                    // collection it just changed, and only the first tab with the tag is closed.
                    this.TabControl.Items.Remove(item);
                    return;
                }
            }
        }

        internal void CloasAllItem()
        {
            this.TabControl.Items.Clear();
        }
    }
}
