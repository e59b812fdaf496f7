using HC.View;

namespace RenneZa.Emr.View
{
    /// <summary>A walk over the record's items (see WDEmrViewVM.TraverseElement).</summary>
    public class WDItemTraverse : HCItemTraverse
    {
    }
}
