/*
 * Selects a view type and carries its cell-grid or grid/data-grid settings.
 */
namespace BribeFen.TDataDriver
{
    public class ViewConfig
    {
        public ViewType Type { get; set; }
        public CellGridViewConfig CellGrid { get; set; }
        public GridOrDataGridViewConfig GridOrDataGrid { get; set; }
    }
}
