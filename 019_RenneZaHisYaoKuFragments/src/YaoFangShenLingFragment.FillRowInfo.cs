/*
 * Recomputes display fields on one dynamic prescription row in place: it scales or divides the two
 * amount labels by ratio fields, matches special remarks against Model.Units to set flags, then
 * passes the row to HisUtils.SetRowInfo.
 */
namespace RenneZa.His.YaoKu.Fragments
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Common;

    public partial class YaoFangShenLingFragment : FragmentList
    {
        dynamic FillRowInfo(dynamic item)
        {
            dynamic row_info_dynamic = item;
            int fuShu = 0;
            int shuLiang = 0;
            decimal jinE = 0;
            decimal ziFeiJinE = 0;

            // Scaling needs a whole-number in-hospital ratio and equal drug and fee types;
            // decimal.Parse throws unless both labels already hold numeric text.
            if (int.TryParse(row_info_dynamic.在院比例 + "", out fuShu) && string.Equals(row_info_dynamic.药品类型, row_info_dynamic.费用类型))
            {
                row_info_dynamic.lblZiFei_1 = string.Format("{0:0.00}", fuShu * decimal.Parse(row_info_dynamic.lblZiFei_1 + ""));
                row_info_dynamic.lblShuLiangBaiFenBi_1 = string.Format("{0:0.00}", fuShu * decimal.Parse(row_info_dynamic.lblShuLiangBaiFenBi_1 + ""));
            }

            // Runs after scaling, so a nonzero fee ratio overwrites both labels, e.g. amount 10
            // and ratio 4 give "2.50"; zero is skipped to avoid dividing by zero.
            if (int.TryParse(row_info_dynamic.费用比例 + "", out shuLiang) && shuLiang != 0)
            {
                if (decimal.TryParse(row_info_dynamic.金额 + "", out jinE))
                {
                    row_info_dynamic.lblZiFei_1 = string.Format("{0:0.00}", jinE / shuLiang);
                }
                if (decimal.TryParse(row_info_dynamic.自费金额 + "", out ziFeiJinE))
                {
                    row_info_dynamic.lblShuLiangBaiFenBi_1 = string.Format("{0:0.00}", ziFeiJinE / shuLiang);
                }
            }

            row_info_dynamic.Is_TeShu_1 = false;

            var myLine = Model.Units.Where(kv => row_info_dynamic.TeShuBieZhu.Contains(kv.Key));
            var myLine2Dic = myLine.ToDictionary(k => k.Key, v => v.Value);

            row_info_dynamic.TeShuBieZhu_1 = myLine2Dic;

            row_info_dynamic.TeShu_1 = myLine2Dic.FirstOrDefault();

            // Needs two or more matches; a single match still sets TeShu_1 but leaves this false.
            row_info_dynamic.Is_TeShu_1 = myLine2Dic.Count > 1;

            row_info_dynamic.Is_TongFang_1 = myLine2Dic.Count > 1 && string.Equals(row_info_dynamic.费用类型, row_info_dynamic.药品类型);

            HisUtils.SetRowInfo(row_info_dynamic.统方, row_info_dynamic);

            return item;
        }
    }
}
