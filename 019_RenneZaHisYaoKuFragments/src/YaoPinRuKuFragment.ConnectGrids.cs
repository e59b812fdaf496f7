/*
 * Hooks the editable and read-only grids to one shared row-loading handler.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinRuKuFragment : FragmentList
    {
        private void ConnectGrids()
        {
            // Calling this more than once subscribes again, so the handler would run repeatedly
            // per row.
            GridEditable.LoadingRow += DataGrid_LoadingRow;
            GridReadonly.LoadingRow += DataGrid_LoadingRow;
        }
    }
}
