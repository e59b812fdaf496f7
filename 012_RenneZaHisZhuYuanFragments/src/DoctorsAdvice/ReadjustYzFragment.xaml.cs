/*
 * A modal fragment that stamps its Model with a fixed module ID and, given a patient key and
 * selected numbers, hands them to the Model before loading its data.
 */
using RenneZa.Common.Fragments;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class ReadjustYzFragment : FragmentModal
    {
        public static int MODULE_ID = 804009;//ID分配

        public ReadjustYzFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        public ReadjustYzFragment(string patientKey, List<long> selectedNos)
            : this()
        {
            Model.PatientKey = patientKey;
            Model.SelectedNos = selectedNos;
            Model.Fragment = this;
            // Runs last, after the key, numbers and fragment reference above are set.
            Model.InitData();
        }
    }
}
