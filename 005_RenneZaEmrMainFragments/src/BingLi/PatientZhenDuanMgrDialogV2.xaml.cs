/*
 * Extends the diagnosis view-model with two string properties, and defines a modal dialog bound to
 * that extended model. Each property reads and writes a keyed entry through the inherited
 * GetString and SetValue. The dialog's constructor loads its layout, exposes Model as ViewModel
 * and sets Model's Fragment to itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class PatientZhenDuanMgrFgmVMV2 : PatientZhenDuanMgrFgmVM
    {
        /// <summary>
        /// 初诊诊断主编码
        /// </summary>
        public String ChuYuanZhenDuanCode
        {
            // The value is stored under the key ChuZhenZhenDuanCode0, which does not match the
            // property name.
            get { return GetString("ChuZhenZhenDuanCode0"); }
            set { SetValue(value, "ChuZhenZhenDuanCode0"); }
        }

        /// <summary>
        /// 初诊诊断主
        /// </summary>
        public String ChuYuanZhenDuan
        {
            get { return GetString("ChuZhenZhenDuan0"); }
            set { SetValue(value, "ChuZhenZhenDuan0"); }
        }
    }

    /// <summary>
    /// PatientZhenDuanMgrDialogV2.xaml 的交互逻辑
    /// </summary>
    public partial class PatientZhenDuanMgrDialogV2 : DialogFragmentModal
    {
        public PatientZhenDuanMgrFgmVMV2 ViewModel { get; set; }
        public PatientZhenDuanMgrDialogV2()
        {
            InitializeComponent();
            this.ViewModel = this.Model;
            this.Model.Fragment = this;
        }
    }
}
