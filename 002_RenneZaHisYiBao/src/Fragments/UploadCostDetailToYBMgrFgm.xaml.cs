/*
 * A list fragment that configures its Model with the module id and itself at construction, then
 * passes its Loading control to the Model after loading.
 */
using System.Windows;
using System.Windows.Controls;

using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 上传医保病人费用明细
    /// </summary>
    public partial class UploadCostDetailToYBMgrFgm : FragmentList
    {

        /// <summary>
        /// Static, so it is shared by every instance and must be set before construction.
        /// </summary>
        public static int MODULE_ID = -1;

        public UploadCostDetailToYBMgrFgm()
        {
            this.InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            this.Model.Fragment = this;
            // Init runs only after ModuleId and Fragment are assigned.
            this.Model.Init();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.Model.LoadingEx = this.Loading;
        }


    }
}
