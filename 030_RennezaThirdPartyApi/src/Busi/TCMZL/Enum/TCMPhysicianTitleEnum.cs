/*
 * Maps each professional technical title to its Chinese display name through Description and to a
 * three-digit code through StringValue. The codes are grouped by their first two digits: 23x is
 * physicians, 24x pharmacy, 25x nursing and 26x technicians. Within each group, the code ending in
 * 0 is the category itself and the later digits run from the most senior rank down.
 */
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Enum
{
    /// <summary>
    /// 专业技术职务代码表
    /// </summary>
    public enum TCMPhysicianTitleEnum
    {
        /// <summary>
        /// The enum's integer values follow declaration order and are separate from the codes, so
        /// HealthWorkersPhysician is 0 and Physician is 4 while its code is "234"; reordering
        /// members changes the integers but not the codes.
        /// </summary>
        [Description("卫生技术人员（医师）"), StringValue("230")]
        HealthWorkersPhysician,

        [Description("主任医师"), StringValue("231")]
        BotanicPhysician,

        [Description("副主任医师"), StringValue("232")]
        AssociateChiefPhysician,

        [Description("主治医师"), StringValue("233")]
        VisitingStaff,

        [Description("医师"), StringValue("234")]
        Physician,

        [Description("医士"), StringValue("235")]
        Feldsher,

        [Description("卫生技术人员（药剂）"), StringValue("240")]
        HealthWorkersPharmacist,

        [Description("主任药师"), StringValue("241")]
        ChiefPharmacist,

        [Description("副主任药师"), StringValue("242")]
        AssociateChiefPharmacist,

        [Description("主管药师"), StringValue("243")]
        PharmacistInCharge,

        [Description("药师"), StringValue("244")]
        Pharmacist,

        [Description("药士"), StringValue("245")]
        AssistantPharmacist,

        [Description("卫生技术人员（护理）"), StringValue("250")]
        HealthWorkersNursing,

        [Description("主任护师"), StringValue("251")]
        ChiefSuperintendentNurse,

        [Description("副主任护师"), StringValue("252")]
        CoChiefSuperintendentNurse,

        [Description("主管护师"), StringValue("253")]
        SupervisorNurse,

        [Description("护师"), StringValue("254")]
        NursePractitioner,

        [Description("护士"), StringValue("255")]
        Nurse,

        /// <summary>
        /// The technician group has no member ending in 5, so it stops at "264".
        /// </summary>
        [Description("卫生技术人员（技师）"), StringValue("260")]
        HealthWorkersTechnician,

        [Description("主任技师"), StringValue("261")]
        SeniorTechnologist,

        [Description("副主任技师"), StringValue("262")]
        AssociateChiefTechnician,

        [Description("主管技师"), StringValue("263")]
        SupervisingTechnician,

        [Description("技师"), StringValue("264")]
        Technician,
    }
}
