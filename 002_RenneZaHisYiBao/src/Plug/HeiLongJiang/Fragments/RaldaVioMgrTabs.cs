using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    // Tabs of the manager panel that RaldaVioMgrPanelVM creates and that stand in no file: the panel
    // only hands each its back-reference, so each holds that and the list state of ListViewModel
    // (as the Guizhou manager panel's tabs of the same numbers).

    /// <summary>3502 tab of the manager panel.</summary>
    public class Mgr3502VM : ListViewModel<object>
    {
        public RaldaVioMgrPanelVM MgrPanelVm { get; set; }
    }

    /// <summary>3504 tab of the manager panel.</summary>
    public class Mgr3504VM : ListViewModel<object>
    {
        public RaldaVioMgrPanelVM MgrPanelVm { get; set; }
    }

    /// <summary>4402 tab of the manager panel.</summary>
    public class Mgr4402VM : ListViewModel<object>
    {
        public RaldaVioMgrPanelVM MgrPanelVm { get; set; }
    }

    /// <summary>4501 tab of the manager panel.</summary>
    public class Mgr4501VM : ListViewModel<object>
    {
        public RaldaVioMgrPanelVM MgrPanelVm { get; set; }
    }

    /// <summary>4502 tab of the manager panel.</summary>
    public class Mgr4502VM : ListViewModel<object>
    {
        public RaldaVioMgrPanelVM MgrPanelVm { get; set; }
    }
}
