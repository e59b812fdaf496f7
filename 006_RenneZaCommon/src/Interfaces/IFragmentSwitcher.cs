/*
 * Declares how fragments are started by type or model, switched by entity or instance, and closed,
 * with each call returning a bool.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.Common.Interfaces
{
    /// <summary>
    /// 页面切换接口
    /// </summary>
    public interface IFragmentSwitcher
    {
        bool FragmentClose(Fragment fragment);
        bool FragmentSwitch(FragmentEntity entity);
        bool FragmentStart(System.Type fragmentType);
        bool FragmentStart(FragmentModel model);
        bool FragmentSwitch(Fragment fragment);
    }
}
