/*
 * Modal dialog code-behind that loads its XAML and stamps its view model's ModuleId with this
 * class's MODULE_ID, 907031.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.QualityControl
{
    /// <summary>
    /// 新建或编辑规则类型
    /// </summary>
    public partial class EditRuleTypeFgm : DialogFragmentModal
    {

        public static int MODULE_ID = 907031;
        public EditRuleTypeFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }
}
