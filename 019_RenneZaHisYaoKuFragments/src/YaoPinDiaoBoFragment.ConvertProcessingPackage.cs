/*
 * Rescales a dynamic drug-transfer row's cost and price for its processing package, then limits
 * its unit choices and sets its price through HisUtils.SetPrice.
 */
using System;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using Prism.Commands;
using Renneza.Service.Client;
using RenneZa.His.Common;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// YaoPinDiaoBoFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YaoPinDiaoBoFragment : FragmentList
    {

        /// <summary>
        /// 加工包装转换
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private dynamic ConvertProcessingPackage(dynamic item)
        {
            int c = 0, hs = 0;
            decimal a = 0, b = 0; //换算系数
            // The whole-number branch runs only when jiazhs parses as an int and jiaz equals dw;
            // for example, jiazhs 10 turns excb "1.5" into "15.0000".
            if (int.TryParse(item.jiazhs + "", out c) && string.Equals(item.jiaz, item.dw))  //饮片的加工办法为数字
            {
                item.excb = string.Format("{0:f4}", c * decimal.Parse(item.excb + ""));
                item.exprice = string.Format("{0:f4}", c * decimal.Parse(item.exprice + ""));
            }
            else if (int.TryParse(item.hsxs + "", out hs))
            {
                if (decimal.TryParse(item.dprice + "", out a))
                {
                    // Cost is taken from dprice, so with dprice 12 and hsxs 6, excb becomes
                    // "2.0000".
                    item.excb = string.Format("{0:f4}", a / hs);
                }
                if (decimal.TryParse(item.price + "", out b))
                {
                    // The price is divided in place, so its old value is replaced.
                    item.price = string.Format("{0:f4}", b / hs);
                }
            }
            item.IsEdit = false;
            // When yftsgz is true, units are matched on their key; otherwise they are matched on
            // their value.
            var items = Model.Units.Where(u => RenneZa.His.Common.HisUtils.isTrue(item.yftsgz) ? (u.Key == item.jiaz) : (u.Value == item.jiaz)).ToDictionary(u => u.Key, u => u.Value);
            item.Units = items;
            item.Unix = items.FirstOrDefault(u => u.Key == item.jiaz);
            item.IsEdit = items.Count > 1;
            // Tag is true only when several units remain and dw equals jiaz.
            item.Tag = items.Count > 1 && string.Equals(item.dw, item.jiaz);
            RenneZa.His.Common.HisUtils.SetPrice(item.yplx, item);
            return item;
        }
    }
}
