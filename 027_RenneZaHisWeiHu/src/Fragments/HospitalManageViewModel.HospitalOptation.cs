/*
 * Manages a hospital record being maintained in a view model. ClearViewData swaps HospitalInfo for
 * a blank record, and HospitalYb opens an insurance-institution fragment for that hospital in add
 * or edit mode, reloading the insurance list when the fragment reports success. Command properties
 * keep their ICommand values in the view model's value store under keys from ProtectedStrings.Get.
 * HospitalOptation sets the IsEdit, IsAddOrg and IsWeiShengJu flags from the string form of its
 * argument. OnCommandGetAttr opens a tree dialog of hospital attributes on the fragment stack.
 */
using System;
using System.Dynamic;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs;

#pragma warning disable

namespace RenneZa.His.WeiHu.Fragments {
    public partial class HospitalManageViewModel : ListViewModel<ExpandoObject> {
        /// <summary>
        /// A new instance replaces the old one instead of its fields being blanked, so bindings on
        /// HospitalInfo see a fresh, empty record.
        /// </summary>
        private void ClearViewData() {
            HospitalInfo = new GyDictHospitalInfo();
        }
        /// <summary>
        /// These command handlers ignore their parameter and only choose the mode: the new handler
        /// passes true to HospitalYb and the edit handler passes false.
        /// </summary>
        private void NewHospitalYb(object obj) {
            HospitalYb(true);
        }
        private void EditHospitalYb(object obj) {
            HospitalYb(false);
        }
        private void HospitalYb(bool isAdd) {
            // The code is passed to the fragment and the name goes into its title, so when either
            // is null or empty the method returns without a message.
            if (string.IsNullOrEmpty(HospitalInfo.HospitalCode) || string.IsNullOrEmpty(HospitalInfo.HospitalName))
                return;

            // Edit mode needs a selected row. Add mode passes null instead of YiBaoRowItem, so the
            // fragment opens with no existing row.
            if (!isAdd && YiBaoRowItem == null) {
                WdWinUtils.Alert("请选择要修改的医保机构!");
                return;
            }

            var fragment = new HospitalYiBaoFragment(isAdd ? null : YiBaoRowItem, HospitalInfo.HospitalCode);
            fragment.Model.Title = $"{HospitalInfo.HospitalName} - "
                + (isAdd ? "新增机构": "编辑机构");
            // The list is reloaded through FindHospitalYbData only on a true result. A false
            // result leaves the current insurance data as it is.
            fragment.Model.SubmitAction = res => {
                if (res) {
                    FindHospitalYbData();
                    return;
                }
            };
            Fragment.FragmentStackPush(new FragmentHolder(fragment, false), -1);
            return;
        }

        public System.Windows.Input.ICommand CommandSaveGuiZe {
            // Each command getter casts whatever is stored under its key to ICommand, so the entry
            // must hold an ICommand or null.
            get => (System.Windows.Input.ICommand)this.GetValue(ProtectedStrings.Get(11688));
            set => this.SetValue(value, ProtectedStrings.Get(11688));
        }
        public System.Windows.Input.ICommand CommandGetAttr {
            get => (System.Windows.Input.ICommand)this.GetValue(ProtectedStrings.Get(11724));
            set => this.SetValue(value, ProtectedStrings.Get(11724));
        }
        public System.Windows.Input.ICommand CommandSaveDip {
            get => (System.Windows.Input.ICommand)this.GetValue(ProtectedStrings.Get(11756));
            set => this.SetValue(value, ProtectedStrings.Get(11756));
        }
        public System.Windows.Input.ICommand CommandNewHospitalYb {
            get => (System.Windows.Input.ICommand)this.GetValue(ProtectedStrings.Get(11788));
            set => this.SetValue(value, ProtectedStrings.Get(11788));
        }
        public System.Windows.Input.ICommand CommandEditHospitalYb {
            get => (System.Windows.Input.ICommand)this.GetValue(ProtectedStrings.Get(11832));
            set => this.SetValue(value, ProtectedStrings.Get(11832));
        }
        public System.Windows.Input.ICommand CommandWomanChild {
            get => (System.Windows.Input.ICommand)this.GetValue(ProtectedStrings.Get(11878));
            set => this.SetValue(value, ProtectedStrings.Get(11878));
        }
        public System.Windows.Input.ICommand CommandCommonPassword {
            get => (System.Windows.Input.ICommand)this.GetValue(ProtectedStrings.Get(11916));
            set => this.SetValue(value, ProtectedStrings.Get(11916));
        }
        public System.Windows.Input.ICommand CommandCopyChangeCode {
            get => (System.Windows.Input.ICommand)this.GetValue(ProtectedStrings.Get(11962));
            set => this.SetValue(value, ProtectedStrings.Get(11962));
        }

        /// <summary>
        /// 对未选中的机构做初始化操作
        /// </summary>
        /// <param name="obj"></param>
        public void HospitalOptation(object obj) {
            // All three flags are reset first, so each branch below starts from the same state:
            // not editing, adding, and not WeiShengJu. A null obj would fail at the ToString calls
            // below.
            IsEdit = false;
            IsAddOrg = true;
            IsWeiShengJu = false;
            // This mode clears the region values, the record and the errors, and returns with
            // IsAddOrg still true.
            if (ProtectedStrings.Get(12008).Equals(obj.ToString())) {
                OrgValue = "";
                QuXianValue = "";
                ShiJiValue = "";
                ClearViewData();
                ClearError(null);
                return;
            }
            // Editing needs a hospital code that is not blank. Without one, an info message is
            // sent and add mode is dropped. With one, IsEdit is set and IsAddOrg stays true.
            if (ProtectedStrings.Get(12018).Equals(obj.ToString())) {
                if (string.IsNullOrWhiteSpace(HospitalInfo.HospitalCode)) {
                    Messager?.Send(ProtectedStrings.Get(12030), IconType.Info);
                    IsAddOrg = false;
                    return;
                }
                IsEdit = true;
                return;
            }
            // Any other argument leaves add mode and copies the WeiShengJu flag from the shared
            // His instance.
            IsAddOrg = false;
            IsWeiShengJu = RenneZa.His.Common.His.his.Iswsj;
            // When the code is empty, LoadHospitalInfo runs and the method returns before
            // ClearError. Otherwise only the errors are cleared.
            if (string.IsNullOrEmpty(HospitalInfo.HospitalCode)) {
                LoadHospitalInfo(HospitalInfo.HospitalCode);
                return;
            }
            ClearError(null);
        }

        public bool HaveGuiZeRow { get;set;}

        /// <summary>
        /// 获取数据类别
        /// </summary>
        internal void OnCommandGetAttr(object obj) {
            // This is a single-choice tree that shows only filtered items. The chosen attribute is
            // handled by OnHospitalTypeSelected.
            TreeDialogFragment fragment = new TreeDialogFragment();

            fragment.Model.ResultMode = ResultMode.Node;
            fragment.Model.IsOnlyShowFilterItem = true;
            fragment.Model.Title = ProtectedStrings.Get(12056);
            // Each BaseHospitalType in AttributeDatas becomes a tree node through
            // BuildAttributeNode, and FilterAttributeNode decides which nodes pass the filter.
            fragment.Model.SetDataList<BaseHospitalType>(AttributeDatas, BuildAttributeNode, ProtectedStrings.Get(8318));
            fragment.Model.FilterEvent = FilterAttributeNode;
            fragment.ActionSubmited = OnHospitalTypeSelected;

            Fragment.FragmentStackPush(new FragmentHolder(fragment, false), -1);
        }

    }
}
