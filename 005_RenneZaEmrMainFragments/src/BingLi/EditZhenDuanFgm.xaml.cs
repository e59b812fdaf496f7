/*
 * Two modal dialog fragments and a view model that edits a document type's name, remark and flags.
 * The first dialog's constructor registers its module id on its model. For hospital codes with one
 * particular prefix, it also switches the sbDiag control to the "Basic" column style.
 * EditDocTypeFgmVM keeps each property in the base model's keyed store, which it reads through
 * GetString or GetBool and writes through SetValue.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.Controls.Component;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class EditZhenDuanFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 901022;

        public EditZhenDuanFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            // sbDiag is created by InitializeComponent, so this check must come after it; every
            // other hospital keeps whatever column style the control already has.
            if (His.Common.His.his.HospitalCode.StartsWith("00297018"))
            {
                sbDiag.ColumnsStyle = "Basic";
            }
        }
    }

    public class EditDocTypeFgmVM : ModalViewModel
    {
        public EditDocTypeFgmVM()
        {
            Title = "编辑文档类型信息";
            // New instances start in edit mode, but IsEdit is an ordinary stored property, so
            // callers can turn it off afterwards.
            IsEdit = true;
        }

        public override bool Validate()
        {
            return base.Validate();
        }

        public string PatientName
        {
            get { return GetString("PatientName"); }
            set { this.SetValue(value, "PatientName"); }
        }

        [Validate]
        public string Name
        {
            // The value is kept under the lowercase key "name", so code that reads the store
            // directly must use that key, not "Name".
            get { return GetString("name"); }
            set
            {
                this.SetValue(value, "name");
                // The check runs after the value is stored, so an empty name is still saved but
                // flagged with the prompt against key "name".
                Validate(() => !string.IsNullOrEmpty(value), "请输入名称?", "name");
            }
        }

        public bool IsCaldaBex
        {
            // The value is stored under the key "CaldaBex", not the property name.
            get { return GetBool("CaldaBex"); }
            set { this.SetValue(value, "CaldaBex"); }
        }

        public bool IsDoctor
        {
            get { return GetBool("IsDoctor"); }
            set { this.SetValue(value, "IsDoctor"); }
        }

        public string Remark
        {
            get { return GetString("remark"); }
            set { this.SetValue(value, "remark"); }
        }

        public bool IsEdit
        {
            get { return GetBool("IsEdit"); }
            set { this.SetValue(value, "IsEdit"); }
        }
    }

    /// <summary>
    /// EditDocTypeFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditDocTypeFgm : DialogFragmentModal
    {
        public EditDocTypeFgm()
        {
            InitializeComponent();
        }
    }
}
