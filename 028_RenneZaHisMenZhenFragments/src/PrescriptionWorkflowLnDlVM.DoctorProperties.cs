/*
 * Holds the combo-box state of the prescription workflow view model: data lists, chosen values and
 * texts, row items and focus flags for the ordering department, the receiving doctor and
 * department, the pharmacist title and sex. Each property reads and writes a named slot through
 * GetValue, GetString, GetBool, GetInt and SetValue, keyed by a string equal to the property's own
 * name. Only the receiving-doctor row item does more: after storing a non-null doctor, it copies
 * the matching department's name and id into the receiving-department text and value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowLnDlVM : ListViewModel<object>
    {
        #region 下拉框
        public String DoctorStyle {
            get { return GetString("DoctorStyle"); }
            set { SetValue(value, "DoctorStyle"); }
        }

        public String PharProfttlStyle
        {
            get { return GetString("PharProfttlStyle"); }
            set { SetValue(value, "PharProfttlStyle"); }
        }

        #region 开单科室下拉框
        public List<Object> KaiDanKeShiDatas
        {
            // This is a direct cast. A stored null comes back as null, and any other non-list
            // value makes it throw InvalidCastException. The other list getters below work the
            // same way.
            get { return (List<Object>)GetValue("KaiDanKeShiDatas"); }
            set { SetValue(value, "KaiDanKeShiDatas"); }
        }

        public String KaiDanKeShiCode
        {
            get { return GetString("KaiDanKeShiCode"); }
            set { SetValue(value, "KaiDanKeShiCode"); }
        }

        public String KaiDanKeShiName
        {
            get { return GetString("KaiDanKeShiName"); }
            set { SetValue(value, "KaiDanKeShiName"); }
        }
        public bool RecDoctFocus
        {
            get { return GetBool("RecDoctFocus"); }
            set { SetValue(value, "RecDoctFocus"); }
        }

        #region 下拉框
        public List<Object> JieDanDoctorDatas
        {
            get { return (List<Object>)GetValue("JieDanDoctorDatas"); }
            set { SetValue(value, "JieDanDoctorDatas"); }
        }

        public String JieDanDoctorValue
        {
            get { return GetString("JieDanDoctorValue"); }
            set { SetValue(value, "JieDanDoctorValue"); }
        }

        public String JieDanDoctorText
        {
            get { return GetString("JieDanDoctorText"); }
            set { SetValue(value, "JieDanDoctorText"); }
        }

        /// <summary>
        /// The item is dynamic, so member access such as KeShiCode is bound at run time and fails
        /// only when a row lacks that member.
        /// </summary>
        public dynamic JieDanYiShengRowItem
        {
            get { return GetValue("JieDanYiShengRowItem"); }
            // SetValue runs before the null check, so a null doctor is still stored. In that case
            // the receiving-department fields keep their old values rather than being cleared.
            set { SetValue(value, "JieDanYiShengRowItem"); if (value == null) return;
                // The department list must be set before a non-null doctor is chosen;
                // FirstOrDefault on a null list throws ArgumentNullException. A department matches
                // when its KeShiCode equals the doctor's, as for the ordering doctor. If nothing
                // matches, the department stays unchanged.
                dynamic data = JieDanKeShiDatas.FirstOrDefault(p => ((dynamic)p).KeShiCode == value.KeShiCode);
                if (data != null)
                {
                    // Text and value are set by two separate SetValue calls, so there is a moment
                    // when only the text has changed. ToString turns the id into the string that
                    // JieDanKeShiValue holds.
                    JieDanKeShiText = data.HDCT1_NAME;
                    JieDanKeShiValue = data.HDCT1_ID.ToString();
                }
            }
        }
        #endregion

        #region 下拉框
        public List<Object> JieDanKeShiDatas
        {
            get { return (List<Object>)GetValue("JieDanKeShiDatas"); }
            set { SetValue(value, "JieDanKeShiDatas"); }
        }
        public Dictionary<Object, Object> JieDanDept
        {
            get { return (Dictionary<Object, Object>)GetValue("JieDanDept"); }
            set { SetValue(value, "JieDanDept"); }
        }
        public String JieDanKeShiValue
        {
            get { return GetString("JieDanKeShiValue"); }
            set { SetValue(value, "JieDanKeShiValue"); }
        }

        public String JieDanKeShiText
        {
            get { return GetString("JieDanKeShiText"); }
            set { SetValue(value, "JieDanKeShiText"); }
        }
        #endregion

        #endregion
        #region 药师职称下拉框
        public bool PharProfttlFocus
        {
            get { return GetBool("PharProfttlFocus"); }
            set { SetValue(value, "PharProfttlFocus"); }
        }

        #region 下拉框
        public List<Object> PharProfttlDatas
        {
            get { return (List<Object>)GetValue("PharProfttlDatas"); }
            set { SetValue(value, "PharProfttlDatas"); }
        }

        public String PharProfttlValue
        {
            get { return GetString("PharProfttlValue"); }
            set { SetValue(value, "PharProfttlValue"); }
        }

        public String PharProfttlText
        {
            get { return GetString("PharProfttlText"); }
            set { SetValue(value, "PharProfttlText"); }
        }

        /// <summary>
        /// Unlike the receiving-doctor row item, this setter only stores the row. PharProfttlValue
        /// and PharProfttlText are not updated from it here.
        /// </summary>
        public dynamic PharProfttlRowItem
        {
            get { return GetValue("PharProfttlRowItem"); }
            set { SetValue(value, "PharProfttlRowItem"); }
        }
        #endregion

        #endregion
        #endregion

        #region 性别下拉框
        /// <summary>
        /// The sex options are a dictionary, while the department, doctor and title options are
        /// lists.
        /// </summary>
        public Dictionary<Object, Object> XingBie
        {
            get { return (Dictionary<Object, Object>)GetValue("XingBie"); }
            set { SetValue(value, "XingBie"); }
        }

        public dynamic XingBieItem
        {
            get { return GetValue("XingBieItem"); }
            set { SetValue(value, "XingBieItem"); }
        }
        public bool SexFocus
        {
            get { return GetBool("SexFocus"); }
            set { SetValue(value, "SexFocus"); }
        }

        /// <summary>
        /// The index and SelSexValue are independent slots. Setting one leaves the other and
        /// XingBieItem unchanged, so the three must be kept in step elsewhere.
        /// </summary>
        public int SelSexIndex
        {
            get { return GetInt("SelSexIndex"); }
            set { SetValue(value, "SelSexIndex"); }
        }
        public string SelSexValue
        {
            get { return GetString("SelSexValue"); }
            set { SetValue(value, "SelSexValue"); }
        }
        #endregion
    }
}
