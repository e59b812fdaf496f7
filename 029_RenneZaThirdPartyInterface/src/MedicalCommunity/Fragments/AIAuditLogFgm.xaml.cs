/*
 * Shows the prescription-audit opinion list. The patient constructor chains to the parameterless
 * one, so the view, window and title are set before PatientInfo is stored and Model.InitData loads
 * the data.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Fragments
{
    /// <summary>
    /// 审方意见查看
    /// </summary>
    public partial class AIAuditLogFgm : FragmentList
    {
        /// <summary>
        /// 审方意见查看
        /// </summary>
        public AIAuditLogFgm()
        {
            this.InitializeComponent();
            Model.Window = this;
            Model.Title = "审方意见查看";
        }

        /// <summary>
        /// 审方意见查看
        /// </summary>
        public AIAuditLogFgm(object PatientInfo):this()
        {
            Model.PatientInfo = PatientInfo;
            Model.InitData();
        }
    }
}
