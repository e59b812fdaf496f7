using System.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.Emr.Main.Fragments.DIP {
    /// <summary>
    /// PatientDIPMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientDIPMgrFgm
    {
        
        /// <summary>
        /// 模块 ID
        /// </summary>
        public static int MODULE_ID = 902000;

        /// <summary>
        /// Fragment 构造
        /// </summary>
        public PatientDIPMgrFgm()
        {
            // Model is created from the XAML DataContext, so it stays null until this call
            // returns.
            InitializeComponent();

            Model.ModuleId = MODULE_ID;

            Model.Fragment = this;

            // InitLocalCache runs only after ModuleId and Fragment have been assigned.
            Model.InitLocalCache();
        }

    }

}
