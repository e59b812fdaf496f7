/*
 * Modal diagnosis picker. After loading its XAML, the constructor copies the static MODULE_ID into
 * its model and then calls the model's Init, so MODULE_ID must be set before the dialog is
 * created.
 */
using HC.View;
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 选择诊断Window（模态）
    /// </summary>
    public partial class SelectDiagFgm : DialogFragmentModal
    {
        /// <summary>
        /// 模块ID
        /// </summary>
        public static int MODULE_ID = -1;

        public SelectDiagFgm()
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            this.Model.Init();
        }
    }
}
