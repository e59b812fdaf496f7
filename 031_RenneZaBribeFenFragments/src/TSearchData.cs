/*
 * An empty bindable model that derives from TBindableModelBase.
 */
namespace RenneZa.BribeFen.Fragments
{
    public class TSearchData : global::BribeFen.Model.TBindableModelBase
    {
    }
}
