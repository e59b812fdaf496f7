/*
 * View model for a modal dialog that adds or edits a quality-control rule, holding its ID, name,
 * matched document standard, timing values, lock flag, remark and message. Assigning Rule copies
 * fields from any object through dynamic binding, or clears them when given null. The
 * select-standard command opens a standard tree dialog, passing whatever Fragment holds at that
 * moment to Show, and writes the chosen item's name and ID back into this model. ID, name and
 * document ID are checked in their setters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls;
using RenneZa.Controls.Component;
using RenneZa.Emr.Main.Controls;

namespace RenneZa.Emr.Main.Fragments.QualityControl
{
    public class EditRuleFgmV2VM : ModalViewModel
    {
        public EditRuleFgmV2VM()
        {
            Title = "新增规则";
            BeforeTime = 12;
            DelayTime = 0;

            SelectStandardCommand = new ActionCommand(OnSelectStandardCommand, 500);
            ToUserMap = new Dictionary<string, string> { { "科室审批", "科室主任" } };
        }
        private async void OnSelectStandardCommand(object obj)
        {
            try
            {
                // The wait message is shown during the dialog and cleared in finally, whether it
                // succeeds or throws.
                WaitMessage = "加载病程文档标准";
                await new StandardTypeFragment().Show(Fragment, (vm) =>
                {
                    // 选择某个标准
                    var tvm = (TreeDialogFragmentVM)vm;
                    StandardDocName = tvm.SelectedItem.Name;
                    // long.Parse throws when the selected item's ID is not numeric.
                    StandardDocID = long.Parse(tvm.SelectedItem.ID);
                });
            }
            catch (Exception ex)
            {
                Message = "加载病程文档标准失败" + ex.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        [Validate]
        public string Id
        {
            get => GetString();
            set
            {
                SetValue(value);
                // The value is stored before validation, so an empty ID is still kept and is only
                // flagged.
                Validate(() => !string.IsNullOrEmpty(value), "规则ID不允许为空");
            }
        }
        [Validate]
        public string Name
        {
            get => GetString();
            set
            {
                SetValue(value);
                Validate(() => !string.IsNullOrEmpty(value), "规则名称不允许为空");
            }
        }
        [Validate]
        public long? StandardDocID
        {
            get => (long?)GetValue();
            set
            {
                SetValue(value);
                Validate(() => value.HasValue, "匹配的文档类型不允许为空");
            }
        }
        public string StandardDocName { get => GetString(); set => SetValue(value); }
        public int BeforeTime { get => GetInt(); set => SetValue(value); }
        public int DelayTime { get => GetInt(); set => SetValue(value); }
        public bool IsLockOnOvertime { get => GetBool(); set => SetValue(value); }
        public string Remark { get => GetString(); set => SetValue(value); }
        public string MessageInfo { get => GetString(); set => SetValue(value); }
        public ICommand SelectStandardCommand { get => (ICommand)GetValue(); set => SetValue(value); }
        public Dictionary<string, string> ToUserMap { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }
        public object Rule
        {
            get => GetValue();
            set
            {
                SetValue(value);
                // Members are bound at runtime, so a rule object lacking any of these properties
                // throws only when this setter runs.
                dynamic r = value;
                if (value != null)
                {
                    // Only the ID, name and standard fields are copied; timing, lock, remark and
                    // message keep their current values.
                    Id = r.Id;
                    Name = r.Name;
                    StandardDocName = r.StandardDocName;
                    StandardDocID = r.StandardDocID;
                }
                else
                {
                    // Clearing goes through the same validating setters as a normal assignment.
                    Id = "";
                    Name = "";
                    StandardDocName = "";
                    StandardDocID = null;
                }
            }
        }

        /// <summary>
        /// Plain backing field, not stored through SetValue like the other properties.
        /// </summary>
        private RenneZa.Common.Fragments.Fragment fragment;

        public RenneZa.Common.Fragments.Fragment Fragment
        {
            get
            {
                return fragment;
            }
            set
            {
                fragment = value;
            }
        }
    }
}
