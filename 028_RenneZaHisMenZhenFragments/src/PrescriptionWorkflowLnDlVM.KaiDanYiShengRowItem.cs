/*
 * Choosing an ordering doctor fills the ordering and receiving department fields, the receiving
 * doctor and the insurance code from the chosen row's fields, then focuses the diagnosis.
 */
using System.Linq;
using RenneZa.His.Models;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Admin;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowLnDlVM : ListViewModel<object>
    {
        /// <summary>
        /// 开单医生
        /// </summary>
        public dynamic KaiDanYiShengRowItem
        {
            get
            {
                return GetValue("KaiDanYiShengRowItem");
            }
            set
            {
                SetValue(value, "KaiDanYiShengRowItem");
                // A null selection is still stored, but leaves every dependent field unchanged.
                if (value != null)
                {
                    // Matches on KeShiCode; with no match, the ordering department fields keep
                    // their earlier values.
                    dynamic row = KaiDanKeShiDatas.FirstOrDefault(r => ((dynamic)r).KeShiCode == value.KeShiCode);
                    if (row != null)
                    {
                        this.KaiDanKeShiName = row.KeShiMingCheng;
                        this.KaiDanKeShiCode = row.KeShiCode.ToString();
                    }
                    this.JieDanDoctorText = value.KeShiMingCheng;//默认开单医生为接单医生
                    this.JieDanDoctorValue = value.KeShiCode.ToString();//默认开单医生为接单医生
                    // A separate lookup in the receiving list, so either list can match while the
                    // other does not.
                    dynamic row2 = JieDanKeShiDatas.FirstOrDefault(y => ((dynamic)y).KeShiCode == value.KeShiCode);
                    if (row2 != null)
                    {
                        this.JieDanKeShiText = row2.KeShiMingCheng;
                        this.JieDanKeShiValue = row2.KeShiCode.ToString();
                    }
                    // Focus moves to the diagnosis only after the fields are filled.
                    this.ZhenDuanFocus = true;
                    this.KaiDanDoctorYbCode = value.YiBaoBianMa.ToString();
                }
            }
        }
    }
}
