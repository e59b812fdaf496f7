/*
 * Code-behind for a modal fragment; its constructor only builds the XAML-defined view.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiJi.Fragments.LIS
{
    /// <summary>
    /// 检验查看结果界面
    /// </summary>
    public partial class LisViewerFragment : FragmentModal
    {
        public LisViewerFragment()
        {
            InitializeComponent();
        }
    }
}
