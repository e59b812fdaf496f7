/*
 * Dialog shell that loads its markup, then stamps its model with MODULE_ID, which is 500001 unless
 * reassigned before construction.
 */
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments {
    public partial class YBPatientListFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 500001;
        public YBPatientListFgm()
        {
            InitializeComponent();
	        Model.ModuleId = MODULE_ID;
        }

    }
}
