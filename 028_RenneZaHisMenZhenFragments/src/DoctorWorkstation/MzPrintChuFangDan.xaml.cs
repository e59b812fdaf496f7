/*
 * A list fragment that hands data loading and printing to its Model. The constructor sets the
 * module id and this fragment on the Model, the loaded event then calls InitData, and callers use
 * LoadData with a flow code before Print. On closing, the selected print count is written to
 * configuration.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Util;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// MzPrintChuFangDan.xaml 的交互逻辑
    /// </summary>
    public partial class MzPrintChuFangDan : FragmentList
    {


        public static int MODULE_ID =104000;


        public MzPrintChuFangDan()
        {
            InitializeComponent();
            // Set in the constructor, so both values are already on the Model when
            // OnFragmentLoaded calls InitData.
            this.Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }


        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }

        public async Task LoadData(string flowCode)
        {
            await Model.LoadData(flowCode);
        }


        /// <summary>
        /// 打印
        /// </summary>
        public async Task Print(bool isPrintAll, bool isPreview)
        {
            await Model.Print(isPrintAll, isPreview);
        }


        public override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            //如果有选择的记录，那么就把打印的数量保存到配置里面
            if (!string.IsNullOrWhiteSpace(Model.SelPrintNumValue))
            {
                HisConfiguration.SetConfig("MzPrintChuFangDan_PrintNum", Model.SelPrintNumValue);
            }
        }



        /// <summary>
        /// 增加行号
        /// </summary>
        private void DataGrid_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row gets the header 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
    }
}
