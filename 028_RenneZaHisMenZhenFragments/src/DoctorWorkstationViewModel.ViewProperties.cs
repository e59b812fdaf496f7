/*
 * Holds the bindable state of the doctor workstation view model: department selection, menu
 * visibility flags and names, doctor selection, case documents and the medicine pickup way. Every
 * property reads through the base class's GetValue, GetString, GetInt or GetBool and writes
 * through SetValue without passing a key. Most are plain pass-throughs; CaseItem reloads the
 * selected case document when set, and InWay validates its value when set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;
using RenneZa.Common;
using RenneZa.ThirdParty.Api;
using System.Windows.Interop;
using RenneZa.Common.Fragments;
using System.Windows.Threading;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using Process = System.Diagnostics.Process;
using RenneZa.Api.V2;
using RenneZa.DocView.Models;
using RenneZa.His.MenZhen.Models;
using RenneZa.Emr.View;
using RenneZa.Admin;

namespace RenneZa.His.MenZhen.Fragments
{
  public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        #region 诊室等候列表--2022-02-23

        public Dictionary<object, object> ZhuYanDeptDict
        {
            get 
            { 
                // A direct cast, so a stored value of any other type throws InvalidCastException
                // instead of yielding null.
                return (Dictionary<object, object>)GetValue(); 
            }
            set
            {
                SetValue(value);
            }
        }

        public int SelZhuYanDeptIndex
        {
            get
            {
                return GetInt();
            }
            set
            {
                SetValue(value);
            }
        }

        public string SelZhuYanDeptValue
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        #endregion
        #region 健康之家
        /// <summary>
        /// 是否显示健康档案
        /// </summary>
        public bool IsShowSmartMedical
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 健康档案菜单名称
        /// </summary>
        public string HealthFileName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否展示再续处方菜单
        /// </summary>
        public bool IsShowPatientHealthFile
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否展示特色治疗项目菜单
        /// </summary>
        public bool IsShowAreaTreatmentItemsInfo
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 是否显示健康小屋
        /// </summary>
        public bool IsShowHealthHut
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public string HealthHuName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion

        #region 转诊转院

        /// <summary>
        /// 是否展示转诊转院菜单
        /// </summary>
        public bool IsShowZhuanZhen
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        #endregion

        #region 结算医保
        public object SelectedDoctor
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }

        public string DoctorText { get => GetString(); set => SetValue(value); }
        public string DoctorSqlParam { get => GetString(); set => SetValue(value); }
        #endregion

        #region 一事通

        /// <summary>
        /// 是否展示相关菜单
        /// </summary>
        public bool IsShowYiShiTong
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }


        #endregion


        #region 其他菜单
        public string CancleType
        {
            // When the stored value is null, the getter reports "无" rather than null. The stored
            // value itself stays null, so only readers see the default.
            get { return (string)GetValue()??"无"; }
            set { SetValue(value); }
        }
        public string OverType
        {
            // Same null-to-"无" default as CancleType.
            get { return (string)GetValue()??"无"; }
            set { SetValue(value); }
        }
        public string Deposit
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        public string Enjoin
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        #endregion

        #region 病历和申请单
        public List<DocInfo> CaseDatas { get =>(List<DocInfo>) GetValue(); set => SetValue(value); }
        public DocInfo CaseItem
        {
            get { return (DocInfo)GetValue(); }
            set
            {
                // The value is stored before any reload is tried, so the selection is kept even
                // when loading its content fails.
                SetValue(value);
                // A reload happens only for a non-null item while _CanReloadCaseDoc is set.
                // Clearing the selection, or selecting while the flag is off, just stores the
                // value.
                if (value != null && _CanReloadCaseDoc)
                {
                    try
                    {
                        // Loading is null-conditional, so the reload still runs when no loading
                        // indicator is present.
                        Loading?.Show("正在重新加载病历……");
                        LoadCaseContent(value.PatientId, value.DocId);
                    }
                    catch (Exception)
                    {
                        // Any exception from LoadCaseContent is swallowed here and the setter
                        // simply returns. The caller sees no error, and the previously shown
                        // content stays.
                        return;
                    }
                    finally
                    {
                        // Runs on success and on the swallowed-exception path alike, so the
                        // indicator shown above is never left open.
                        Loading?.Hide();
                    }

                }

            }

        }
        
        public DateTime? ApplyTime { get => (DateTime?)GetValue(); set => SetValue(value); }
        #endregion

        public Dictionary<string, string> InWayList { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }

        public string InWay
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
                // Validation runs after the value is stored, so "无" is still kept but flagged
                // under the InWay property name with the message. Any other value, null included,
                // passes this check.
                Validate(() => value != "无", "请选择有效的取药方式!", nameof(InWay));

            }
        }



        public bool BtnDetailVisible { get => GetBool(); set => SetValue(value); }
    }
}
