using HC.View;

namespace RenneZa.Emr.View
{
    public enum WDEmrViewMenuKey
    {
        Edit
    }

    /// <summary>A handler of the record view's menu for the items it recognises.</summary>
    public interface IWDEmrViewMenuCall
    {
        /// <summary>Whether the menu is offered for the item.</summary>
        bool CanShowMenu(HCCustomData vTopData, HCCustomItem vTopItem);

        void OnMenuInvoke(WDEmrViewMenuKey key, HCCustomItem vTopItem);
    }
}
