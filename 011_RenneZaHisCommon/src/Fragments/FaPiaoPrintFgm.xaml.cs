/*
 * Code-behind for the invoice-print modal dialog: it loads the XAML, then stamps this dialog's
 * module id onto the base class's model, which ViewModel returns unchanged.
 */
using System.ComponentModel.Design;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Model.View;
using RenneZa.Common.Helper;

namespace RenneZa.His.Common.Fragments
{
    public partial class FaPiaoPrintFgm : DialogFragmentModal
    {
        /// <summary>
        /// 801001
        /// </summary>
        public static int MODULE_ID = 801001;
                                  
        public FaPiaoPrintFgmVM ViewModel { get { return Model; } }

        public FaPiaoPrintFgm() : base()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
        }
    }
}
