using System.Windows;
using System.Windows.Forms;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.Emr.View;
using RenneZa.His.Models;
using RenneZa.BribeFen;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
    }
}
