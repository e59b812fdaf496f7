using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 门家诊病历
    /// </summary>
    public partial class PatientBLHomeExportFgm : FragmentList
    {
        /// <summary>
        /// 模块编号
        /// </summary>
        public new static int MODULE_ID = 902000;
        public PatientBLHomeExportFgm()
        {
            // This must run first, because it creates Model from the XAML DataContext.
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            // The load runs last so that ModuleId and Fragment are already set when it runs.
            Model.LoadDataAsync();
        }
    }
}
