/*
 * Holds the bindable properties of an outpatient registration view model, each kept in the base
 * class's store by name through GetValue and SetValue. Most properties only store a value. A few
 * setters trigger follow-up work: choosing a department refreshes the doctor list, blanking the
 * department text clears the department, and choosing a fare item redisplays the fare. Choosing a
 * registration type re-evaluates IsEditYLZH, calls LoadMzlx and adjusts the diagnosis. Setters for
 * names listed in requiredFeilds also run an empty-value validation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.Calling.Core.Model;
using Newtonsoft.Json;
using RenneZa.Admin;
using System.Windows.Controls;
using RenneZa.His.Common.Fragments;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Util;
using RenneZa.ThirdParty.Api;
using RenneZa.Admin.Fragments;
using RenneZa.Common;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// The value is stored before validation runs. A row without a DepartmentId member throws
        /// at run time, because the access is dynamic.
        /// </summary>
        [Validate]
        public dynamic SelectedDept//科室
        {
            get { return GetValue("SelectedDept"); }
            set
            {
                SetValue(value, "SelectedDept");
                if (requiredFeilds.Contains("SelectedDept")) Validate(() => value != null, "不能为空", "SelectedDept");
                // A null department leaves DeptDoctorParam and the doctor list at their previous values.
                if (value != null)
                {
                    // The doctor lookup is filtered by this department (its rows carry DepartmentId/DepartmentName):
                    // the doctor list holds the cached doctors of the department, as other pages pick a department's doctors.
                    DeptDoctorParam = value.DepartmentId.ToString();
                    // DepartmentId is converted to long so it can be compared with each doctor's
                    // DeptCode. For example, a DepartmentId of 12 keeps doctors whose DeptCode is
                    // 12.
                    long deptId = RenneZa.Common.Util.NumberUtil.ToLong(value.DepartmentId);
                    // The cache is read by hospital code, and only rows with IsDoctor equal to 1
                    // are kept. If the cache returns null, DoctorList becomes null through the ?.
                    // operator.
                    DoctorList = RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadDoctorList(RenneZa.His.Common.His.his.HospitalCode)?
                        .FindAll(d => d.DeptCode == deptId && d.IsDoctor == 1).ToList<dynamic>();
                }
            }
        }
        /// <summary>
        /// Blank or whitespace text sets SelectedDept to null, which can raise its required-field
        /// error but leaves the doctor list unchanged.
        /// </summary>
        public string DeptText//科室
        {
            get { return GetString("DeptText"); }
            set
            {
                SetValue(value, "DeptText");
                if (string.IsNullOrWhiteSpace(value)) SelectedDept = null;
            }

        }



        /// <summary>
        /// The SelectedDept setter replaces this whole list; items are not edited in place.
        /// </summary>
        public List<dynamic> DoctorList//医生列表
        { get { return (List<dynamic>)GetValue("DoctorList"); } set { SetValue(value, "DoctorList"); } }

        /// <summary>
        /// Follows the same pattern as SelectedDept: store the value, then validate non-null only
        /// when the field is required.
        /// </summary>
        [Validate]
        public dynamic SelectedDoctor//医生
        {
            get { return GetValue("SelectedDoctor"); }
            set
            {
                SetValue(value, "SelectedDoctor");
                if (requiredFeilds.Contains("SelectedDoctor")) Validate(() => value != null, "不能为空", "SelectedDoctor");
            }
        }

        /// <summary>
        /// Holds the selected department's DepartmentId as a string and is updated only when a
        /// non-null department is chosen.
        /// </summary>
        public string DeptDoctorParam
        {
            get { return GetString("DeptDoctorParam"); }
            set { SetValue(value, "DeptDoctorParam"); }
        }

        public string DoctorText//医生
        { get { return GetString("DoctorText"); } set { SetValue(value, "DoctorText"); } }

        public string DoctorServiceId//医生
        { get { return GetString("DoctorServiceId"); } set { SetValue(value, "DoctorServiceId"); } }


        public string DoctorSqlParam//挂号条件查询
        { get { return GetString("DoctorSqlParam"); } set { SetValue(value, "DoctorSqlParam"); } }
        public List<MzRegisterInfo> MzRegisterList //挂号列表
        { get { return (List<MzRegisterInfo>)GetValue("MzRegisterList"); } set { SetValue(value, "MzRegisterList"); } }
        public MzRegisterInfo MzRegisterItem //查询挂号列表获取当前信息
        { get { return (MzRegisterInfo)GetValue("MzRegisterItem"); } set { SetValue(value, "MzRegisterItem"); } }

        public Dictionary<dynamic, dynamic> MzDgvBrlx //挂号缓存时挂号类型动态加载
        { get { return (Dictionary<dynamic, dynamic>)GetValue("MzDgvBrlx"); } set { SetValue(value, "MzDgvBrlx"); } }


        public List<GyDictZtInfo> RegisterFareItemList //挂号费列表
        { get { return (List<GyDictZtInfo>)GetValue("RegisterFareItemList"); } set { SetValue(value, "RegisterFareItemList"); } }
        /// <summary>
        /// ShowRegisterFare runs after the value is stored, so it reads the new item; it also runs
        /// when the item is set to null.
        /// </summary>
        public GyDictZtInfo RegisterFareItem
        {
            get { return (GyDictZtInfo)GetValue("RegisterFareItem"); }
            set
            {
                SetValue(value, "RegisterFareItem");
                ShowRegisterFare();
            }
        }//挂号费
        public ObservableCollection<dynamic> RegisterFareDetailList //挂号明细
        { get { return (ObservableCollection<dynamic>)GetValue("RegisterFareDetailList"); } set { SetValue(value, "RegisterFareDetailList"); } }

        public string ShowUIMsg //提交按钮点击时的提示消息
        { get { return GetString("ShowUIMsg"); } set { SetValue(value, "ShowUIMsg"); } }


        public bool RBtnResister //首次挂号
        { get { return GetBool("RBtnResister"); } set { SetValue(value, "RBtnResister"); } }
        public bool RBtnReResister //门诊复诊
        { get { return GetBool("RBtnReResister"); } set { SetValue(value, "RBtnReResister"); } }
        public bool RBtnEditInfo //修改病人信息
        { get { return GetBool("RBtnEditInfo"); } set { SetValue(value, "RBtnEditInfo"); } }
        /// <summary>
        /// A blank value is stored but skips all follow-up work. A non-numeric value makes
        /// int.Parse throw after the value has already been stored.
        /// </summary>
        public string SelBrlxValue //挂号类型
        {
            get { return GetString("SelBrlxValue"); }
            set
            {
                SetValue(value, "SelBrlxValue");
                if (!string.IsNullOrWhiteSpace(value))
                {
                    int id = int.Parse(value);
                    // IsEditYLZH is true only when system parameter SYS_PA_100365 returns "0" and
                    // the type is not one that YBCommUtil treats as a YbPatient. Calling Equals on
                    // the literal "0" avoids an exception if the parameter comes back null.
                    IsEditYLZH = "0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100365, "", false)) && !YBCommUtil.IsYbPatient(id);
                    LoadMzlx(int.Parse(value));
                    // If the diagnosis is empty and the type is a YbPatient, a diagnosis is
                    // initialised. If the type is not a YbPatient, the diagnosis is cleared only
                    // when it still equals DefaultICDCode, so a code the user picked survives the
                    // type change.
                    if (string.IsNullOrEmpty(ICDCode) && YBCommUtil.IsYbPatient(id))
                    {
                        InitDiagnotis();
                    }
                    else if (!YBCommUtil.IsYbPatient(id) && DefaultICDCode == ICDCode)
                    {
                        ICDName = null;
                        // Clearing the code goes through its setter, so a required ICDCode is
                        // flagged as empty right away.
                        ICDCode = null;
                    }
                }
            }
        }
        public string AddressSqlParam
        {
            get { return GetString("AddressSqlParam"); }
            set { SetValue(value, "AddressSqlParam"); }
        }

        public bool IsNonlocalYb //异地医保
        {
            get { return GetBool("IsNonlocalYb"); }
            set { SetValue(value, "IsNonlocalYb"); }
        }

        public bool IsShowNonlocalYb //是否显示异地医保
        {
            get { return GetBool("IsShowNonlocalYb"); }
            set { SetValue(value, "IsShowNonlocalYb"); }
        }

        public bool IsEditYLZH //是否显示医疗证号
        {
            get { return GetBool("IsEditYLZH"); }
            set { SetValue(value, "IsEditYLZH"); }
        }

        public string IllnessItemStyle //嵌套模板样式
        {
            get { return GetString("IllnessItemStyle"); }
            set { SetValue(value, "IllnessItemStyle"); }
        }

        public string ICDName //诊断名称
        {
            get { return GetString("ICDName"); }
            set { SetValue(value, "ICDName"); }
        }

        /// <summary>
        /// The check uses IsNullOrEmpty, so a whitespace-only code passes validation.
        /// </summary>
        [Validate]
        public string ICDCode //诊断代码
        {
            get { return GetString("ICDCode"); }
            set
            {
                SetValue(value, "ICDCode");
                if (requiredFeilds.Contains("ICDCode")) Validate(() => !string.IsNullOrEmpty(value), "不能为空", "ICDCode");
            }
        }

        /// <summary>
        /// Used only for comparison in SelBrlxValue, to tell an automatically filled diagnosis
        /// apart from one the user chose.
        /// </summary>
        public string DefaultICDCode { get { return GetString("DefaultICDCode"); } set { SetValue(value, "DefaultICDCode"); } }

        public List<dynamic> IllnessDatas //病种
        {
            get { return (List<dynamic>)GetValue("IllnessDatas"); }
            set { SetValue(value, "IllnessDatas"); }
        }
    }
}
