using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Model;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Fragments
{
    // The cost manager's day-cost print command (ZhuYuanCostMgrFragmentVM): the print date and copies
    // are asked for, then the checked patients' fee lists print through the page's OnPrintAllCostCommand.
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        private void OnPrintDayCostCommand(object obj)
        {
            var selected = CostList?.Where(c => c.IsSelected).ToList();
            if (selected == null || selected.Count == 0)
            {
                ShowErrorMsg("请选择病人！");
                return;
            }
            var fgm = new PatientDayCostFgm();
            fgm.ActionSubmited += (m) => OnPrintAllCostCommand(fgm, selected);
            Fragment.FragmentStackPush(new FragmentHolder(fgm, false));
        }
    }
}
