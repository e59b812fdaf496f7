using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RenneZa.His.YiJi.Fragments.LIS
{
    public partial class LisControl
    {
        /// <summary>
        /// The page keeps its view model as the root's resource "Model" (x:Key and x:Name); the
        /// markup compiler makes no field for a resource, so it is read from the resources.
        /// </summary>
        internal LisViewModel Model => (LisViewModel)Resources["Model"];

        /// <summary>The checks listed on the page.</summary>
        internal IEnumerable<object> Items => Model.CheckList ?? new List<object>();

        /// <summary>The list's columns by header, with whether each is shown.</summary>
        internal LisColumnTable table
        {
            get
            {
                var result = new LisColumnTable();
                var grid = FindGrid(this);
                if (grid != null)
                {
                    int index = 0;
                    foreach (var column in grid.Columns)
                    {
                        result.Columns[column.Header?.ToString() ?? ("Column" + index)] = new LisColumnState { Visibility = column.Visibility == Visibility.Visible };
                        index++;
                    }
                }
                return result;
            }
        }

        /// <summary>Clears the list's filter so every check of the patient is listed again.</summary>
        internal void FilterRemoveFromDbax()
        {
            Model.Filter = null;
        }

        /// <summary>Reloads the current patient's checks.</summary>
        internal Task LoadData()
        {
            return Model.ListPatientByMzCheck(Model.PatientCode, Model.PatientInfo);
        }

        private static DataGrid FindGrid(DependencyObject parent)
        {
            if (parent is DataGrid grid)
            {
                return grid;
            }
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var found = FindGrid(VisualTreeHelper.GetChild(parent, i));
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    /// <summary>A list's columns by header.</summary>
    internal class LisColumnTable
    {
        public Dictionary<string, LisColumnState> Columns { get; } = new Dictionary<string, LisColumnState>();
    }

    /// <summary>Whether a column is shown.</summary>
    internal class LisColumnState
    {
        public bool Visibility { get; set; }
    }
}
