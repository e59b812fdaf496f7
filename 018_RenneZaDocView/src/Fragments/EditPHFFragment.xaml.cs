/*
 * Code-behind for a modal dialog that edits a page header or footer; its constructor only loads
 * the XAML.
 */
using HC.View;
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.DocView.Fragments
{
    /// <summary>
    /// 页眉页脚编辑器
    /// </summary>
    public partial class EditPHFFragment : DialogFragmentModal
    {
        public EditPHFFragment()
        {
            InitializeComponent();
        }
    }
}
