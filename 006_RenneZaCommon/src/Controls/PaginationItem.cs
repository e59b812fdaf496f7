/*
 * A plain data holder for one page number and whether it is current.
 */
namespace RenneZa.Common.Controls
{
    public class PaginationItem
    {
        public int Index { get; set; }
        public bool IsCurrent { get; set; }

        public PaginationItem()
        {
        }
    }
}
