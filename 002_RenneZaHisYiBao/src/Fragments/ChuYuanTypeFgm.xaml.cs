/*
 * Dialog view whose constructor builds its XAML content and then tags its model with module number
 * 500003.
 */
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
namespace RenneZa.His.YiBao.Fragments
{
    public partial class ChuYuanTypeFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 500003;
        public ChuYuanTypeFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

    }
}
