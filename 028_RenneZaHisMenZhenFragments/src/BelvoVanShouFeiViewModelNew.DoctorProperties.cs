/*
 * Holds the doctor, department, diagnosis, prescription and clinic-type state of a fee-charging
 * view model as properties with no fields of their own: each getter reads and each setter writes
 * through the base class's GetValue, GetString and SetValue, under a string key equal to the
 * property name. The lists and dictionaries hold dynamic rows, so member names such as KeShiCode
 * are resolved only at run time. Setting the receiving doctor row also fills in the receiving
 * department code and name from JieDanKeShiDatas, so that list is read inside the setter.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 门诊类型样式
        /// </summary>
        public string DoctorStyle
        {
            // The key string must be the same in the getter and the setter; a typo would read and
            // write two separate slots with no compile error.
            get { return GetString("DoctorStyle"); }
            set { SetValue(value, "DoctorStyle"); }
        }
        /// <summary>
        /// 开单科室数据集
        /// </summary>

        public List<dynamic> KaiDanKeShiDatas
        {
            // The direct cast throws InvalidCastException if the stored value is not a
            // List<dynamic>, while a stored null comes back as null.
            get => (List<dynamic>)GetValue("KaiDanKeShiDatas");
            set => SetValue(value, "KaiDanKeShiDatas");
        }
        /// <summary>
        /// 开单科室编码
        /// </summary>
        public string KaiDanKeShiCode
        {
            get { return GetString("KaiDanKeShiCode"); }
            set { SetValue(value, "KaiDanKeShiCode"); }
        }
        /// <summary>
        /// 开单科室名称
        /// </summary>
        public string KaiDanKeShiName
        {
            get { return GetString("KaiDanKeShiName"); }
            set { SetValue(value, "KaiDanKeShiName"); }
        }

        /// <summary>
        /// 接诊医生数据集
        /// </summary>
        public List<dynamic> JieDanDoctorDatas
        {
            get => (List<dynamic>)GetValue("JieDanDoctorDatas");
            set => SetValue(value, "JieDanDoctorDatas");
        }

        /// <summary>
        /// 接诊医生编码
        /// </summary>
        public string JieDanDoctorValue
        {
            get => GetString("JieDanDoctorValue");
            set => SetValue(value, "JieDanDoctorValue");
        }

        /// <summary>
        /// 接诊医生名称
        /// </summary>
        public string JieDanDoctorText
        {
            get => GetString("JieDanDoctorText");
            set => SetValue(value, "JieDanDoctorText");
        }

        /// <summary>
        /// Row of the selected receiving doctor; its dynamic KeShiCode links the doctor to a row of
        /// JieDanKeShiDatas.
        /// </summary>
        public dynamic JieDanYiShengRowItem
        {
            get => GetValue("JieDanYiShengRowItem");
            set
            {
                // The row is stored before the lookup, so it is kept even when the department
                // search finds nothing.
                SetValue(value, "JieDanYiShengRowItem");
                if (value != null)
                {
                    // Matches with dynamic equality at run time; for a doctor row whose KeShiCode
                    // is 12, the first department row with KeShiCode 12 is taken and any later
                    // duplicates are ignored.
                    var findKeShi = JieDanKeShiDatas.FirstOrDefault(p => p.KeShiCode == value.KeShiCode);
                    // With no matching department, JieDanKeShiText and JieDanKeShiValue keep
                    // whatever they held before; setting the row to null also leaves them
                    // unchanged.
                    if (findKeShi != null)
                    {
                        JieDanKeShiText = findKeShi.KeShiName;
                        // ToString turns the code into the string that JieDanKeShiValue stores, so
                        // 12 becomes "12"; the name is set first, then the code.
                        JieDanKeShiValue = findKeShi.KeShiCode.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// 接诊科室数据集
        /// </summary>
        public List<dynamic> JieDanKeShiDatas
        {
            get => (List<dynamic>)GetValue("JieDanKeShiDatas");
            set => SetValue(value, "JieDanKeShiDatas");
        }

        /// <summary>
        /// 收费科室字典数据集
        /// </summary>
        public Dictionary<dynamic, dynamic> JieDanDept
        {
            // As with the list properties, the cast throws if a value of another type was stored
            // under this key.
            get => (Dictionary<dynamic, dynamic>)GetValue("JieDanDept");
            set => SetValue(value, "JieDanDept");
        }
        /// <summary>
        /// 接诊科室值
        /// </summary>
        public string JieDanKeShiValue
        {
            get => GetString("JieDanKeShiValue");
            set => SetValue(value, "JieDanKeShiValue");
        }
        /// <summary>
        /// 接诊科室名称
        /// </summary>
        public string JieDanKeShiText
        {
            get => GetString("JieDanKeShiText");
            set => SetValue(value, "JieDanKeShiText");
        }

        /// <summary>
        /// 诊断数据集
        /// </summary>
        public dynamic ZhenDuanRowItem
        {
            // Declared dynamic, so no cast is made and any stored value is returned as it is.
            get => GetValue("ZhenDuanRowItem");
            set => SetValue(value, "ZhenDuanRowItem");
        }
        /// <summary>
        /// 疾病数据集
        /// </summary>
        public dynamic IllnessDatas
        {
            get => GetValue("IllnessDatas");
            set => SetValue(value, "IllnessDatas");
        }
        /// <summary>
        /// 诊断名称
        /// </summary>
        public string TextZhenDuan
        {
            get { return GetString("TextZhenDuan"); }
            set { SetValue(value, "TextZhenDuan"); }
        }
        /// <summary>
        /// 诊断代码
        /// </summary>
        public string ZhenDuanCode
        {
            get { return GetString("ZhenDuanCode"); }
            set { SetValue(value, "ZhenDuanCode"); }
        }
        /// <summary>
        /// 病症样式
        /// </summary>
        public string IllnessItemStyle
        {
            get { return GetString("IllnessItemStyle"); }
            set { SetValue(value, "IllnessItemStyle"); }
        }
        /// <summary>
        /// 说明
        /// </summary>
        public string Remark
        {
            get { return GetString("Remark"); }
            set { SetValue(value, "Remark"); }
        }
        /// <summary>
        /// 药方集合
        /// </summary>
        public List<dynamic> YaoFangCombox
        {
            get => (List<dynamic>)GetValue("YaoFangCombox");
            set => SetValue(value, "YaoFangCombox");
        }
        /// <summary>
        /// 药方编码
        /// </summary>
        public string YaoFangValue
        {
            get { return GetString("YaoFangValue"); }
            set { SetValue(value, "YaoFangValue"); }
        }
        /// <summary>
        /// 药方名称
        /// </summary>
        public string YaoFangName
        {
            get { return GetString("YaoFangName"); }
            set { SetValue(value, "YaoFangName"); }
        }

        /// <summary>
        /// 门诊类型
        /// </summary>
        public Dictionary<dynamic, dynamic> MenZhenTypeDatas
        {
            get => (Dictionary<dynamic, dynamic>)GetValue("MenZhenTypeDatas");
            set => SetValue(value, "MenZhenTypeDatas");
        }
        /// <summary>
        /// 门诊类型值
        /// </summary>
        public string MenZhenValue
        {
            // Held as a string, separate from the MenZhenTypeDatas dictionary; nothing here checks
            // that it is one of that dictionary's keys.
            get => GetString("MenZhenValue");
            set => SetValue(value, "MenZhenValue");
        }

    }
}
