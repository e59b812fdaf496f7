/*
 * Modal fragment for a patient's order result: the constructor fills Model with the module id,
 * title, patient, order, optional result and a back-reference to itself before initializing, and
 * closing notifies the owner.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 皮试处理
    /// </summary>
    public partial class PiShiResultFragment : FragmentModal
    {
        public static int MODULE_ID = 804007;
        /// <summary>
        /// 关闭片段事件
        /// </summary>
        public Action<bool> ActionFragmentClosed { get; set; }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="PatientInfo">患者信息</param>
        /// <param name="selectedRow">医嘱信息</param>
        public PiShiResultFragment(ZhuYuanRegisterInfo PatientInfo, PatientYiZhuRec selectedRow, object psResult = null)
        {
            InitializeComponent();
            this.Model.ModuleId = MODULE_ID;
            this.Model.Title = "皮试结果";
            this.Model.PatientInfo = PatientInfo;
            this.Model.YzInfo = selectedRow;
            // PiShiResult stays null when the caller omits psResult.
            this.Model.PiShiResult = psResult;
            this.Model.Fragment = this;
            // Every Model property is assigned before InitData and InitCommand run.
            this.Model.InitData();
            this.Model.InitCommand();
        }
        public override void OnClosed(EventArgs e)
        {
            // Always passes true; with no handler attached, closing notifies nobody.
            ActionFragmentClosed?.Invoke(true);
        }
    }
}
