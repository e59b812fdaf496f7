using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    // Tabs of the manager panel that HuaXinMgrPanelVM creates and that stand in no file: the panel
    // only hands each its back-reference, so each holds that and the list state of ListViewModel
    // (as the Guizhou manager panel's tabs).

    /// <summary>3504 tab of the manager panel.</summary>
    public class Mgr3504VM : ListViewModel<object>
    {
        public HuaXinMgrPanelVM MgrPanelVm { get; set; }
    }

    /// <summary>3506 tab of the manager panel.</summary>
    public class Mgr3506VM : ListViewModel<object>
    {
        public HuaXinMgrPanelVM MgrPanelVm { get; set; }
    }

    /// <summary>4402 tab of the manager panel.</summary>
    public class Mgr4402VM : ListViewModel<object>
    {
        public HuaXinMgrPanelVM MgrPanelVm { get; set; }
    }
}
