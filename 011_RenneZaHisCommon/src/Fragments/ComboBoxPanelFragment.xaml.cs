/*
 * Runs a modal picker for choosing one item from a list. ComboBoxViewModel holds the items, the
 * display and value paths, the selection and some focus flags, and its validation requires a
 * selected item. The fragment sets the model's name and title when built, and its write-only
 * properties pass settings through to the model. On submit it validates, hands the selected item
 * to ActionSubmited and then asks its parent to close it.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// 集成组件，打开一个选择器
    /// </summary>
    public class ComboBoxViewModel : ModalViewModel
    {

        public string Name { get => GetString(); set => SetString(value); }
        public string DisplayPath { get => GetString(); set => SetString(value); }
        public string ValuePath { get => GetString(); set => SetString(value); }
        public object SelectedValue { get => GetValue(); set => SetValue(value); }
        public IEnumerable Items { get => (IEnumerable)GetValue(); set => SetValue(value); }
        public object SelectedItem { get => GetValue(); set => SetValue(value); }
        public bool IsSubmitFocus { get => GetBool(); set => SetValue(value); }
        public bool InitFocus { get => GetBool(); set => SetValue(value); }
        public bool SubmitGotFocus { get => GetBool(); set => SetValue(value); }
        public ICommand CommandGotFocus { get => (ICommand)GetValue(); set => SetValue(value); }

        public override bool Validate()
        {
            // The missing-selection error is added only when base validation passes, so it is
            // never stacked on base errors. The return value still reflects every error recorded
            // in HasErrors.
            if (base.Validate() && SelectedItem == null)
            {
                AddError($"请选择{Name}", "SelectedItem");
            }
            return !HasErrors;
        }
    }
    /// <summary>
    /// 集成组件，打开一个选择器
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class ComboBoxPanelFragment : FragmentModal
    {
        public Action<object> ActionSubmited { get; set; }

        /// <summary>
        /// These properties are write-only and store straight into Model, so the fragment itself
        /// keeps no copy of the values.
        /// </summary>
        public string ValuePath { set => Model.ValuePath = value; }
        public string DisplayPath { set => Model.DisplayPath = value; }
        public object SelectedItem { set => Model.SelectedItem = value; }
        public string SelectedValue { set => Model.SelectedValue = value; }
        public bool IsSubmitFocus { set => Model.IsSubmitFocus = value; }
        public IEnumerable Items { set => Model.Items = value; }
        public ComboBoxPanelFragment(string name, string title = "选择" )
        {
              
            InitializeComponent();
            Model.Name = name;
            Model.Title = title;
            // The command sets SubmitGotFocus to true only when the parameter's text equals the
            // submit label; any other element clears it.
            Model.CommandGotFocus = new ActionCommand(obj => {
                Model.SubmitGotFocus = "提交".Equals(obj.ToString());
            }
            , 500);

        }

        protected override void OnCommandSubmit(object obj)
        {
            if (Model.ValidateWithMessage())
            {
                try
                {
                    ActionSubmited?.Invoke(Model.SelectedItem);
                    // The parent closes the fragment only after the callback returns without
                    // throwing. If it throws, the exception text is shown as an error and the
                    // picker stays open.
                    ParentFragment?.FragmentClose(this);
                }
                catch (Exception ex)
                {
                    Model.Message = ex.GetMessage();
                    Model.MessageLevel = IconType.Error;
                }
            }
        }

        protected override bool OnFocusMoveOutside()
        {
            // Focus leaving the fragment is answered by raising InitFocus on the model instead of
            // letting it go elsewhere.
            Model.InitFocus = true;
            return true;
        }

    }
}
