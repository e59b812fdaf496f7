/*
 * Feedback settings page that builds its XAML view and then initialises its model.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.Admin.Fragments.Setting
{
    /// <summary>
    /// 意见反馈
    /// </summary>
    public partial class FeedbackFragment : Fragment
    {
        public FeedbackFragment()
        {
            InitializeComponent();
            Model.Init();
        }
    }
}
