/*
 * Hosts a list fragment for printing treatment slips that forwards every call to its model:
 * InitData runs once the fragment has loaded, while LoadData and Print pass the order list, flow
 * code and print flags through unchanged.
 */
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// MzPrintZhiLiaoDan.xaml 的交互逻辑
    /// </summary>
    public partial class MzPrintZhiLiaoDan : FragmentList
    {
        public static int MODULE_ID = 109000;
        public MzPrintZhiLiaoDan()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            // Base loading finishes before the model initializes its data.
            base.OnFragmentLoaded(sender, e);

            Model.InitData();
        }

        public void LoadData(List<MzYzRecViewModel> yzLst, string flowCode)
        {
            Model.LoadData(yzLst, flowCode);
        }

        public void Print(bool isPrintAll, bool isPreview, bool isFk)
        {
            Model.Print(isPrintAll, isPreview, isFk);
        }
    }
}
