/*
 * Tree node for template categories; each node keeps its child list, a link back to its parent,
 * and expanded and selected flags through the base class's keyed GetValue/SetValue store, while
 * the system-node flag is kept in a plain field.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Fragments
{
    public class BingLiTemplateType : DictDocTmpl
    {
        public BingLiTemplateType() 
        {
            // Each new node starts with an empty child list, so callers can read Children.Count
            // without first checking for null.
            Children = new ObservableCollection<BingLiTemplateType>();
        }

        public ObservableCollection<BingLiTemplateType> Children
        {
            get { return (ObservableCollection<BingLiTemplateType>)GetValue("Children"); }
            set { SetValue(value, "Children"); }
        }

        public bool IsExpanded
        {
            get { return GetBool("IsExpanded"); }
            set
            {
                SetValue(value, "IsExpanded");
                // Expanding works upward recursively: setting true on a node three levels deep
                // expands its parent, which then expands the grandparent, up to the root. Setting
                // false leaves the ancestors as they are.
                if (value && Parent != null)
                {
                    Parent.IsExpanded = true;
                }
            }
        }

        public bool IsSelected
        {
            get { return GetBool("IsSelected"); }
            set { SetValue(value, "IsSelected"); }
        }

        public BingLiTemplateType Parent
        {
            get { return (BingLiTemplateType)GetValue("Parent"); }
            set { SetValue(value, "Parent"); }
        }
        /// <summary>
        /// This flag is kept in a field and bypasses the keyed store that the other properties use.
        /// </summary>
        private bool isSystemNode;

        public bool IsSystemNode
        {
            get { return isSystemNode; }
            set { isSystemNode = value; }
        }
    }
}
