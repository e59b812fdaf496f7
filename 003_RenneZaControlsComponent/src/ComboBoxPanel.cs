/*
 * Shows a modal combo-box picker whose state lives in ComboBoxViewModel and passes the chosen
 * value to callbacks the caller supplies. Callers fill the panel's write-only properties, which
 * forward into the view model. On submit the model is validated, the value is taken from
 * SelectedItem or SelectedValue depending on ValuePath, and either the plain or the checkbox-aware
 * callbacks run. The panel closes only if those callbacks finish without throwing.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.Controls.Component
{
#nullable enable
    public class ComboBoxViewModel : ModalViewModel
    {
        public string Name
        {
            get => GetString("Name") ?? StringConstant.EmptyString;
            set => SetString(value, "Name");
        }

        public bool IsChecked
        {
            get => GetBool("IsChecked");
            set => SetBool(value, "IsChecked");
        }

        public string CheckBoxContent
        {
            get => GetString("CheckBoxContent");
            set => SetString(value, "CheckBoxContent");
        }

        public string DisplayPath
        {
            get => GetString("DisplayPath");
            set => SetString(value, "DisplayPath");
        }

        public string ValuePath
        {
            get => GetString("ValuePath");
            set => SetString(value, "ValuePath");
        }

        public object SelectedValue
        {
            get => GetValue("SelectedValue");
            set => SetValue(value, "SelectedValue");
        }

        public IEnumerable Items
        {
            get => (IEnumerable)GetValue("Items");
            set => SetValue(value, "Items");
        }

        public object SelectedItem
        {
            get => GetValue("SelectedItem");
            set => SetValue(value, "SelectedItem");
        }

        /// <summary>
        /// The missing-selection error is added only when the base checks pass, so a failing base
        /// validation reports just its own errors; the result is read from HasErrors rather than
        /// from the base return value.
        /// </summary>
        public override bool Validate()
        {
            if (base.Validate() && SelectedItem == null)
            {
                AddError($"请选择{Name}", "SelectedItem");
            }

            return !HasErrors;
        }
    }

    public partial class ComboBoxPanel
    {
        public Func<object, Task>? ActionTask { get; set; }

        public Action<object>? ActionSubmited { get; set; }

        public Func<object, bool, Task>? ActionCheckTask { get; set; }

        public Action<object, bool>? ActionCheckSubmited { get; set; }

        /// <summary>
        /// These are write-only forwarders into Model, so none of these values can be read back
        /// through the panel.
        /// </summary>
        public string ValuePath
        {
            set => Model.ValuePath = value;
        }

        public string DisplayPath
        {
            set => Model.DisplayPath = value;
        }

        public string CheckContent
        {
            set => Model.CheckBoxContent = value;
        }

        public string SelectedItem
        {
            set => Model.SelectedItem = value;
        }

        public string SelectedValue
        {
            set => Model.SelectedValue = value;
        }

        public IEnumerable Items
        {
            set => Model.Items = value;
        }

        /// <summary>
        /// The name is used in the validation message shown when nothing is selected.
        /// </summary>
        public ComboBoxPanel(string name, string title = "选择")
        {
            InitializeComponent();
            Model.Name = name;
            Model.Title = title;
        }

        protected override async void OnCommandSubmit(object obj)
        {
            if (Model.ValidateWithMessage())
            {
                try
                {
                    // With no ValuePath the whole selected object is passed on; with one,
                    // SelectedValue is passed instead.
                    object value = string.IsNullOrWhiteSpace(Model.ValuePath) ? Model.SelectedItem : Model.SelectedValue;
                    // A non-blank CheckBoxContent switches to the callbacks that also receive
                    // IsChecked; in both branches the task callback is awaited before the
                    // synchronous one runs.
                    if (string.IsNullOrWhiteSpace(Model.CheckBoxContent))
                    {
                        if (ActionTask != null)
                        {
                            await ActionTask(value);
                        }

                        this.ActionSubmited?.Invoke(value);
                    }
                    else
                    {
                        if (ActionCheckTask != null)
                        {
                            await ActionCheckTask(value, Model.IsChecked);
                        }

                        this.ActionCheckSubmited?.Invoke(value, Model.IsChecked);
                    }

                    // This line is reached only after every assigned callback has completed, so a
                    // throwing callback leaves the panel open.
                    ParentFragment?.FragmentClose(this);
                }
                catch (Exception ex)
                {
                    // An exception from a callback is shown on the model as an error instead of
                    // escaping this async void handler.
                    Model.Message = ex.GetMessage();
                    Model.MessageLevel = Common.Constant.IconType.Error;
                }
            }
        }
    }
}
