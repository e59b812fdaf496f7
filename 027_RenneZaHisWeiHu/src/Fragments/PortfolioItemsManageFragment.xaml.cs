/*
 * Code-behind for a list fragment whose view model is read from the fragment's own XAML resources.
 * The constructor gives that model a back-reference to the fragment and the module id. Data
 * loading waits until the fragment's loaded event. Each toolbar command is bound to a handler on
 * the model, except export, which stays here because it reads the dgPackage grid of this view and
 * writes it to an Excel file the user picks.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class PortfolioItemsManageFragment : FragmentList
    {
        /// <summary>The view model declared in the fragment's resources (key "Model").</summary>
        public PortfolioItemsManageViewModel Model => (PortfolioItemsManageViewModel)Resources["Model"];

        public static int MODULE_ID = 210000;

        public PortfolioItemsManageFragment()
        {
            // This must run before Model is read, because Model looks up Resources["Model"], which
            // the XAML fills in.
            InitializeComponent();
            Model.Fragment = this;
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // The model's initial load runs only after the base loaded handling has finished.
            Model.InitData();
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();

           
            Model.CommandAddOrUpdate = new ActionCommand(Model.OnCommandAddOrUpdate, 500);
            Model.CommandFilter = new ActionCommand(Model.OnCommandFilter, 500);
            Model.CommandAdd = new ActionCommand(Model.OnCommandAdd, 500);
            Model.CommandDel = new ActionCommand(Model.OnCommandDel, 500);
            Model.CommandSave = new ActionCommand(Model.OnCommandSave, 500);
            Model.CommandCancel = new ActionCommand(Model.OnCommandCancel, 500);
            Model.CommandDelGroup = new ActionCommand(Model.OnCommandDelGroup, 500);
            Model.CommandAddBind = new ActionCommand(Model.AddBindingMaterial, 500);
            Model.CommandDeleteBind = new ActionCommand(Model.DelBindingMaterial, 500);
            Model.CommandCopy = new ActionCommand(Model.SynchronizationData, 500);
            // Export is the one command bound to a method of this fragment rather than of the
            // model.
            Model.CommandExport = new ActionCommand(OnCommandExport, 500);
        }


        private void OnCommandExport(object obj)
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Title = "导出成本包";
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.Filter = "";
            saveFileDialog.FileName = "成本包.xlsx";

            // Cancelling the dialog writes no file.
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ExcelExport.ExportExcelToFile(dgPackage, saveFileDialog.FileName, false);
            }

        }
    }
}
