using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// The settlement (JS) information of the button's row, from the local builders of the
        /// page's type: the inpatient one for ZhuYuanJieSuan and ChuYuanCase, else the outpatient one.
        /// </summary>
        async Task<YBUploadCostDetail> ToDelayedJSPatientInfo(ButtonItem item)
        {
            dynamic patient = item.Item;
            if (Type == "ZhuYuanJieSuan" || Type == "ChuYuanCase")
            {
                return await BuildInfo3(patient);
            }
            return await BuildMzInfo3(patient);
        }
    }
}
