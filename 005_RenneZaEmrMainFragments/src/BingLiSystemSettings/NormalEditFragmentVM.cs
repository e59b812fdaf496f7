/*
 * A reusable single-value editor model. InputName labels the value and feeds the error text,
 * SubmitButtonName sets the button caption, and CanNull decides whether Name may be left empty.
 * Defaults are "输入值", "保存" and a required value.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public class NormalEditFragmentVM : ModalViewModel
    {
        public NormalEditFragmentVM()
        {
            InputName = "输入值";
            SubmitButtonName = "保存";
            CanNull = false;
        }

        [Validate]
        public string Name
        {
            get { return (string)GetValue(); }
            set
            {
                SetValue(value);
                // The rule and the message use the CanNull and InputName current at assignment
                // time, so set those first. For example, with CanNull false and InputName "科室",
                // assigning "" gives "请录入科室".
                Validate(() => (CanNull || !string.IsNullOrEmpty(value)), $"请录入{InputName}", "Name");
            }
        }
        public string InputName
        {
            get => base.GetString();
            set => SetValue(value);
        }
        public string SubmitButtonName
        {
            get => base.GetString();
            set => SetValue(value);
        }
        public bool CanNull
        {
            get => base.GetBool();
            set => SetValue(value);
        }


    }
}
