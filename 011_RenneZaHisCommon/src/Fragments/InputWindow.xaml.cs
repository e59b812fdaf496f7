/*
 * Defines a modal single-line input dialog and its view model. The Remark value names the
 * requested field and is used in the warning shown for blank input. OK stores the trimmed text in
 * InputText and closes with DialogResult true. Cancel closes with false.
 */
using RenneZa.Common.Model.View;
using RenneZa.Common.Fragments;
using System;
using System.Windows;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// 输入的视图模型
    /// </summary>
    public class InputWindowModel : FragmentViewModel
    {
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
    }

    /// <summary>
    /// InputWindow.xaml 的交互逻辑
    /// </summary>
    public partial class InputWindow
    {
        /// <summary>
        /// 输入的内容
        /// </summary>
        public string InputText { get; private set; }

        /// <summary>
        /// 输入窗体
        /// </summary>
        public InputWindow()
        {
            InitializeComponent();
            txtCode.Focus();
        }

        /// <summary>
        /// This chains to the parameterless constructor, so the components exist before Title and
        /// Remark are set on Model.
        /// </summary>
        public InputWindow(string title, string remark) : this()
        {
            Model.Title = title;
            Model.Remark = remark;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            InputText = txtCode.Text?.Trim();
            // For example, "   " trims to "" and fails this check, so a warning is shown and the
            // window stays open.
            if (string.IsNullOrWhiteSpace(InputText))
            {
                WdWinUtils.Alert("请输入" + Model.Remark + "！", "提示");
                return;
            }
            // Setting DialogResult to true makes ShowDialog return true to the caller.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
