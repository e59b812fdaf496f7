/*
 * Works out an integer price multiple for one stock-in row, never below 100. A positive COUNT on
 * the row is used as it stands. Otherwise the row's HOSPITAL_ID selects a system parameter that
 * holds price bands, and the band that contains the row's price, or the given price, supplies the
 * value.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Interface;
using RenneZa.His.Common;
using RenneZa.Common.Util;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 药品入库ViewModel
    /// </summary>
    public partial class YaoPinRuKuViewModel : ListViewModel<dynamic>
    {
        /// <summary>
        /// 获取多倍价格
        /// </summary>
        /// <param name="value"></param>
        /// <param name="pri">手动设置的价格</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int MachAddition(object value, decimal? pri = null)
        {
            // 100 is the fallback and also the floor applied on return.
            int cs = 100;
            int count = NumberUtil.ToInt(((dynamic)value).COUNT, 0);
            int hospitalId = 0;
            // A positive COUNT skips the parameter lookup. A COUNT of 40 still returns 100 because
            // of the final Math.Max.
            if (count > 0)
            {
                cs = count;
            }
            else if (int.TryParse(((dynamic)value).HOSPITAL_ID, out hospitalId))
            {
                string result = "";
                string str = "";
                int hid = 0;
                // Hospitals 1, 2, 3 and 8 each have their own parameter, and every other id shares
                // the default one.
                switch (hospitalId) {
                    case 1:
                        hid = HisSysParam.SYS_PA_100107;
                        break;
                    case 2:
                        hid = HisSysParam.SYS_PA_100108;
                        break;
                    case 3:
                        hid = HisSysParam.SYS_PA_100109;
                        break;
                    case 8:
                        hid = HisSysParam.SYS_PA_100110;
                        break;
                    default:
                        hid = HisSysParam.SYS_PA_100111;
                        break;
                }
                str = HisModule.HisParam(ModuleId, hid, "", false);
                // An empty parameter leaves result empty, so the floor of 100 applies.
                if (!"".Equals(str))
                {
                    try
                    {
                        dynamic price;
                        if (!pri.HasValue)
                        {
                            // A price passed by the caller takes precedence over the row's PRICE.
                            price = decimal.Parse(((dynamic)value).PRICE);
                        }
                        else
                        {
                            price = pri;
                        }

                        // Each item reads as "min-max=value", and the first band where min <=
                        // price < max wins. With "10-50=130" and price 20, result is "130". A
                        // bound that fails to parse counts as 0.
                        foreach (string item in str.Split(SysConstant.SplitChar))
                        {
                            string[] pair = item.Split('=');
                            string[] range = pair[0].Split('-');
                            decimal min;
                            decimal.TryParse(range[0], out min);
                            decimal max;
                            decimal.TryParse(range[1], out max);
                            if (price >= min && price < max)
                            {
                                result = pair[1];
                                break;
                            }
                        }

                        if (string.IsNullOrEmpty(result))
                        {
                            result = "";
                        }
                    }
                    catch (Exception)
                    {
                        result = "";
                        RenneZa.His.Common.WdWinUtils.Alert(string.Format("参数{0}配置有误", hid), "提示");
                    }
                }
                else
                {
                    result = str;
                }

                // A result that is not a positive integer keeps the default of 100.
                if (int.TryParse(result, out int c) && c > 0)
                {
                    cs = c;
                }
            }

            return Math.Max(100, cs);
        }
    }
}
