using System;
using System.Collections.Generic;
using RenneZa.Common.Util;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class YaoPinRuKuViewModel
    {
        /// <summary>
        /// 药品加成比例（％）：the picked drug's own addition rate (加成率, the drug field JiaChengLv, e.g. "115"
        /// for 115％). 100, retail at the purchase price, when the drug has no positive rate or the purchase
        /// price is not above 0.
        /// </summary>
        internal int GetDrugAddition(dynamic drug, decimal purchasePrice)
        {
            object rate = null;
            (drug as IDictionary<string, object>)?.TryGetValue("JiaChengLv", out rate);
            int percent = NumberUtil.ToInt(rate, 100);
            return purchasePrice > 0 && percent > 0 ? percent : 100;
        }

        /// <summary>
        /// 效期检查：a line whose expiry date (youxiaoq) is not after its production date (shengcrq) is named in
        /// <paramref name="strErr"/>, one entry per line. A line missing either date, or holding one that does not
        /// parse, passes here; Validate's field checks report blank dates.
        /// </summary>
        private void CheckRow(dynamic row, ref string strErr)
        {
            var fields = (IDictionary<string, object>)row;
            fields.TryGetValue("youxiaoq", out var expiry);
            fields.TryGetValue("shengcrq", out var made);
            if (DateTime.TryParse(expiry + "", out var expiryDate) && DateTime.TryParse(made + "", out var madeDate)
                && expiryDate <= madeDate)
            {
                fields.TryGetValue("yaopm", out var name);
                strErr += $"第{Items.IndexOf(row) + 1}行{name}：有效期应晚于生产日期。";
            }
        }
    }
}
