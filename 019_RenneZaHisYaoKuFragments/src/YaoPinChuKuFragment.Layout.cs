using System.Windows.Controls;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// The stock-out page has no XAML: its InitializeComponent (YaoPinChuKuFragment.Commands.cs) builds the two grids
    /// in code; these are the fields it fills, as a XAML page would have them.
    /// </summary>
    public partial class YaoPinChuKuFragment
    {
        private bool _contentLoaded;
        internal DataGrid GridEditable;
        internal DataGrid GridReadonly;
    }
}
