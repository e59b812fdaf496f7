/*
 * Contract for asynchronously loading a node's details and reporting success as a bool.
 */
namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public interface ILoadNodeDetail
    {
        System.Threading.Tasks.Task<bool> LoadNodeDetail(BaseNode node);
    }
}
