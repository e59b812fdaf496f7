/*
 * Holds the state of a hospital (organisation) maintenance screen, with every bindable value kept
 * in the base view model's store under its own property name through GetValue and SetValue.
 * Picking a city (ShiJiValue), then a district (QuXianValue), then an organisation (OrgValue)
 * narrows the choice step by step: each setter records ParentCode, reloads the organisation list
 * for the next level and, unless a new organisation is being added, may reload the hospital
 * record. Setting the prefix, start number, padded length or padding mode rebuilds the inpatient
 * number pattern in ZhuYuanGuiZe.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using RenneZa.Common.Fragments;
using System.Windows.Input;
using RenneZa.Common;
using System.Dynamic;
using RenneZa.His.Common;
using RenneZa.Controls;
using System.Windows;
using Microsoft.Win32;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments
{
    public partial class HospitalManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// log4net logger tied to this type.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(HospitalManageViewModel));

        public Fragment Fragment { get; internal set; }

        /// <summary>
        /// 当前机构级别
        /// </summary>
        public int CurrentOrgLevel { get; set; }
  
        /// <summary>
        ///  是否卫生局
        /// </summary>
        public bool IsWeiShengJu { get => GetBool("IsWeiShengJu"); set => SetValue(value, "IsWeiShengJu"); }

        /// <summary>
        /// 实际数据列表
        /// </summary>
        public Dictionary<object, object> ShiJiDatas { get => GetValue("ShiJiDatas") as Dictionary<object, object>; set => SetValue(value, "ShiJiDatas"); }

        public string ParentCode { get => GetString("ParentCode"); set => SetValue(value, "ParentCode"); }

        public bool IsEdit { get=> GetBool("IsEdit"); set=> SetValue(value, "IsEdit"); }

        /// <summary>
        /// 实际名称
        /// </summary>
        public string ShiJiValue
        {
            get
            {
                return GetString("ShiJiValue");
            }
            set
            {
                SetValue(value, "ShiJiValue");
                // Setting OrgValue to "" runs its setter first, which calls LoadHospitalInfo("")
                // when IsAddOrg is false, before the organisation list is replaced.
                OrgValue = "";
                OrgDatas = new Dictionary<object, object>();
                ParentCode = value;

                // Passes the chosen code, true and the level 2; the district setter passes false
                // and 3 instead.
                LoadOrgData(value, true, 2);

                if (!IsAddOrg)
                {
                    // Level 0, or any value below 1, loads the picked city's record; at level 1 it
                    // loads only when the picked code equals the current hospital code; at level 2
                    // or above, picking a city never loads a record.
                    if (CurrentOrgLevel < 1
                        || (CurrentOrgLevel == 1 && string.Equals(His.Common.His.his.HospitalCode, value)))
                    {
                        LoadHospitalInfo(value);
                    }
                }

                // Runs last, after the new value, parent code and reloads are in place.
                ClearError(null);
            }
        }

        public Dictionary<object, object> QuXianDatas { get => GetValue("QuXianDatas") as Dictionary<object, object>; set => SetValue(value, "QuXianDatas"); }

        /// <summary>
        /// 区县
        /// </summary>
        public string QuXianValue
        {
            get
            {
                return GetString("QuXianValue");
            }
            set
            {
                SetValue(value, "QuXianValue");
                ParentCode = value;

                // Unlike the city setter, OrgValue and OrgDatas are not cleared here before the
                // reload.
                LoadOrgData(value, false, 3);


                if (!IsAddOrg)
                {
                    // Same rule one level down: levels below 2 always load the district's record,
                    // and level 2 loads it only when the code matches the current hospital.
                    if (CurrentOrgLevel < 2
                        || (CurrentOrgLevel == 2 && string.Equals(His.Common.His.his.HospitalCode, value)))
                    {
                        LoadHospitalInfo(value);
                    }
                }

                ClearError(null);
            }
        }

        /// <summary>
        /// 机构列表数据
        /// </summary>
        public Dictionary<object, object> OrgDatas { get => GetValue("OrgDatas") as Dictionary<object, object>; set => SetValue(value, "OrgDatas"); }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string OrgValue
        {
            get
            {
                return GetString("OrgValue");
            }
            set
            {
                SetValue(value, "OrgValue");
                // While adding an organisation, picking one only records the value and keeps the
                // record being entered.
                if (!IsAddOrg)
                {
                    LoadHospitalInfo(value);
                }
            }
        }

        /// <summary>
        /// 新增机构(一键新增后为true 点击修改或返回列表为false)
        /// </summary>
        public bool IsAddOrg { get => GetBool("IsAddOrg"); set => SetValue(value, "IsAddOrg"); }

        /// <summary>
        /// Also copies the name into HospitalName; a null record sets HospitalName to null.
        /// </summary>
        public GyDictHospitalInfo HospitalInfo { get => GetValue("HospitalInfo") as GyDictHospitalInfo; set { SetValue(value, "HospitalInfo"); HospitalName = value?.HospitalName; } }

        public string HospitalName { get => GetString("HospitalName"); set => SetValue(value, "HospitalName"); }
        public Dictionary<object, object> OrgLevelDatas { get => GetValue("OrgLevelDatas") as Dictionary<object, object>; set => SetValue(value, "OrgLevelDatas"); }
        public Dictionary<object, object> OrgTypeDatas { get => GetValue("OrgTypeDatas") as Dictionary<object, object>; set => SetValue(value, "OrgTypeDatas"); }
        public Dictionary<object, object> TrueFalseDatas { get => GetValue("TrueFalseDatas") as Dictionary<object, object>; set => SetValue(value, "TrueFalseDatas"); }
        /// <summary>
        /// HospitalInfo must already be set, because this setter writes the id into
        /// HospitalInfo.AddrCode.
        /// </summary>
        public string LastAddressId { get => GetString("LastAddressId"); set { SetValue(value, "LastAddressId"); HospitalInfo.AddrCode = value; } }

        public Dictionary<object, object> OrgAttributeDatas { get => GetValue("OrgAttributeDatas") as Dictionary<object, object>; set => SetValue(value, "OrgAttributeDatas"); }
        List<BaseHospitalType> attributeDatas;
        /// <summary>
        /// Kept in a plain field, not in the keyed store that the other properties use.
        /// </summary>
        public List<BaseHospitalType> AttributeDatas { get => attributeDatas; set => attributeDatas = value; }

        public Dictionary<object, object> RemoteDatas { get => GetValue("RemoteDatas") as Dictionary<object, object>; set => SetValue(value, "RemoteDatas"); }

        public Dictionary<object, object> YbOrgLevelDatas { get => GetValue("YbOrgLevelDatas") as Dictionary<object, object>; set => SetValue(value, "YbOrgLevelDatas"); }

        /// <summary>
        /// 健康平台 字典
        /// </summary>
        public Dictionary<object, object> HealthPlatform { get => GetValue("HealthPlatform") as Dictionary<object, object>; set => SetValue(value, "HealthPlatform"); }

        /// <summary>
        /// 药品 来源 字典
        /// </summary>
        public Dictionary<object, object> YaoPinComeFrom { get => GetValue("YaoPinComeFrom") as Dictionary<object, object>; set => SetValue(value, "YaoPinComeFrom"); }

        /// <summary>
        /// 医保数据
        /// </summary>
        public ObservableCollection<object> YiBaoDatas { get=> GetValue("YiBaoDatas") as ObservableCollection<object>; set=> SetValue(value, "YiBaoDatas"); }

        /// <summary>
        /// 当前医保数据
        /// </summary>
        public ExpandoObject YiBaoRowItem { get => GetValue("YiBaoRowItem") as ExpandoObject; set => SetValue(value, "YiBaoRowItem"); }
        
        /// <summary>
        /// 前缀集合
        /// </summary>
        public Dictionary<object, object> PrefixDatas { get => GetValue("PrefixDatas") as Dictionary<object, object>; set => SetValue(value, "PrefixDatas"); }

        /// <summary>
        /// 前缀
        /// </summary>
        public string QianZhui { get => GetString("QianZhui"); set { SetValue(value, "QianZhui"); ZhuYuanGuiZe = ""; } }

        /// <summary>
        /// 递增
        /// </summary>
        public string DiZeng { get => GetString("DiZeng"); set => SetValue(value, "DiZeng"); }

        /// <summary>
        /// 起始号
        /// </summary>
        public int? BeginCode { get => GetValue("BeginCode") as int?; set { SetValue(value, "BeginCode"); ZhuYuanGuiZe = ""; } }
       
        /// <summary>
        /// 自动补齐为
        /// </summary>
        public int? MaxZYCodeLength { get => GetValue("MaxZYCodeLength") as int?; set { SetValue(value, "MaxZYCodeLength"); ZhuYuanGuiZe = ""; } }

        /// <summary>
        /// 补零
        /// </summary>
        public string BuLing { get => GetString("BuLing"); set { SetValue(value, "BuLing"); ZhuYuanGuiZe = ""; } }


        /// <summary>
        /// 当前日期
        /// </summary>
        public string CurrentDate { get => GetString("CurrentDate"); set => SetValue(value, "CurrentDate"); }

        /// <summary>
        /// 住院规则
        /// </summary>
        public string ZhuYuanGuiZe
        {
            // Returns the pattern last built by the setter.
            get =>GetString("ZhuYuanGuiZe");
            // Builds the number from the current settings and discards the assigned value.
            set
            {
                string time = "";

                string num = BeginCode?.ToString() ?? "";

                // An empty prefix or "无" leaves the date part empty.
                if (!string.IsNullOrEmpty(QianZhui) && !"无".Equals(QianZhui))
                {
                    // The prefix is used as a DateTime format string; upper-case Y becomes y so
                    // that it reads as a year.
                    string qzstr = QianZhui.Replace("Y", "y").Replace("M", "M");

                    time = DateTime.Now.ToString(qzstr);
                }

                int mlength = MaxZYCodeLength ?? 0;

                // Without padding the result is just the date part followed by the start number,
                // which may be empty when BeginCode is null.
                value = time + num;

                // Pads only when the mode is "前置补零" and a positive length is set. For example, a
                // six-character date part, start number 15 and length 10 give 8 characters, so two
                // zeros go between them: the date part, then "00", then "15". A result already at
                // or over the length is kept as it is and never cut.
                if ("前置补零".Equals(BuLing) && mlength > 0 && value.Length < mlength)
                {
                    int i = 0;
                    StringBuilder sb = new StringBuilder();
                    sb.Append(time);
                    for (; i < mlength - value.Length; i++)
                    {
                        sb.Append("0");
                    }

                    sb.Append(num);
                    value = sb.ToString();
                }

                SetValue(value, "ZhuYuanGuiZe");
            }
        }

        /// <summary>
        /// The "as" cast returns null when the stored value is missing or has another type; the
        /// command properties below behave the same way.
        /// </summary>
        public HospitalDipSetting DipSetting { get => GetValue("DipSetting") as HospitalDipSetting; set => SetValue(value, "DipSetting"); }

        public Dictionary<object, object> HospitalTypeDatas { get => GetValue("HospitalTypeDatas") as Dictionary<object, object>; set => SetValue(value, "HospitalTypeDatas"); }

        public bool IsWeiHu
        {
            get => GetBool("IsWeiHu");
            set=> SetValue(value, "IsWeiHu");
        }

        public bool IsUseCommonPwd
        {
            get=> GetBool("IsUseCommonPwd");
            set=> SetValue(value, "IsUseCommonPwd");
        }

        public ICommand CommandHospitalOptation { get=> GetValue("CommandHospitalOptation") as ICommand; set => SetValue(value, "CommandHospitalOptation"); }

        public ICommand CommandCancel { get => GetValue("CommandCancel") as ICommand; set => SetValue(value, "CommandCancel"); }

        public ICommand CommandSave { get=> GetValue("CommandSave") as ICommand; set=> SetValue(value, "CommandSave"); }

        public ICommand CommandDelRelation { get => GetValue("CommandDelRelation") as ICommand; set => SetValue(value, "CommandDelRelation"); }

        public ICommand CommandBack { get => GetValue("CommandBack") as ICommand; set => SetValue(value, "CommandBack"); }

        /// <summary>
        /// Plain delegate field outside the keyed store; it stays null until a caller assigns it.
        /// </summary>
        public System.Action<int> SelectTabControlIndex;
    }
}
