/*
 * Defines a modal fragment for editing a name, plus its view model, whose Name setter stores the
 * value and then checks that it is non-empty. Submitting first validates the model; only then does
 * it run the base submit, pass the model to ActionSubmited and ask the parent fragment to close
 * this one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;


namespace RenneZa.DocView.Fragments
{
    public class EditDataElementItemFragmentVM : ModalViewModel
    {
        [Validate]
        public string Name
        {
            get
            {
                return (string)GetValue();
            }
            set
            {
                SetValue(value);
                // SetValue runs before this check, so even an empty name is stored before it is
                // validated.
                Validate(() => { return !string.IsNullOrEmpty(value); }, "名称 不能为空！", "Name");
            }
        }
    }

    public partial class EditDataElementItemFragment : FragmentModal
    {
        public static int MODULE_ID = 903012;

        public Action<EditDataElementItemFragmentVM> ActionSubmited
        {
            get;set;
        }

        public EditDataElementItemFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnCommandSubmit(object obj)
        {
            // When validation fails, nothing else happens: the fragment stays open and neither the
            // callback nor the close runs.
            if(Model.Validate())
            {
                base.OnCommandSubmit(obj);
                ActionSubmited?.Invoke(Model);
                ParentFragment?.FragmentClose(this);
            }
        }
    }
}
