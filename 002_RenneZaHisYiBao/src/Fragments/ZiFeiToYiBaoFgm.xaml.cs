/*
 * Dialog shell that loads its markup, then stamps its model with MODULE_ID, which is 500008 unless
 * the static field is reassigned first.
 */
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class ZiFeiToYiBaoFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 500008;
        public ZiFeiToYiBaoFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

    }
}
