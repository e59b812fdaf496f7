/*
 * View model for a modal dialog that edits an apply bill together with its patient. InitDatas
 * loads the lookup lists for the dialog's combo boxes from LisApiUtils and wires up the focus
 * command. Choosing a department through ApplyDeptItem rebuilds the doctor list from
 * HospitalDoctorDatas, so InitDatas must finish and ApplyInfo must be set before a department is
 * chosen. UpdateApplyInfo validates the patient and the bill, then sends both to the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Valid;
using RenneZa.Common.Command;
using RenneZa.Lis.Utils;
using System.Windows.Input;
using RenneZa.His.Common;

namespace RenneZa.Lis.Business.ViewModel.Child
{
    /// <summary>
    /// 申请单修改
    /// </summary>
    class UpdateApplyInfoModel : ModalViewModel
    {
        #region  属性

        /// <summary>
        /// 第一次是否加载
        /// </summary>
        public bool AddInitFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 病人信息
        /// </summary>
        public PatientInfo Patient
        {
            get { return (PatientInfo)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 申请单信息
        /// </summary>
        public ApplyBill ApplyInfo
        {
            get { return (ApplyBill)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Maps each key from LisApiUtils.OutSysTypeDatas to its value. It is filled by InitDatas
        /// and stays null if that call returns null.
        /// </summary>
        public Dictionary<Object, Object> OutSysTypeDatas
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 采样类型
        /// </summary>
        public Dictionary<Object, Object> SendTypeDatas
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public Dictionary<Object, Object> SexDatas
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 年龄单位
        /// </summary>
        public Dictionary<Object, Object> AgeUtilDatas
        {
            get { return (Dictionary<Object, Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 申请科室
        /// </summary>
        public string ApplyDeptStyle
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public List<Object> ApplyDeptDatas
        {
            get { return (List<Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Setting a non-null department clears the bill's doctor code and name and narrows
        /// ApplyDoctorDatas to that department's doctors. Setting null stores the null but leaves
        /// the doctor fields and the doctor list as they were.
        /// </summary>
        public dynamic ApplyDeptItem
        {
            get { return GetValue(); }
            set
            {
                SetValue((object)value);
                if (value != null)
                {
                    ApplyInfo.ApplyDoctor = "";
                    ApplyInfo.ApplyDoctorName = "";
                    // A doctor is kept only if the department Id equals its DeptId and its
                    // DoctorType reads "TestSource". Equals also compares types, so an int Id
                    // never matches a string DeptId. A null DoctorType gives null and is dropped.
                    ApplyDoctorDatas = HospitalDoctorDatas.FindAll(a => value.Id.Equals(a.DeptId) && "TestSource".Equals(a.DoctorType?.ToString()));
                }
            }
        }

        /// <summary>
        /// The full hospital doctor list loaded once by InitDatas. The department setter filters
        /// this list and does not reload it.
        /// </summary>
        public List<dynamic> HospitalDoctorDatas
        {
            get { return (List<dynamic>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 申请医生
        /// </summary>
        public String ApplyDoctorStyle
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public List<Object> ApplyDoctorDatas
        {
            get { return (List<Object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// ComboBoxFocus only ever sets these focus flags to true. Nothing in this class sets them
        /// back to false.
        /// </summary>
        public Boolean TestSourceFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public Boolean PatientSourceFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public Boolean SexFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public Boolean PatientAgeFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public Boolean AgeUnitFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public ICommand CommandComboBoxFocus
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }


        #endregion

        #region  方法
        /// <summary>
        /// The method is async void, so callers cannot await it. Any failure, including
        /// ToDictionary throwing on a duplicate key, jumps to the catch, and every lookup after the
        /// failing one stays unset.
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                AddInitFocus = true;
                OutSysTypeDatas = (await LisApiUtils.OutSysTypeDatas())?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
                SendTypeDatas = (await LisApiUtils.SendTypdDatas(Models.StateType.Use, false))?.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);
                var sexDatas = await LisApiUtils.SexDatas();
                // The first sex entry's Value is overwritten with "0" before the dictionary is
                // built. For example, entries {A:x, B:y} become {A:"0", B:y}.
                if (sexDatas?.Count > 0)
                    sexDatas[0].Value = "0";
                SexDatas = sexDatas?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
                AgeUtilDatas = (await LisApiUtils.AgeUnitDatas())?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
                ApplyDeptDatas = await LisApiUtils.HospitalDeptDatas();
                HospitalDoctorDatas = await LisApiUtils.HospitalDocotorDatas();
                // Starts empty so no doctor can be picked until a department is chosen.
                ApplyDoctorDatas = new List<Object>();
                ApplyDeptStyle = "itemSource";
                ApplyDoctorStyle = "itemSource2";
                // The command is created last, so it stays null if any earlier load throws.
                CommandComboBoxFocus = new ActionCommand(ComboBoxFocus, 500);
            }
            catch (Exception ee)
            {
                Messager?.Warning(ee.Message);
            }
        }

        /// <summary>
        /// Turns the command parameter's text into one focus flag. A null parameter or any
        /// unmatched text changes nothing.
        /// </summary>
        private void ComboBoxFocus(object obj)
        {
            string style = obj?.ToString();
            if ("TestSource".Equals(style))
            {
                TestSourceFocus = true;
            }
            if ("PatientSource".Equals(style))
            {
                PatientSourceFocus = true;
            }
            if ("Sex".Equals(style))
            {
                SexFocus = true;
            }
            if ("PatientAge".Equals(style))
            {
                PatientAgeFocus = true;
            }
            if ("AgeUnit".Equals(style))
            {
                AgeUnitFocus = true;
            }
        }

        #endregion 方法

        /// <summary>
        /// PatientSource is copied from the bill first, so the patient is validated with the bill's
        /// value. The patient is checked before the bill, and the first failure shows its message
        /// and returns false without calling the API. Exceptions from UpdateApplyData are not
        /// caught here, and true means only that the call finished.
        /// </summary>
        internal async System.Threading.Tasks.Task<bool> UpdateApplyInfo()
        {
            Patient.PatientSource = ApplyInfo.PatientSource;
            if (!Patient.Validate())
            {
                WdWinUtils.Alert(Patient.ErrorMessage);
                return false;
            }
            if (!ApplyInfo.Validate())
            {
                WdWinUtils.Alert(ApplyInfo.ErrorMessage);
                return false;
            }

            await LisApiUtils.UpdateApplyData(Patient, ApplyInfo);
            return true;
        }
    }
}
