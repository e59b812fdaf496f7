/*
 * Holds catalogue query arguments: the selected interface code and name, a list code, several
 * object lists and six visibility flags, all kept in DictionaryModel storage. Assigning MuLuApi
 * drives the flags. It clears all six, then sets at most one, chosen by the code's two-digit
 * suffix. The flags stay mutually exclusive only while they are changed through MuLuApi, since
 * each also has its own public setter. Each flag pairs by number with a list property, but the
 * setter never touches those lists.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.Common.Model;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// The list getters cast the stored value to List&lt;object&gt;, so storing a JArray or another
    /// collection there fails on read.
    /// </summary>
    public class CallMuLuArgs : DictionaryModel
    {
        #region 医保目录
        /// <summary>
        /// 医保接口
        /// </summary>
        public string MuLuApi 
        {
            get { return GetString(); }
            // These side effects run on every assignment, including a repeat of the same code,
            // which just clears and sets the same flag again.
            set
            {
                SetValue(value);
                // Clearing all flags before matching means that moving from one code to another
                // leaves only the new flag set. For example, assigning MSZBWH001-01 and then
                // MSZBWH001-03 ends with IsShow11301 false and IsShow11303 true.
                IsShow11301 = false;
                IsShow11302 = false;
                IsShow11303 = false;
                IsShow11304 = false;
                IsShow11305 = false;
                IsShow11306 = false;
                // Matching is exact and case-sensitive. A null value, an empty string or any
                // unlisted code matches no case, so it is still stored but leaves all six flags
                // false.
                switch (value)
                {
                    // Suffix -01 selects IsShow11301, and each later suffix maps the same way up
                    // to -06 and IsShow11306.
                    case "MSZBWH001-01":
                        IsShow11301 = true;
                        break;

                    case "MSZBWH001-02":
                        IsShow11302 = true;
                        break;
                    case "MSZBWH001-03":
                        IsShow11303 = true;
                        break;
                    case "MSZBWH001-04":
                        IsShow11304 = true;
                        break;
                    case "MSZBWH001-05":
                        IsShow11305 = true;
                        break;
                    // A seventh interface would need a new flag, a matching reset line above and a
                    // case here. Without the reset line, its flag would stay true after switching
                    // to another code.
                    case "MSZBWH001-06":
                        IsShow11306 = true;
                        break;
                }
            }
        }

        /// <summary>
        /// 医保接口名称
        /// </summary>
        public string MuLuApiName { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 主键
        /// </summary>
        public string med_list_codg { get { return GetString(); } set { SetValue(value); } }

        /// <summary>
        /// 费用明细
        /// </summary>
        public List<object> lmtpric_list { get { return (List<object>)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 费用明细
        /// </summary>
        public List<object> hilist_list { get { return (List<object>)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 自费
        /// </summary>
        public List<object> selfpay_array { get { return (List<object>)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 是否显示11301
        /// </summary>
        public bool IsShow11301 { get { return GetBool(); } set { SetValue(value); } }
        /// <summary>
        /// 11301
        /// </summary>
        public List<object> list_11301 { get { return (List<object>)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 是否显示11302
        /// </summary>
        public bool IsShow11302 { get { return GetBool(); } set { SetValue(value); } }
        /// <summary>
        /// 11302
        /// </summary>
        public List<object> list11302 { get { return (List<object>)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 是否显示11303
        /// </summary>
        public bool IsShow11303 { get { return GetBool(); } set { SetValue(value); } }
        /// <summary>
        /// 11303
        /// </summary>
        public List<object> list11303 { get { return (List<object>)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 是否显示11304
        /// </summary>
        public bool IsShow11304 { get { return GetBool(); } set { SetValue(value); } }
        /// <summary>
        /// 11304
        /// </summary>
        public List<object> list11304 { get { return (List<object>)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 是否显示11305
        /// </summary>
        public bool IsShow11305 { get { return GetBool(); } set { SetValue(value); } }
        /// <summary>
        /// 11305
        /// </summary>
        public List<object> list11305 { get { return (List<object>)GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 是否显示11306
        /// </summary>
        public bool IsShow11306 { get { return GetBool(); } set { SetValue(value); } }
        /// <summary>
        /// 11306
        /// </summary>
        public List<object> list11306 { get { return (List<object>)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// 费用发生时间
        /// </summary>
        public System.DateTime? fee_ocur_time { get { return (System.DateTime?)GetValue(); } set { SetValue(value); } }
        #endregion
    }
}
