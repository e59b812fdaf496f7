using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    public partial class PatientInfoFgm : DialogFragmentModal
    {
        // The view model is a XAML resource (a resource gets no field), so it is read from Resources.
        internal PatientInfoFgmVM Model => (PatientInfoFgmVM)Resources["Model"];

        #region 界面传参控制

        //窗口ID编号
        new public static int MODULE_ID = 802031;

        #endregion

        #region 构造函数

        public PatientInfoFgm() : base()
        {
            // Must run first; it assigns Model and ybPanel, which stay null until then.
            this.InitializeComponent();
            //设置视图模块VM标识
            this.Model.ModuleId = MODULE_ID;

            this.Model.YBPanel = ybPanel;
        }

        #endregion
    }
}
