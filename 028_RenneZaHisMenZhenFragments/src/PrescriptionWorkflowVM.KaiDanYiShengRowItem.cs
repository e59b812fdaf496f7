/*
 * Stores the selected row for KaiDanYiShengRowItem in the view model's keyed value store. When a
 * non-null row is set, its KeShiBm and KeShiMc fill the KaiDanKeShi and JieDan fields through
 * lookups in KaiDanKeShiDatas and JieDanKeShiDatas. DoctorStyle is a plain string in the same
 * store.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        /// <summary>
        /// 开单医生
        /// </summary>
        public dynamic KaiDanYiShengRowItem
        {
            // The getter reads the key KaiDanYiShengRow, not the property name, so the setter must
            // use that same key.
            get => this.GetValue("KaiDanYiShengRow");
            set
            {
                var newValue = value;
                this.SetValue(newValue, "KaiDanYiShengRow");
                // A null row is still stored, but every dependent field keeps its previous value.
                if (newValue != null)
                {
                    dynamic kaiDanRow = KaiDanKeShiDatas.FirstOrDefault(x => x.KeShiBm == newValue.KeShiBm);
                    // When no row matches on KeShiBm, KaiDanKeShiName and KaiDanKeShiCode keep
                    // their old values.
                    if (kaiDanRow != null)
                    {
                        KaiDanKeShiName = kaiDanRow.KeShiMc;
                        KaiDanKeShiCode = kaiDanRow.KeShiBm.ToString();
                    }
                    JieDanDoctorText = newValue.KeShiMc;
                    JieDanDoctorValue = newValue.KeShiBm.ToString();
                    dynamic jieDanKeShi = JieDanKeShiDatas.FirstOrDefault(x => x.KeShiBm == newValue.KeShiBm);
                    if (jieDanKeShi != null)
                    {
                        JieDanKeShiText = jieDanKeShi.KeShiMc;
                        JieDanKeShiValue = jieDanKeShi.KeShiBm.ToString(); 
                    }
                    ZhenDuanFocus = true;
                    KaiDanDoctorYbCode = newValue.YiShengBm.ToString();
                }
            }
        }
        /// <summary>
        ///医师风格
        /// </summary>
        public string DoctorStyle { get => this.GetString("DoctorStyle"); set => this.SetValue(value, "DoctorStyle"); }

    }
}
