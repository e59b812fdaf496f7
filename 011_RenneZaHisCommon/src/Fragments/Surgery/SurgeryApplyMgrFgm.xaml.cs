/*
 * Code-behind for the surgery application management fragment, which fills its Model with a title,
 * a module id and a reference back to itself. Init stores the patient id and then loads that
 * patient's data. SetPreviewMode sets the model's preview flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Controls;

namespace RenneZa.His.Common.Fragments.Surgery
{
    /// <summary>
    /// 手术申请管理界面
    /// </summary>
    public partial class SurgeryApplyMgrFgm : FragmentList
    {
        public SurgeryApplyMgrFgm()
        {
            InitializeComponent();
            Model.ModuleId = -1;
            Model.Fragment = this;
            Model.Title = "手术申请单管理";
        }

        /// <summary>
        /// 打开碎片页面初始化
        /// </summary>
        /// <param name="patientId"></param>
        public void Init(Int64 patientId)
        {
            Model.PatientId = patientId;
            Model.LoadData();
        }

        /// <summary>
        /// 设置预览
        /// </summary>
        public void SetPreviewMode(bool isPreview = false)
        {
            // The flag is stored negated: passing true sets IsPreview to false, and calling with
            // the default false sets it to true.
            Model.IsPreview = !isPreview;
        }
    }
}
