using System;
using System.Dynamic;
using System.Linq;
using RenneZa.Controls;
using RenneZa.Common.Fragments;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using Newtonsoft.Json;
using RenneZa.Emr.Main.Fragments.BingLi;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    public partial class PatientDIPMgrFgmVM : ListViewModel<object>
    {
#if false // another version's import, written against a region framework (BindingsConst.MasterRegion) and a batch import of a list view model the program lacks; nothing calls it, the import command runs ImportHisPatient (PatientDIPMgrFgmVM.Commands.cs)
        /// <summary>
        /// Does nothing unless a PatientBLHomeListFgm is open in the master region; the import
        /// itself runs through that list's view model.
        /// </summary>
        public async void DoImport()
        {
            var isImporting=false;
            var fgm= BindingsConst.MasterRegion.GetInstancesOfType<PatientBLHomeListFgm>().FirstOrDefault();
            if (fgm != null)
            {
                FragmentDialogWindow dialog=null;
                // The callback is handed to the import, so the dialog is assigned there and closed
                // here after the await.
                var result =await fgm.vm.DoBatchImportDIPAync(vm => 
                {
                    dialog = FragmentDialogWindow.Provide(vm);
                    dialog.ShowDialog();
                });
                if (result.Success)
                {
                    // Counts only entries whose status field differs from the given value.
                    var list =  result.Contents.Where(s => !StringTable.Get(3452).Equals(s[StringTable.Get(111648)]));
                    MessageBox.Show(string.Format(StringTable.Get(24990), list.Count()));
                }
                // Closed whether or not the import succeeded; stays null if the callback never
                // ran.
                if(dialog!=null)
                dialog.Close();
            }
        }
#endif
    }
}
