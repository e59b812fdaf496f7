/*
 * Contract with one callback that receives the search key string.
 */
namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public interface IUISearchInterface
    {
        void OnSearch(string key);
    }
}
