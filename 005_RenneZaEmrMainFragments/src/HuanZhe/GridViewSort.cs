using System.Windows;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// The attached name of the property a patient-list column sorts by
    /// (HuanZheMgrFragments.ShowSortField moves the column sorted by that property to the front).
    /// </summary>
    public static class GridViewSort
    {
        public static readonly DependencyProperty PropertyNameProperty =
            DependencyProperty.RegisterAttached("PropertyName", typeof(string), typeof(GridViewSort));
    }
}
