/*
 * Checks the rows of the drug intake list before they are accepted. A first pass through CheckRow
 * gathers text into one string; if anything was gathered, it is shown in an alert and validation
 * stops there. Otherwise messages are collected for duplicate row groups and for each row's
 * required or bounded fields. These are passed to SetError under one key, and the result is true
 * only if HasErrors is false afterwards. GetField reads a named value from a dynamic row through
 * its dictionary view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;


namespace RenneZa.His.YaoKu.Fragments
{
    // 药品入库ViewModel
    public partial class YaoPinRuKuViewModel : ListViewModel<dynamic>
    {
        public override bool Validate()
        {
            // The base result is not used; the outcome comes from HasErrors after SetError below.
            base.Validate();

            var strErr = "";
            // CheckRow adds to strErr by reference, so messages from every row end up in one
            // alert.
            this.Items.ToList().ForEach(a => CheckRow(a, ref strErr));
            if (!string.IsNullOrWhiteSpace(strErr))
            {
                WdWinUtils.Alert(strErr + ResText.Get(14226), ResText.Get(3802));
                return false;
            }

            var errors = new List<string>();

            // Rows with the same yaopc_id (the drug's id, set by the add and the pick), pihao and
            // yaopc_shcj_id form one group, reported once under the first row's yaopm.
            var errItem = this.Items.GroupBy(a => new { yaopc_id = GetField(a, "yaopc_id"), pihao = GetField(a, "pihao"), yaopc_shcj_id = GetField(a, "yaopc_shcj_id") }).Select(a => new { item = a.First(), count = a.Count() }).Where(a => a.count > 1);
            if (errItem != null)
                errItem.ToList().ForEach(a => errors.Add(ResText.Get(5959) + GetField(a.item, "yaopm") + ResText.Get(3926)));

            // A null or empty Items both take the else branch and give the single "no rows"
            // message.
            if (this.Items?.Count > 0)
            {
                for (int i = 0, count = this.Items.Count; i < count; i++)
                {
                    var item = this.Items[i];
                    IDictionary<string, object> dict = item;

                    // Only the first missing field of yaopm, pihao and yaopc_shcj_id is reported,
                    // because the later messages quote yaopm. Row numbers are 1-based.
                    if (!dict.ContainsKey("yaopm") || string.IsNullOrWhiteSpace(item.yaopm))
                        errors.Add(ResText.Get(11288) + (i + 1) + ResText.Get(11370));
                    else if (!dict.ContainsKey("pihao") || string.IsNullOrWhiteSpace(item.pihao))
                        errors.Add(ResText.Get(11288) + (i + 1) + ResText.Get(14242) + item.yaopm + ResText.Get(14280));
                    else if (!dict.ContainsKey("yaopc_shcj_id") || string.IsNullOrWhiteSpace(item.yaopc_shcj_id))
                        errors.Add(ResText.Get(11288) + (i + 1) + ResText.Get(14304) + item.yaopm + ResText.Get(14342));

                    long rukuzl;
                    // The value is turned into a string, so null parses as empty and fails. Only
                    // whole numbers from 1 to 999999 pass: "12.5" and "1000000" both fail.
                    if (!dict.ContainsKey("rukuzl") || !(long.TryParse(item.rukuzl + "", out rukuzl) && rukuzl > 0 && rukuzl < 1000000))
                        errors.Add(ResText.Get(11288) + (i + 1) + ResText.Get(14366));

                    if (!dict.ContainsKey("rukulsh") || string.IsNullOrWhiteSpace(item.rukulsh))
                        errors.Add(ResText.Get(11288) + (i + 1) + ResText.Get(14468));

                    decimal pifwh;
                    if (!dict.ContainsKey("pifwh") || !(decimal.TryParse(item.pifwh + "", out pifwh) && pifwh >= 0))
                        errors.Add(ResText.Get(11288) + (i + 1) + ResText.Get(14520));

                    if (!dict.ContainsKey("shuil") || !(NumberUtil.StrIsDecimal(item.shuil + "") && NumberUtil.ToInt(item.shuil) >= 0))
                        errors.Add(ResText.Get(11288) + (i + 1) + ResText.Get(14596));

                    // A missing guige key or a null value is accepted; only texts longer than 50
                    // characters fail.
                    if (dict.ContainsKey("guige") && item.guige?.Length > 50)
                        errors.Add(ResText.Get(11288) + (i + 1) + ResText.Get(14678));

                    if (dict.ContainsKey("beizhu") && item.beizhu?.Length > 200)
                        errors.Add(ResText.Get(11288) + (i + 1) + ResText.Get(14718));

                    // The date fields are only required to be non-blank when the row has the key.
                    if (dict.ContainsKey("youxiaoq") && string.IsNullOrWhiteSpace(item.youxiaoq + ""))
                        errors.Add(ResText.Get(11288) + (i + 1) + ResText.Get(14756));

                    if (dict.ContainsKey("shengcrq") && string.IsNullOrWhiteSpace(item.shengcrq + ""))
                        errors.Add(ResText.Get(11288) + (i + 1) + ResText.Get(14784));
                }
            }
            else
            {
                errors.Add(ResText.Get(14812));
            }
            base.SetError(ResText.Get(11618), errors.ToArray());
            return !base.HasErrors;
        }

        /// <summary>
        /// Returns null when the row is not a string-keyed dictionary or lacks the key. This means
        /// rows missing the same fields fall into one group above.
        /// </summary>
        private static object GetField(object item, string name)
        {
            object value = null;
            var dict = item as IDictionary<string, object>;
            if (dict != null)
                dict.TryGetValue(name, out value);
            return value;
        }
    }
}
