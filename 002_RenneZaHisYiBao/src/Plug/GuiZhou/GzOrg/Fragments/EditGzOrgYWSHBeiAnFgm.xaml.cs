/*
 * Code-behind for a modal dialog fragment that only loads its XAML layout when constructed.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class EditGzOrgYWSHBeiAnFgm : DialogFragmentModal
    {
        public EditGzOrgYWSHBeiAnFgm()
        {
            InitializeComponent();
        }
    }
}
