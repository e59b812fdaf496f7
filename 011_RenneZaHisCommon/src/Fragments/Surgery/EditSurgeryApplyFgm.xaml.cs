using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments.Surgery
{
    /// <summary>
    /// 手术申请编辑弹窗
    /// </summary>
    public partial class EditSurgeryApplyFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 901020;

        public EditSurgeryApplyFgm() : base()
        {
            // InitializeComponent creates Model from the XAML DataContext, so it must run before
            // Model is used here, or Model is still null.
            InitializeComponent();
            // MODULE_ID is read once here, so changing it later only affects dialogs built
            // afterwards.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            // The doctor pickers list the hospital's cached doctors, whose Id and Name are what
            // the submit check and SaveInfo read from the selected doctor objects.
            Resources["Doctors"] = HisCache.HisLocalCacheUtil.LoadDoctorList(His.his.HospitalCode);
        }

        /// <summary>
        /// 设置患者信息（新建手术时由父页面调用）
        /// </summary>
        public void SetPatientInfo(string patientId, string patientName, string patientSex, string patientAge, string bedNo, string deptName)
        {
            Model.SetPatientInfo(patientId, patientName, patientSex, patientAge, bedNo, deptName);
        }

        /// <summary>
        /// 设置已有手术数据（编辑时由父页面调用）
        /// </summary>
        public void SetExistingData(PatientSurgeryRec surgery)
        {
            Model.SetExistingData(surgery);
        }
    }
}
