/*
 * A modal dialog whose view model sets its title and whose constructor copies the static module id
 * onto its Model.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.YiBao.Model;
using RenneZa.Common;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case {
    public class EditUploadChuYuanCaseFgmVM : ModalViewModel {

        public EditUploadChuYuanCaseFgmVM() {
            this.Title = "出院";
        }
    }

    public partial class EditUploadChuYuanCaseFgm : DialogFragmentModal {

        public static int MODULE_ID = -1;

        public EditUploadChuYuanCaseFgm() {
            InitializeComponent();

            // Read at construction, so changing MODULE_ID afterwards leaves dialogs already built
            // unchanged.
            Model.ModuleId = MODULE_ID;
        }
    }
}
