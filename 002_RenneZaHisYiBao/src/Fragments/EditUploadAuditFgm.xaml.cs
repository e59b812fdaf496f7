/*
 * Dialog shell that loads its markup, then stamps its model with MODULE_ID, which stays -1 unless
 * the static field is reassigned first.
 */
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class EditUploadAuditFgm : DialogFragmentModal
    {
        public static int MODULE_ID = -1;
        public EditUploadAuditFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }
}
