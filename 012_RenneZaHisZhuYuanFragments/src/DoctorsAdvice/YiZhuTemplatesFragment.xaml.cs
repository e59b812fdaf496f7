/*
 * Shows a template list whose view model queries templates by advice type, date and role, and
 * hands imported records back to the caller through ActionImport.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuTemplatesFragment : FragmentList
    {
        public static int MODULE_ID = 805120;

        public bool ImportToYiZhu
        {
            set => Model.ImportToYiZhu = value;
        }

        public Action<List<PatientYiZhuRec>, DateTime> ActionImport;

        public YiZhuTemplatesFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            // Going through ImportTemplate lets a caller assign ActionImport at any time after
            // construction.
            Model.ActionImport = ImportTemplate;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }

        public void InitDatas(int yiZhuType, DateTime kdDate, bool isDoctor = true)
        {
            Model.YiZhuType = yiZhuType;
            Model.SendDate = kdDate;
            Model.IsDoctor = isDoctor;
            // The query runs at once, with a null argument, after the three settings above are
            // assigned.
            Model.QueryTemplate(null);
        }

        private void ImportTemplate(List<PatientYiZhuRec> yiZhuDatas, DateTime kdDate)
        {
            // Nothing happens when no handler is assigned.
            ActionImport?.Invoke(yiZhuDatas, kdDate);
        }
    }
}
