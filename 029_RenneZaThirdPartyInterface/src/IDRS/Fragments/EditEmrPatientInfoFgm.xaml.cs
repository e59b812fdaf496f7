/*
 * Code-behind for a modal dialog fragment whose content is declared in its XAML markup.
 */
using RenneZa.Common;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// EditEmrPatientInfoFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditEmrPatientInfoFgm : DialogFragmentModal
    {
        /// <summary>
        /// Stops the runtime from inlining this constructor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EditEmrPatientInfoFgm()
        {
            // Loads the XAML content, so it must run before any named element is used.
            InitializeComponent();
        }
    }
}
