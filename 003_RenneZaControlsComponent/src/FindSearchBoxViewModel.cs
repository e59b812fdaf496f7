/*
 * Stores the picker's state in the base model's keyed slots, one key per property, and adds a rule
 * that an item must be selected.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using System.Runtime.CompilerServices;

namespace RenneZa.Controls.Component
{
    public class FindSearchBoxViewModel : ModalViewModel
    {
        public String Name 
        {
           // Falls back to an empty string when unset, because Name is joined into the validation
           // message.
           get => GetString("Name") ?? "";
           set => SetString(value, "Name");
        }

        public string DisplayPath
        {
            get =>  GetString("DisplayPath");
            set =>  SetString(value, "DisplayPath");
        }

        public string ValuePath
        {
            get => GetString("ValuePath");
            set => SetString(value, "ValuePath");
        }

        public Object SelectedValue
        {
            get => GetValue("SelectedValue");
            set => SetValue(value, "SelectedValue");
        }

        public List<Object> Items
        {
            // The cast expects the stored value to be a List<Object> or null. Any other stored
            // type throws when this is read.
            get => (List<Object>)GetValue("Items");
            set => SetValue(value, "Items");
        }

        public dynamic SelectedItem
        {
            get => GetValue("SelectedItem");
            set => SetValue(value, "SelectedItem");
        }

        public String ShowStyle
        {
            get => GetString("ShowStyle");
            set => SetValue(value, "ShowStyle");
        }

        public Int32 MaxColumn
        {
            get => GetInt("MaxColumn");
            set => SetValue(value, "MaxColumn");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Validate()
        {
            // The selection check runs only when base validation succeeded, so a base failure is
            // reported alone. The result comes from HasErrors, which covers errors added by either
            // step.
            if (base.Validate() && this.SelectedItem==null)
                AddError("请选择" + Name+"!", "SelectedItem");
            return !HasErrors;
        }
    }
}
