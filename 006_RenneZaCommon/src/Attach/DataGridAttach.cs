/*
 * Helpers for a DataGrid's visual tree: one finds the first descendant of a given type, the other
 * moves keyboard focus to a cell chosen by row and column index.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace RenneZa.Common.Attach
{
    public class DataGridAttach
    {
        /// <summary>
        /// Searches depth-first, finishing each child's subtree before its next sibling; the parent
        /// itself is never tested, and null is returned when nothing matches.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        public static bool FocusCell(DataGrid grid, int rowIndex, int cellIndex)
        {
            if (grid == null)
            {
                return false;
            }

            if (rowIndex < 0 || rowIndex >= grid.Items.Count)
            {
                return false;
            }

            if (cellIndex < 0 || cellIndex >= grid.Columns.Count)
            {
                return false;
            }

            // Forces a layout pass so row containers exist before ContainerFromIndex is called.
            grid.UpdateLayout();

            var row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(rowIndex);

            // Returns false when the cell content's parent is not a DataGridCell.
            return grid.Columns[cellIndex].GetCellContent(row)?.Parent is DataGridCell cell ? cell.Focus() : false;
        }
    }
}
