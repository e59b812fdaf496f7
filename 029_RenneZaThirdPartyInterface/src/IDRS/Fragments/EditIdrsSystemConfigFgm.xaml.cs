/*
 * Modal dialog fragment whose constructor loads its XAML layout and then initializes its Model.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// 编辑川医互认的系统配置
    /// </summary>
    public partial class EditIdrsSystemConfigFgm : DialogFragmentModal
    {
        public EditIdrsSystemConfigFgm()
        {
            InitializeComponent();
            // Runs only after InitializeComponent, so the XAML-defined content already exists.
            Model.Init();
        }
    }
}
