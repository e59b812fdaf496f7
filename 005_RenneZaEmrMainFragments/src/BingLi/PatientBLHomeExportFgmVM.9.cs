using RenneZa.Common.Fragments;
using RenneZa.Common.ViewModels;
using System.Windows;
using RenneZa.Emr.Models;
using RenneZa.Controls.Dialogs;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM: ListViewModel<object>
    {
    }
}
