using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's SelectAllYiZhu: nothing calls it; it names VueMainPageTabItemsEnum, GetYiJiList, ForYJZhuYuanYiZhu, which no part has
        private async void SelectAllYiZhu(object obj)
        {
            if (VueMainPageTabItemsEnum.西药.DescriptionToString().Equals(obj))
            {
                YiZhuList?.ForEach(x =>
                {
                    // Each item must expose YaoPin.IsChecked, or the dynamic call throws at run
                    // time.
                    dynamic yiZhu = x;
                    yiZhu.YaoPin.IsChecked = true;
                });
            }
            else if (VueMainPageTabItemsEnum.医技.DescriptionToString().Equals(obj))
            {
                var yiji = await GetYiJiList();
                if (yiji?.Count > 0)
                    yiji.ForEach(yi =>
                    {
                        (yi as ForYJZhuYuanYiZhu).IsYiLiaoFuWu = true;
                        (yi as ForYJZhuYuanYiZhu).YiLiaoFuWuItemName = "医疗服务";
                    });
            }
        }
#endif

#if false // another version's VTabControl_MouseDoubleClick: nothing calls it; it names VueMainPageTabItemsEnum, GetYiJiList, ForYJZhuYuanYiZhu, which no part has
        /// <summary>
        /// Drug orders have their check state inverted; medical-technology requests are always
        /// cleared rather than inverted.
        /// </summary>
        private async void VTabControl_MouseDoubleClick(object obj)
        {
            if (VueMainPageTabItemsEnum.西药.DescriptionToString().Equals(obj))
            {
                // Grouping by the item itself keeps one entry per order, so an order listed twice
                // is flipped once, not flipped back.
                var list = (YiZhuList as List<object>)?.GroupBy(y => y).Distinct()
                    .Select(z => z.Key);
                if (list != null)
                    foreach (dynamic item in list)
                        item.YaoPin.IsChecked = !item.YaoPin.IsChecked;
            }
            else if (VueMainPageTabItemsEnum.医技.DescriptionToString().Equals(obj))
            {
                var yiji = await GetYiJiList();
                if (yiji?.Count > 0)
                    yiji.ForEach(yi =>
                    {
                        (yi as ForYJZhuYuanYiZhu).IsYiLiaoFuWu = false;
                        (yi as ForYJZhuYuanYiZhu).YiLiaoFuWuItemName = "";
                    });
            }
        }
#endif

#if false // another version's VTabControl_Selected: nothing calls it; it names SetPatientList, which no part has
        private async void VTabControl_Selected(int value)
        {
            // Only tab value 1 shows the detail button and turns preview mode off; every other
            // value does the reverse.
            BtnDetailVisible = value == 1;

            Fragment.SetPreviewMode(!(value == 1));

            dynamic result = await QueryPatientList("");
            SetPatientList(result);
        }
#endif
    }
}
