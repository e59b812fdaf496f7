/*
 * Collects a name, remark and parent name for a record-type editor and hands them back when the
 * user submits. The view model checks Name each time it is assigned. The fragment stamps its
 * module id on the model when it is built. On submit it validates the model, runs the base submit,
 * passes the same model to the registered callback, and then asks its parent fragment to close it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public class EditBLTypeFragmentVM : ModalViewModel
    {
        [Validate]
        public string Name
        {
            get { return (string)GetValue(); }
            set
            {
                SetValue(value);
                // The check runs on every assignment, so the "Name" error follows each edit: null
                // or empty fails, and any other text clears it.
                Validate(() => !string.IsNullOrEmpty(value), "请录入名称", "Name");
            }
        }

        public string Remark
        {
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }

        public string ParentName
        {
            get { return (string)GetValue(); }
            set { SetValue(value); }
        }
        public EditBLTypeFragmentVM()
        {

        }
    }
    /// <summary>
    /// 编辑病历类型Fragment
    /// </summary>
    public partial class EditBLTypeFragment : FragmentModal
    {
        public static int MODULE_ID = 903033;
        Action<EditBLTypeFragmentVM> _actionSubmited;
        public Action<EditBLTypeFragmentVM> ActionSubmited
        {
            get => _actionSubmited;
            set => _actionSubmited = value;
        }
        public EditBLTypeFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnCommandSubmit(object obj)
        {
            // If validation fails, nothing happens: the callback is not invoked and the fragment
            // stays open for correction.
            if (Model.Validate())
            {
                base.OnCommandSubmit(obj);
                // The callback gets the live model after the base submit has run, and a null
                // callback is skipped.
                _actionSubmited?.Invoke(Model);
                ParentFragment?.FragmentClose(this);
            }
        }
    }
}
