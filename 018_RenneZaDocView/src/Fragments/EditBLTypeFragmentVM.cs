/*
 * Holds a type record's editable parent name, name and remark in the base view model's value
 * store, keyed by property name. Every Name assignment also re-runs its validation rule.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.DocView.ViewModels;

namespace RenneZa.DocView.Fragments
{
    public class EditBLTypeFragmentVM : DocViewBaseViewModel
    {
        public string ParentName
        {
            get { return (string)this.GetValue("ParentName"); }
            set { this.SetValue(value, "ParentName"); }
        }

        [Validate]
        public string Name
        {
            get { return (string)this.GetValue("Name"); }
            set
            {
                this.SetValue(value, "Name");
                // Runs after the value is stored; null and empty both fail this check, so clearing
                // Name marks it invalid.
                base.Validate(() => { return !string.IsNullOrEmpty(value); }, "UNREADABLE_MESSAGE", "Name");
            }
        }
      
        public string Remark
        {
            get { return (string)this.GetValue("Remark"); }
            set { this.SetValue(value, "Remark"); }
        }

        public override string GetParentModule()
        {
            return this.ParentModule;
        }

    }

}
