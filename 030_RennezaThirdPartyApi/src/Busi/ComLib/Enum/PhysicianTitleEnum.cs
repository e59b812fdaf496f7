using System;
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.ComLib.Enum
{
    /// <summary>
    ///专业技术职务代码类目表
    /// 230：卫生技术人员（医师）
    /// 231：主任医师
    /// 232：副主任医师
    /// 233：主治医师
    /// 234：医师
    /// 235：医士
    /// 240：卫生技术人员（药剂）
    /// 241：主任药师
    /// 242：副主任药师
    /// 243：主管药师
    /// 244：药师
    /// 245：药士
    /// 250 ：卫生技术人员（护理）
    /// 251：主任护师
    /// 252：副主任护师
    /// 253：主管护师
    /// 254：护师
    /// 255：护士
    /// 260 ：卫生技术人员（技师）
    /// 261：主任技师
    /// 262：副主任技师
    /// 263：主管技师
    /// 264：技师
    /// </summary>
    public enum PhysicianTitleEnum
    {
        /// <summary>
        ///卫生技术人员（医师）
        /// </summary>
        [Description("卫生技术人员（医师）")]
        [StringValue("230")]
        HealthWorkersPhysician,

        /// <summary>
        ///主任医师
        /// </summary>
        [Description("主任医师")]
        [StringValue("231")]
        BotanicPhysician,

        /// <summary>
        ///副主任医师
        /// </summary>
        [Description("副主任医师")]
        [StringValue("232")]
        AssociateChiefPhysician,

        /// <summary>
        ///主治医师
        /// </summary>
        [Description("主治医师")]
        [StringValue("233")]
        VisitingStaff,

        /// <summary>
        ///医师
        /// </summary>
        [Description("医师")]
        [StringValue("234")]
        Physician,

        /// <summary>
        ///医士
        /// </summary>
        [Description("医士")]
        [StringValue("235")]
        Feldsher,

        /// <summary>
        ///卫生技术人员（药剂）
        /// </summary>
        [Description("卫生技术人员（药剂）")]
        [StringValue("240")]
        HealthWorkersPharmacist,

        /// <summary>
        ///主任药师
        /// </summary>
        [Description("主任药师")]
        [StringValue("241")]
        ChiefPharmacist,

        /// <summary>
        ///副主任药师
        /// </summary>
        [Description("副主任药师")]
        [StringValue("242")]
        AssociateChiefPharmacist,

        /// <summary>
        ///主管药师
        /// </summary>
        [Description("主管药师")]
        [StringValue("243")]
        PharmacistInCharge,

        /// <summary>
        ///药师
        /// </summary>
        [Description("药师")]
        [StringValue("244")]
        Pharmacist,

        /// <summary>
        ///药士
        /// </summary>
        [Description("药士")]
        [StringValue("245")]
        AssistantPharmacist,

        /// <summary>
        ///卫生技术人员（护理）
        /// </summary>
        [Description("卫生技术人员（护理）")]
        [StringValue("250")]
        HealthWorkersNursing,

        /// <summary>
        ///主任护师
        /// </summary>
        [Description("主任护师")]
        [StringValue("251")]
        ChiefSuperintendentNurse,

        /// <summary>
        ///副主任护师
        /// </summary>
        [Description("副主任护师")]
        [StringValue("252")]
        CoChiefSuperintendentNurse,

        /// <summary>
        ///主管护师
        /// </summary>
        [Description("主管护师")]
        [StringValue("253")]
        SupervisorNurse,

        /// <summary>
        ///护师
        /// </summary>
        [Description("护师")]
        [StringValue("254")]
        NursePractitioner,

        /// <summary>
        ///护士
        /// </summary>
        [Description("护士")]
        [StringValue("255")]
        Nurse,

        /// <summary>
        ///卫生技术人员（技师）
        /// </summary>
        [Description("卫生技术人员（技师）")]
        [StringValue("260")]
        HealthWorkersTechnician,

        /// <summary>
        ///主任技师
        /// </summary>
        [Description("主任技师")]
        [StringValue("261")]
        SeniorTechnologist,

        /// <summary>
        ///副主任技师
        /// </summary>
        [Description("副主任技师")]
        [StringValue("262")]
        AssociateChiefTechnician,

        /// <summary>
        ///主管技师
        /// </summary>
        [Description("主管技师")]
        [StringValue("263")]
        SupervisingTechnician,

        /// <summary>
        ///技师
        /// </summary>
        [Description("技师")]
        [StringValue("264")]
        Technician
    }
}
