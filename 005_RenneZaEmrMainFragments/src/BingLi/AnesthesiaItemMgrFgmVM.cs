/*
 * Holds the editable list of ICD strings for a modal dialog. Init turns each string into a dynamic
 * object and fills Items with them. The delete command removes the selected entry from that list.
 * Validate keeps only the first error from base validation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.His.Models; 
using RenneZa.His.Models.Db; 
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using BribeFen.TDataDriver;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class AnesthesiaItemMgrFgmVM : ModalViewModel
    {
        public AnesthesiaItemMgrFgmVM()
        {
            Title = "术式ICD列表";

            Items = new ObservableCollection<object>();
            DeleteCommand = new ActionCommand(OnDeleteCommand);

        }

        /// <summary>
        /// Items is cleared first, so calling Init again replaces the list instead of appending to
        /// it. A null set leaves the list empty.
        /// </summary>
        public void Init(HashSet<string> items)
        {

            try
            {
                Items.Clear();
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        // Each string is wrapped in an ExpandoObject under the key "item", so
                        // bindings can reach it as a property named item.
                        IDictionary<string, object> obj = new ExpandoObject();
                        obj["item"] = item;
                        Items.Add(obj);
                    }
                }

            }
            catch (Exception ex)
            {

                // Any exception is caught here and shown as a message with the Info icon, not
                // rethrown.
                ShowErrorMsg("初始化术式ICD时发生错误：" + ex.Message, IconType.Info); ;
            }
        }

        #region 属性

        public ObservableCollection<object> Items
        {

            get { return GetValue<ObservableCollection<object>>("Items"); }

            set { SetValue(value, "Items"); }
        }

        public object SelectedItem
        {

            get { return GetValue<object>("SelectedItem"); }

            set { SetValue(value, "SelectedItem"); }
        }

        public ICommand DeleteCommand
        {

            get { return GetValue<ICommand>("DeleteCommand"); }

            set { SetValue(value, "DeleteCommand"); }
        }


        #endregion

        #region 方法

        void OnDeleteCommand(object obj)
        {
            // With nothing selected the command does nothing.
            if (SelectedItem == null)
                return;

            Items.Remove(SelectedItem);
        }
        
        public override bool Validate()
        {
            if (!base.Validate())
            {
                // Base validation errors are cut down to the first one, which is re-added with
                // this class's identifying string.
                var error = Errors.First();

                ClearError();
                AddError(error, "Renneza.Emr.Main.Fragments.BingLi.AnesthesiaItemMgrFgmVM.Validate:Error");

                return false;
            }

            return true;
        }


        #endregion



    }
}
