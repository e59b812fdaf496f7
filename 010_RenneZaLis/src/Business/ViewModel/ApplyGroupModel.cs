/*
 * Lists hospital test groups in a ListBox, grouped by test type name, and passes a clicked group
 * to a caller-supplied callback. InitDatas must run first: it keeps the list box, loads in-use
 * test types into an id-to-name map and creates the add command. Setting HospitalGroups then binds
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
    class ApplyGroupModel : ModalViewModel
    {
        public ICommand CommandAddGroup
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        private ListBox GroupControl
        {
            get { return (ListBox)GetValue();}
            set { SetValue(value); }
        }

        internal Action<TestGroup> GroupAddedAction;

        internal Dictionary<dynamic, dynamic> TestTypeDatas
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// A non-null value binds the list box at once, so InitDatas must already have set
        /// GroupControl.
        /// </summary>
        internal ObservableCollection<TestGroup> HospitalGroups
        {
            get { return (ObservableCollection<TestGroup>)GetValue(); }
            set
            {
                SetValue(value);
                if (value != null)
                {
                    SetGroupControlDatas();
                }
            }
        }

        internal bool HaveInited;
        /// <summary>
        /// Callers cannot await this; the command stays null and HaveInited false until the types
        /// arrive, and failures become an alert.
        /// </summary>
        internal async void InitDatas(ListBox listBox)
        {
            try
            {
                this.GroupControl = listBox;

                var tstTypes = await LisApiUtils.TestTypdDatas(StateType.Use);

                // Stays null if the service returns null.
                this.TestTypeDatas = tstTypes?.ToDictionary<TestType, dynamic, dynamic>(k => k.TypeId, v => v.TypeName);

                this.CommandAddGroup = new ActionCommand(this.AddGroup);

                HaveInited = true;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "获取组合报错");

            }
        }

        internal void SetGroupControlDatas()
        {

            this.GroupControl.ItemsSource = this.HospitalGroups;
            // Grouping is set on the shared default view, so other bindings to this collection are
            // grouped too.
            ICollectionView collection = CollectionViewSource.GetDefaultView(GroupControl.ItemsSource);
            collection.GroupDescriptions.Add(new PropertyGroupDescription("TestTypeName"));
        }

        internal void AddGroup(object groupId)
        {
            // Equals on a boxed Id matches only if the parameter has the same runtime type.
            TestGroup item = this.HospitalGroups.FirstOrDefault(a => a.Id.Equals(groupId));
            // A selected group is sent marked "remove", any other marked "add".
            if (item.IsSelected)
            {
                item.OptType = "remove";
            }
            else
            {
                item.OptType = "add";                
            }
            GroupAddedAction?.Invoke(item);
        }
    }
}
