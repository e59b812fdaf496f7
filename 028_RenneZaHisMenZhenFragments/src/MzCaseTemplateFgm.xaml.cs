
namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// Interaction logic for MzCaseTemplateFgm.xaml
    /// </summary>
    public partial class MzCaseTemplateFgm : RenneZa.Common.Fragments.FragmentList
    {
        /// <summary>
        /// The XAML declares no content, so only what FragmentList itself supplies appears.
        /// </summary>
        public MzCaseTemplateFgm()
        {
            InitializeComponent();
        }
    }
}
