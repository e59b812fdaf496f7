/*
 * Provides a modal dialog fragment that registers itself on its model under a fixed module id and
 * the caller's parent module. It also defines a record of an operation, its user and an optional
 * date, each stored in the inherited dictionary.
 */
using System;
using System.Windows;
using RenneZa.Common.Model;
using RenneZa.Common.Fragments;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// EditPatientDocInfoFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditPatientDocInfoFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 901005;

        public EditPatientDocInfoFgm(String parentModule)
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.ParentModule = parentModule;
            // Gives the model a reference back to this dialog instance.
            Model.Fragment = this;
        }
    }

    public class DocOperateInfo : DictionaryModel
    {
        public String Operate
        {
            get { return GetString("Operate"); }
            set { SetValue(value, "Operate"); }
        }

        public String User
        {
            get { return GetString("User"); }
            set { SetValue(value, "User"); }
        }

        public DateTime? Date
        {
            // The cast yields null for a stored null but throws if the stored value is not a
            // DateTime.
            get { return (DateTime?)GetValue("Date"); }
            set { SetValue(value, "Date"); }
        }
    }
}
