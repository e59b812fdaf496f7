/*
 * Hosts a list panel whose work is done by a view model held in the XAML resources. The
 * constructor stores the advice record, its type and two lists. Loading passes them to InitDatas,
 * and closing calls DeptChanged with null.
 */
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary> 中药处方面板 </summary>
    public partial class ZhongYaoChuFangFragment : FragmentList
    {
        // The view model is a XAML resource (a resource gets no field), so it is read from Resources.
        internal ZhongYaoChuFangViewModel Model => (ZhongYaoChuFangViewModel)Resources["Model"];
        #region 变量
        /// <summary>
        /// Every instance copies this id into its view model's ModuleId during construction.
        /// </summary>
        public static int MODULE_ID = 804510;
        private PatientYiZhuRec yiZhuInfo;
        private int yiZhuType;
        private List<object> gyPinLv;
        private List<long> delFareBuilder;
        #endregion
        #region 构造函数
        public ZhongYaoChuFangFragment(PatientYiZhuRec yiZhuInfo, int yiZhuType, List<object> gyPinLv, List<long> delFareBuilder)
        {
            // This must run before Model is read, because the Resources entry it returns is
            // created from the XAML here.
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            this.yiZhuInfo = yiZhuInfo;
            this.yiZhuType = yiZhuType;
            this.gyPinLv = gyPinLv;
            this.delFareBuilder = delFareBuilder;
            Model.Fragment = this;
        }
        #endregion
        #region 面板事件
        /// <summary> 加载开单数据 </summary>
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Data is loaded on the loaded event rather than in the constructor, so the stored
            // fields are handed over only at this point.
            Model.InitDatas(yiZhuInfo, yiZhuType, gyPinLv, delFareBuilder);
        }

        /// <summary> 面板关闭 </summary>
        public override void OnClosed(System.EventArgs e)
        {
            Model.DeptChanged(null);
        }
        #endregion
    }
}
