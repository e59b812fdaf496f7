/*
 * Assigning the row item stores it and, when it is not null, copies name and code values from it,
 * fills two more property pairs from the first matching entries of KaiDanKeShiDatas and
 * JieDanKeShiDatas, then sets ZhenDuanFocus.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 清单
    /// </summary>
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 开单医生
        /// </summary>
        public dynamic KaiDanYiShengRowItem
        {
            get { return GetValue("KaiDanDoctorValue"); }
            set
            {
                // The value is stored before the null check, so assigning null clears the stored
                // row but leaves every dependent property at its previous value.
                SetValue(value, "KaiDanDoctorValue");
                if (value != null)
                {
                    // 开单科室
                    dynamic items = KaiDanKeShiDatas.FirstOrDefault(m => m.KeDanDoctorValues == value);
                    // Only the first entry whose KeDanDoctorValues equals the row item itself is
                    // used; if none matches, KaiDanKeShiName and KaiDanKeShiCode stay unchanged.
                    if (items != null)
                    {
                        // 开单科室
                        KaiDanKeShiName = items.KaiDanKeShiText;
                        KaiDanKeShiCode = items.KaiDanKeShiValue.ToString();
                    }
                    // 设置接单医生
                    JieDanDoctorText = value.KaiDanKeShiText;
                    JieDanDoctorValue = value.KaiDanKeShiValue.ToString();
                    // 接单科室
                    dynamic item = JieDanKeShiDatas.FirstOrDefault(m => m.JieDanDoctorValues == value.KaiDanDoctorValue);
                    // Unlike the first lookup, this one matches on the row's KaiDanDoctorValue
                    // member rather than on the row object.
                    if (item != null)
                    {
                        // 接单科室
                        JieDanKeShiText = item.KaiDanKeShiText;
                        JieDanKeShiValue = item.KaiDanKeShiValue.ToString();
                    }
                    ZhenDuanFocus = true;
                    KaiDanDoctorYbCode = value.YiBaoCode.ToString();
                }
            }
        }
    }
}
