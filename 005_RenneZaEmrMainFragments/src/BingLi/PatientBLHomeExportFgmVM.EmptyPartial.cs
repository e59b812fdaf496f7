using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.Emr.Models;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM: ListViewModel<object>
    {
    }
}
