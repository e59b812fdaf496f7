using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.YaoKu.Fragments;
using RenneZa.His.YaoKu.Fragments.FenXi;
using RenneZa.Common;
using Renneza.Service.Client;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 库存分析页面
    /// </summary>
    public partial class KuCunFenXiFragment : FragmentList
    {
        /// <summary>
        /// 进销存分析
        /// </summary>
        /// <param name="item"></param>
        private void Button_Click_V3_3_0(dynamic item)
        {
            // Assigning a dynamic member to a string converts it at run time, so a row value that
            // is not a string throws a binder exception here instead of failing at compile time.
            string shangJiao = item.shangjiao;
            string xiaJiao = item.xiajiao;
            string yaopinId = item.yaopid;
            // ToString() throws when name is null, so the row must carry a name.
            string yaopinName = item.name.ToString();

            JinXiaoCunMingXiFragment jxcFragment = new JinXiaoCunMingXiFragment(shangJiao, xiaJiao, yaopinId, yaopinName);
            // Pushing onto the fragment stack opens the detail view on top and leaves this page
            // beneath it.
            this.FragmentStackPush(new FragmentHolder(jxcFragment, true));
        }

#if false // another version's stock-in bill drill-down: its title format Strings.YaoPinRuKuDanTitle exists nowhere and nothing shows its text; nothing calls it
        /// <summary>
        /// 药品入库单
        /// </summary>
        /// <param name="item"></param>
        private void Button_Click_V3_3_0_v2(dynamic item)
        {
            string yaopinName = item.name.ToString();
            // Kept as object so any value type can fill the format placeholders; a null fills its
            // slot with an empty string.
            object xiaJiao = item.xiajiao;
            object yaopinId = item.yaopid;
            string title = string.Format(Strings.YaoPinRuKuDanTitle, xiaJiao, yaopinId);

            YaoPinRuKuDanFragment danFragment = new YaoPinRuKuDanFragment(yaopinName, title);
            this.FragmentStackPush(new FragmentHolder(danFragment, true));
        }
#endif

        /// <summary>
        /// 药品异常分析
        /// </summary>
        /// <param name="item"></param>
        private void Button_Click_V3_3_0_v3(dynamic item)
        {
            // The name is joined at run time and the two trailing spaces are passed along.
            YiFaYaoPinFenXiFragment yiFaYaoPinFenXiFragment = new YiFaYaoPinFenXiFragment(item.name + "  ");
            this.FragmentStackPush(new FragmentHolder(yiFaYaoPinFenXiFragment, true));
        }
        
        /// <summary>
        /// 药品冻结分析
        /// </summary>
        /// <param name="item"></param>
        private void Button_Click_V3_3_0_v4(dynamic item)
        {
            DongJieYaoPinFenXiFragment dongJieYaoPinFenXiFragment = new DongJieYaoPinFenXiFragment(item.name + "  ");
            this.FragmentStackPush(new FragmentHolder(dongJieYaoPinFenXiFragment, true));
        }

#if false // another version's 对单 drill-down: the page ManageDaoDanFragment exists nowhere and nothing shows what it holds; nothing calls it
        /// <summary>
        /// 对单
        /// </summary>
        /// <param name="item"></param>
        private async void Button_Click_V3_3_0_v5(dynamic item)
        {
            string shangJiao = item.shangjiao;
            string xiaJiao = item.xiajiao;
            string yaopinId = item.yaopid;

            ManageDaoDanFragment f = new ManageDaoDanFragment(yaopinId);
            this.FragmentStackPush(new FragmentHolder(f, true));
        }
#endif

    }
}
