/*
 * Code-behind constructor builds the XAML view, then stamps its model with module id 801005 and a
 * reference back to this fragment.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// 上传医保费用
    /// </summary>
    public partial class UploadCostToYiBaoFgm
    {
        public static int MODULE_ID = 801005;

         
        public UploadCostToYiBaoFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }
    }
}
