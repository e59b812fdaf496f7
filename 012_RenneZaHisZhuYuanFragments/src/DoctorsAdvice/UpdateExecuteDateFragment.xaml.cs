/*
 * Builds a list fragment whose model is either stamped with MODULE_ID or given this fragment, a
 * title and one patient's advice records to load.
 */
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class UpdateExecuteDateFragment : FragmentList
    {
        public static int MODULE_ID = 804300;

        public UpdateExecuteDateFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
           
        }
        public UpdateExecuteDateFragment(string patientKey, List<PatientYiZhuRec> yiZhuDatas)
        {
            InitializeComponent();
            // The model receives its back-reference to this fragment before LoadAdviceDatas runs.
            Model.Fragment = this;
            Model.Title = "修改时间";
            Model.LoadAdviceDatas(patientKey, yiZhuDatas);
           
        }
    }
}
