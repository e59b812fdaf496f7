/*
 * Dialog fragment that shows prescription data for printing. The static constructor fixes the
 * module id, and the parameterless constructor builds the view and copies that id into the view
 * model. The data constructor then stores the given prescription rows and patient in the model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.Generic;
using RenneZa.Common.Model;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// PrintYzChuFangFragment.xaml 的交互逻辑
    /// </summary>
    public partial class PrintYzChuFangFragment : DialogFragmentModal
    {
        public static int MODULE_ID;

        /// <summary>
        /// Runs once before first use of the type, so MODULE_ID is set before any instance
        /// constructor reads it.
        /// </summary>
        static PrintYzChuFangFragment()
        {
            MODULE_ID = 804008;
        }

        public PrintYzChuFangFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        public PrintYzChuFangFragment(List<object> chuFangDatas, ZhuYuanRegisterInfo patient)
            : this()
        {
            Model.PrintChuFangDatas = chuFangDatas;
            Model.PatientInfo = patient;
        }
    }
}
