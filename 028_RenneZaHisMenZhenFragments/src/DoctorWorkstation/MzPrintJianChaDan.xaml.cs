using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// 门诊打印：检查单
    /// </summary>
    public partial class MzPrintJianChaDan : FragmentList
    {
        public static int MODULE_ID = 107000;

        public MzPrintJianChaDan()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }

        public void LoadData(List<MzYzRecViewModel> yzLst, string flowCode)
        {
            Model.LoadData(yzLst, flowCode);
        }

        public Task Print(dynamic reportParam, bool isPrintAll, bool isPreview)
        {
            return Model.Print(reportParam, isPrintAll, isPreview);
        }
    }
}
