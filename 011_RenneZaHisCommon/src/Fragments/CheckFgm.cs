/*
 * Defines an approval dialog and its view model. The model keeps Result, Remark, Pass and Refuse
 * in the base model's key-value store under upper-case keys, not in fields. The dialog's
 * constructor builds the UI, copies the shared static module id onto the model, then calls
 * InitData.
 */
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;

namespace RenneZa.His.Common.Fragments
{
    public class CheckFgmVM : ModalViewModel
    {
        public CheckFgmVM() : base()
        {
            Title = "审核";
        }
        public string Result
        {
            get { return GetString("RESULT"); }
            set { SetValue(value, "RESULT"); }
        }
        public string Remark
        {
            get { return GetString("REMARK"); }
            set { SetValue(value, "REMARK"); }
        }
        public bool Pass
        {
            get { return GetBool("PASS"); }
            set { SetValue(value, "PASS"); }
        }
        public bool Refuse
        {
            get { return GetBool("REFUSE"); }
            set { SetValue(value, "REFUSE"); }
        }
        internal void InitData()
        {
            // Pass starts selected; Refuse is left untouched.
            Pass = true;
        }
    }

    public partial class CheckFgm : DialogFragmentModal
    {
        /// <summary>
        /// Static and read only in the constructor, so changing it affects only dialogs created
        /// afterwards.
        /// </summary>
        public static int MODULE_ID = -1;

        public CheckFgmVM ViewModel { get => Model; }

        public CheckFgm()
        {
            InitializeComponent();
            // This runs after InitializeComponent, so the model is already in place when the id is
            // set.
            Model.ModuleId = MODULE_ID;
            Model.InitData();

        }

    }
}
