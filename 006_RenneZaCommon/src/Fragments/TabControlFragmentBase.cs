/*
 * Abstract tab host: subclasses supply lookup, add, show, get and close by a tag key. The base
 * exposes the inherited Switcher, an optional DocView page, and an OpeningItems set created empty
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using RenneZa.Common.Interfaces;
using RenneZa.Emr.Main.Controls;

namespace RenneZa.Common.Fragments
{
    public abstract class TabControlFragmentBase : FragmentModal
    {
        public abstract bool HasItem(object tag);
        public abstract void AddItem(string title, object vm, object tag, object fragment);
        public abstract void ShowItem(object item);
        public abstract object GetItemByTag(object tag);
        public abstract bool CloseItem(object tag);

        public IFragmentSwitcher FragmentSwitcher {
            get { return Switcher; }
        }

   

        private Fragment docView;

        public Fragment DocView
        {
            get { return docView; }
            set { docView = value; }
        }

        public TabControlFragmentBase()
        {
            // Created here so OpeningItems is not null right after construction, though its public
            // setter can replace it.
            OpeningItems = new HashSet<object>();
        }

        private HashSet<object> openingItems;

        public HashSet<Object> OpeningItems
        {
            get { return openingItems; }
            set { openingItems = value; }
        }
    }
}
