/*
 * Plain data holder with four settable string properties: Id, PId, Name, AreaCode.
 */
namespace RenneZa.Controls.Component
{
    public class WDAddress
    {
        public string Id { get; set; }

        public string PId { get; set; }

        public string Name { get; set; }

        public string AreaCode { get; set; }
    }
}
