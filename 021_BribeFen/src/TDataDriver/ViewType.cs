namespace BribeFen.TDataDriver
{
    /// <summary>
    /// None is the first member, so it is the default value of a ViewType.
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// None.
        /// </summary>
        None,

        /// <summary>
        /// Grid.
        /// </summary>
        Grid,

        /// <summary>
        /// DataGrid.
        /// </summary>
        DataGrid,

        /// <summary>
        /// CellGrid.
        /// </summary>
        CellGrid,
    }
}
