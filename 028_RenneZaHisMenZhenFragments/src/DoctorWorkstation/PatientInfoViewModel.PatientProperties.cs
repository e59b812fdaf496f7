/*
 * Holds the patient and visit fields that the doctor workstation form binds to, as one part of a
 * partial view model. Most properties read and write a shared keyed store through GetString,
 * GetInt or GetValue and SetValue, using the property name as the key. Setters marked [Validate]
 * store the value first and then call Validate with a message, but only when the property's name
 * is in requiredFeilds. Lxdh also checks the phone format when it is optional. Setting
 * SelDiagTypeValue rebuilds IllnessDatas from the local illness cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using RenneZa.Common.Model;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Enums;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth;
using RenneZa.His.Models;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
        #region 属性
        /// <summary>
        /// 国籍编号
        /// </summary>
        public string CountryCode
        {
            // The value is kept under the key "CountryCode" in the base store; nothing here
            // validates it.
            get { return GetString(nameof(CountryCode)); }
            set { SetValue(value, nameof(CountryCode)); }
        }
        /// <summary>
        /// 民族编号列表
        /// </summary>
        public Dictionary<string, string> EthnicGroupCodeList
        {
            // The `as` cast gives null when nothing is stored under this key or the stored object
            // is a different type.
            get { return GetValue(nameof(EthnicGroupCodeList)) as Dictionary<string, string>; }
            set { SetValue(value, nameof(EthnicGroupCodeList)); }
        }
        /// <summary>
        /// 民族位置
        /// </summary>
        public int EthnicGroupIndex
        {
            // The index and the code are separate store entries, and setting one here does not
            // update the other.
            get { return GetInt(nameof(EthnicGroupIndex)); }
            set { SetValue(value, nameof(EthnicGroupIndex)); }
        }
        /// <summary>
        /// 民族编号
        /// </summary>
        public string EthnicGroupCode
        {
            get { return GetString(nameof(EthnicGroupCode)); }
            set { SetValue(value, nameof(EthnicGroupCode)); }
        }
        /// <summary>
        /// 国家地区
        /// </summary>
        public List<dynamic> AddressList
        {
            // The entries are dynamic, so their members are resolved only at run time.
            get { return GetValue(nameof(AddressList)) as List<dynamic>; }
            set { SetValue(value, nameof(AddressList)); }
        }
        /// <summary>
        /// 区域公共卫生
        /// </summary>
        public BelviVexZPHPersonalHealthDocResponse AreaCommanHealth
        {
            // Unlike the other properties, this reads and writes the field kim directly instead of
            // going through the keyed store. Only this class can assign it.
            get { return kim; }
            private set { kim = value; }
        }
        [Validate]
        public string Zjhm
        {
            get => GetString(nameof(Zjhm));
            set
            {
                // The value is stored and checked before OnIDNoChanged is called, so an
                // empty number still reaches that handler.
                SetValue(value, nameof(Zjhm));
                // Validate receives the IsNotEmpty method group as a condition for the stored
                // value, and the message names the missing ID number.
                if (requiredFeilds.Contains(nameof(Zjhm)))
                    Validate(value.IsNotEmpty, "请输入证件号码。", nameof(Zjhm));
                OnIDNoChanged(value);
            }
        }

        [Validate]
        public string Lxr
        {
            get { return GetString(nameof(Lxr)); }
            set
            {
                SetValue(value, nameof(Lxr));
                // When the contact is optional, no rule is applied, so any text, including empty,
                // is accepted.
                if (requiredFeilds.Contains(nameof(Lxr)))
                    Validate(value.IsNotEmpty, "请填写联系人。", nameof(Lxr));
            }
        }

        [Validate]
        public string Lxdh
        {
            get { return GetString(nameof(Lxdh)); }
            set
            {
                SetValue(value, nameof(Lxdh));
                // A required phone only has to be non-empty, and its format is not checked on this
                // branch. An optional phone passes when empty; otherwise it must satisfy
                // HisUtils.IsPhoneNo.
                if (requiredFeilds.Contains(nameof(Lxdh)))
                    Validate(value.IsNotEmpty, "请填写联系电话。", nameof(Lxdh));
                else
                    Validate(() => !value.IsNotEmpty() || HisUtils.IsPhoneNo(value), "请输入正确的联系电话。", nameof(Lxdh));
            }
        }

        [Validate]
        public string Jtdz
        {
            get { return GetString(nameof(Jtdz)); }
            set
            {
                SetValue(value, nameof(Jtdz));
                if (requiredFeilds.Contains(nameof(Jtdz)))
                    Validate(value.IsNotEmpty, "请填写患者家庭地址。", nameof(Jtdz));
            }
        }

        [Validate]
        public string SelWorkUnit
        {
            get { return GetString(nameof(SelWorkUnit)); }
            set
            {
                SetValue(value, nameof(SelWorkUnit));
                if (requiredFeilds.Contains(nameof(SelWorkUnit)))
                    Validate(value.IsNotEmpty, "请选择工作单位。", nameof(SelWorkUnit));
            }
        }

        /// <summary>
        /// Diagnosis type options; SelDiagTypeIndex and SelDiagTypeValue are stored separately from
        /// this dictionary.
        /// </summary>
        public Dictionary<object, object> DiagTypeDict
        {
            get { return GetValue(nameof(DiagTypeDict)) as Dictionary<object, object>; }
            set { SetValue(value, nameof(DiagTypeDict)); }
        }
        public int SelDiagTypeIndex
        {
            get { return GetInt(nameof(SelDiagTypeIndex)); }
            set { SetValue(value, nameof(SelDiagTypeIndex)); }
        }
        public string SelDiagTypeValue
        {
            get { return GetString(nameof(SelDiagTypeValue)); }
            set
            {
                SetValue(value, nameof(SelDiagTypeValue));
                // A null, empty or whitespace value is still stored, but IllnessDatas keeps its
                // previous list.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // These two labels select cached illness rows whose IsPingTai item is "0". Any
                    // other non-blank label selects rows whose item is "1". The flag comparison
                    // ignores case.
                    if (string.Equals(value, "省平台诊断") || string.Equals(value, "国改诊断"))
                    {
                        // String.Compare against "Z" returns only its sign as the sort key. Rows
                        // therefore fall into three groups: JianPin sorting before "Z" first, then
                        // equal to "Z", then after it. Within each group, rows are ordered by
                        // Memo2. For example, "ABC" sorts before "Z" and "ZZ" sorts after it.
                        IllnessDatas = HisLocalCacheUtil.FindIllnessDatas().FindAll(A => string.Equals("0", Renneza.Service.Client.Data.DataUtil.GetItemValue(A, "IsPingTai"), StringComparison.OrdinalIgnoreCase)).OrderBy(D => String.Compare(Renneza.Service.Client.Data.DataUtil.GetItemValue(D, "JianPin"), "Z")).ThenBy(D => Renneza.Service.Client.Data.DataUtil.GetItemValue(D, "Memo2")).ToList();
                    }
                    else
                    {
                        // This uses the same grouping by JianPin and the same Memo2 ordering as
                        // the other branch, but only for rows flagged "1".
                        IllnessDatas = HisLocalCacheUtil.FindIllnessDatas().FindAll(A => string.Equals("1", Renneza.Service.Client.Data.DataUtil.GetItemValue(A, "IsPingTai"), StringComparison.OrdinalIgnoreCase)).OrderBy(D => String.Compare(Renneza.Service.Client.Data.DataUtil.GetItemValue(D, "JianPin"), "Z")).ThenBy(D => Renneza.Service.Client.Data.DataUtil.GetItemValue(D, "Memo2")).ToList();
                    }
                }

            }
        }

        public Dictionary<object, object> ZhiYeDict
        {
            get { return GetValue(nameof(ZhiYeDict)) as Dictionary<object, object>; }
            set { SetValue(value, nameof(ZhiYeDict)); }
        }
        /// <summary>
        /// The index and value for occupation are independent entries, and neither setter syncs the
        /// other or validates.
        /// </summary>
        public int SelZhiYeIndex
        {
            get { return GetInt(nameof(SelZhiYeIndex)); }
            set { SetValue(value, nameof(SelZhiYeIndex)); }
        }
        public string SelZhiYeValue
        {
            get { return GetString(nameof(SelZhiYeValue)); }
            set { SetValue(value, nameof(SelZhiYeValue)); }
        }

        [Validate]
        public string NativePlace
        {
            get { return GetString(nameof(NativePlace)); }
            set
            {
                SetValue(value, nameof(NativePlace));
                if (requiredFeilds.Contains(nameof(NativePlace)))
                    Validate(value.IsNotEmpty, "请选择籍贯。", nameof(NativePlace));
            }
        }

        /// <summary>
        /// Free-text remark with no validation.
        /// </summary>
        public string Memo { get => GetString(nameof(Memo)); set => SetValue(value, nameof(Memo)); }

        public Dictionary<object, object> HunYinDict
        {
            get { return GetValue(nameof(HunYinDict)) as Dictionary<object, object>; }
            set { SetValue(value, nameof(HunYinDict)); }
        }
        /// <summary>
        /// Like the occupation pair, the marital-status index and value are stored without
        /// cross-updating.
        /// </summary>
        public int SelHunYinIndex
        {
            get { return GetInt(nameof(SelHunYinIndex)); }
            set { SetValue(value, nameof(SelHunYinIndex)); }
        }
        public string SelHunYinValue
        {
            get { return GetString(nameof(SelHunYinValue)); }
            set { SetValue(value, nameof(SelHunYinValue)); }
        }

        [Validate]
        public string ChuLiYiJian
        {
            get { return GetString(nameof(ChuLiYiJian)); }
            set
            {
                SetValue(value, nameof(ChuLiYiJian));
                // The prompt is raised only when ChuLiYiJian is in requiredFeilds; otherwise any
                // text, including empty, is stored silently.
                if (requiredFeilds.Contains(nameof(ChuLiYiJian)))
                    Validate(value.IsNotEmpty, "请输入处理意见。", nameof(ChuLiYiJian));
            }
        }

        [Validate]
        public string ZhuYaoZhengZhuang
        {
            get { return GetString(nameof(ZhuYaoZhengZhuang)); }
            set
            {
                SetValue(value, nameof(ZhuYaoZhengZhuang));
                if (requiredFeilds.Contains(nameof(ZhuYaoZhengZhuang)))
                    Validate(value.IsNotEmpty, "请输入主要症状。", nameof(ZhuYaoZhengZhuang));
            }
        }
        [Validate]
        public string BingShi
        {
            // This reads with GetValue and an `as string` cast instead of GetString, so a stored
            // non-string value comes back as null.
            get { return GetValue(nameof(BingShi)) as string; }
            set
            {
                SetValue(value, nameof(BingShi));
                if (requiredFeilds.Contains(nameof(BingShi)))
                    Validate(value.IsNotEmpty, "请输入病史。", nameof(BingShi));
            }
        }
        [Validate]
        public string JiWangShi
        {
            // JiWangShi and TiJian use the same read pattern as BingShi, and their setters use the
            // same required-only check.
            get { return GetValue(nameof(JiWangShi)) as string; }
            set
            {
                SetValue(value, nameof(JiWangShi));
                if (requiredFeilds.Contains(nameof(JiWangShi)))
                    Validate(value.IsNotEmpty, "请输入既往史。", nameof(JiWangShi));
            }
        }
        [Validate]
        public string TiJian
        {
            get { return GetValue(nameof(TiJian)) as string; }
            set
            {
                SetValue(value, nameof(TiJian));
                if (requiredFeilds.Contains(nameof(TiJian)))
                    Validate(value.IsNotEmpty, "请输入体检。", nameof(TiJian));
            }
        }

        /// <summary>
        /// Diagnosis description text, stored without any validation.
        /// </summary>
        public string ZhenDuanMiaoSu { get => GetString(nameof(ZhenDuanMiaoSu)); set => SetValue(value, nameof(ZhenDuanMiaoSu)); }
        #endregion
    }

}
