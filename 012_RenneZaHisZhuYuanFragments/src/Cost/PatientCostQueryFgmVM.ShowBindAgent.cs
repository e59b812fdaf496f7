/*
 * Opens a bind-agent form for the selected cost line: it checks that the drug is known, fetches
 * matching agent data by name and cfCode, prefills the form, saves its submission under that
 * cfCode and pushes the form onto the fragment stack.
 */
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Fragments;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.Cost;

public partial class PatientCostQueryFgmVM : ModalViewModel
{
    private async void ShowBindAgent()
    {
        // Local snapshot, so all later steps read one cost even across the await.
        var cost = Cost;
        if (cost == null) return;
        var yaoPin = YaoPinDatas.FirstOrDefault(a => a.YaoPinId == cost.YaoPinId);
        string drugName = yaoPin?.name.ToString() ?? "";
        string drugPackage = yaoPin?.package.ToString() ?? "";
        // No matching drug gives empty name and package, so no form opens.
        if ("".Equals(drugName) && "".Equals(drugPackage)) return;
        string cfCode = cost.cfCode;
        string dname = cost.name;
        dynamic vm = await ServiceRequestV2.Get(YfBindAgentApi.Match).Arg(nameof(YfMatch.dname), dname)
            .Arg(nameof(YfMatch.cfCode), cfCode).RequestOne();
        BindAgentFragment item = new BindAgentFragment(vm.name, vm.mobile, vm.idCard, vm.id, vm.amount, vm.unit);
        // The handler saves with the cfCode read from the cost when the form opened.
        item.ActionSubmited = async (name, phone, idNo) =>
            await YfBindAgentApi.Save(2, cfCode, name, phone, idNo);
        Fragment.FragmentStackPush(new FragmentHolder(item));
    }
}
