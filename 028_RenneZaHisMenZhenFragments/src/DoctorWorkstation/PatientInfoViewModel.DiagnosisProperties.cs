/*
 * Holds the bindable diagnosis and patient-info properties of the outpatient doctor workstation
 * view model, all stored through the base class's GetValue/SetValue store. Several setters
 * cascade. Choosing a diagnosis fills ICDName and runs the add-diagnosis command, and choosing a
 * grid row rewrites the selected ICD record's code and name. Both the age text and its unit feed
 * AgeChanged. Setters for fields named in requiredFeilds also run validation.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RenneZa.Common.Fragments;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Helper;
using RenneZa.Common.Model;
using RenneZa.His.YiBao;
using Renneza.Service.Client;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common;
using RenneZa.Common;
using RenneZa.Calling.Core;
using RenneZa.His.Models.Db;
using RenneZa.His.Models;
using RenneZa.Controls;
using RenneZa.ThirdParty.Api;
using RenneZa.Api.V2;
using Renneza.Service.Client.Data;
using RenneZa.Emr.View;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// 门诊病人挂号信息
    /// </summary>
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 当前诊断项
        /// </summary>
        public dynamic SelZhenDuan
        {
            get { return GetValue(nameof(SelZhenDuan)); }
            set
            {
                // The value is stored before the null check, so clearing the selection stores null
                // without adding a diagnosis.
                SetValue(value, nameof(SelZhenDuan));
                if (value != null)
                {
                    // ICDName is assigned before the add command runs, so it already holds the
                    // chosen entry's Icdn at that point; the command receives a null parameter.
                    ICDName = value.Icdn;
                    OnCommandAddZhenDuan(null);
                }
            }
        }

        /// <summary>
        /// 当前诊断项
        /// </summary>
        public dynamic SelZhenDuanDgv
        {
            get { return GetValue(nameof(SelZhenDuanDgv)); }
            set
            {
                SetValue(value, nameof(SelZhenDuanDgv));
                if (value != null)
                {
                    // With no ICD record selected, the grid choice is still stored but nothing is
                    // copied.
                    if (SelICDItem == null) return;
                    // Edits the selected record in place: the row's Icd10 field becomes Icd and
                    // its Icdn field becomes IcdName.
                    SelICDItem.Icd = DataUtil.GetItemValue(value, "Icd10");
                    SelICDItem.IcdName = DataUtil.GetItemValue(value, "Icdn");
                }
            }
        }
        /// <summary>
        /// 诊断列表header header
        /// </summary>
        public string IllnessItemStyle { get { return GetString(); } set => SetValue(value); }
        public string IllnessItemStyleDgv { get { return GetString(); } set => SetValue(value); }

        /// <summary>
        /// 就诊单节选中的数据源
        /// </summary>
        public List<dynamic> IllnessDatas
        {
            get => (List<dynamic>)GetValue(nameof(IllnessDatas)); set => SetValue(value, nameof(IllnessDatas));
        }
        public string ICDHeader { get { return GetString(); } set => SetValue(value); }

        public string ICDNameHeader { get { return GetString(); } set => SetValue(value); }
        public string ICDCountryHeader { get { return GetString(); } set => SetValue(value); }
        public string ICDNameCountryHeader { get { return GetString(); } set => SetValue(value); }
        /// <summary>
        /// 诊断列表
        /// </summary>
        public ObservableCollection<MzDiagRecord> ICDList
        {
            // Window.SetIDCList is called after every assignment, including assignment of null or
            // the same collection.
            get => (ObservableCollection<MzDiagRecord>)GetValue(nameof(ICDList)); set { SetValue(value, nameof(ICDList)); Window.SetIDCList(); }
        }
        public MzDiagRecord SelICDItem
        {
            get => (MzDiagRecord)GetValue(nameof(SelICDItem)); set => SetValue(value, nameof(SelICDItem));
        }
        /// <summary>
        /// 年龄
        /// </summary>
        [Validate]
        public string SickAge
        {
            get => GetString();
            set
            {
                SetValue(value);
                // Validation only applies when SickAge is listed in requiredFeilds, while
                // AgeChanged runs on every assignment, including empty text.
                if (requiredFeilds.Contains("SickAge"))
                {
                    Validate(() => !string.IsNullOrWhiteSpace(value), "SickAge");
                }

                AgeChanged(value);
            }
        }


        public Dictionary<dynamic, dynamic> NldwDict
        {
            get => (Dictionary<dynamic, dynamic>)GetValue(nameof(NldwDict)); set => SetValue(value, nameof(NldwDict));
        }
        public int SelNldwIndex
        {
            get => GetInt(); set => SetValue(value);
        }
        public string SelNldwValue
        {
            // Changing the age unit re-runs AgeChanged with the current SickAge, so the stored age
            // is processed again under the new unit.
            get => GetString(); set { SetValue(value); AgeChanged(SickAge); }
        }
        /// <summary>
        /// 当前诊断项
        /// </summary>
        public string ICDName
        {
            get => GetString(); set => SetValue(value);
        }

        /// <summary>
        /// 出生日期
        /// </summary>
        [Validate]
        public DateTime Csrq
        {
            get => GetDateTime(); set
            {
                SetValue(value);
                if (requiredFeilds.Contains("Csrq"))
                {
                    Validate(() =>
                  {
                      // Both extremes count as unset, so default(DateTime), which equals MinValue,
                      // fails validation when Csrq is required.
                      return value != DateTime.MinValue && value != DateTime.MaxValue;
                  }, "Csrq");
                }
            }
        }
        /// <summary>
        /// 发病日期(筛选条件)
        /// </summary>
        public DateTime FaBingRiQi
        {
            get => GetDateTime(); set => SetValue(value);
        }
        /// <summary>
        /// 地址字段长度
        /// </summary>
        public string AddressSqlParam
        {
            get => GetString(); set => SetValue(value);
        }
        /// <summary>
        /// 患者体温
        /// </summary>
        [Validate]
        public string TiWen
        {
            get => GetString();
            set
            {
                SetValue(value);
                if (requiredFeilds.Contains("TiWen"))
                {
                    // Whitespace-only input such as "  " fails validation just like an empty
                    // string.
                    Validate(() => !string.IsNullOrWhiteSpace(value), "TiWen");
                }
            }
        }

    }
}
