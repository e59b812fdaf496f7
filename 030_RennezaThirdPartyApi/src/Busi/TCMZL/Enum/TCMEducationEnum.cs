using System;
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Enum
{
    /// <summary>
    ///文化程度编码类目表
    /// 11：博士研究生毕业
    /// 13：博士研究生肄业
    /// 14：硕士研究生毕业
    /// 16：硕士研究生肄业
    /// 21：大学本科毕业
    /// 23：大学本科肄业
    /// 31：大学专科毕业
    /// 33：大学专科肄业
    /// 41：中等专科毕业
    /// 43：中等专科肄业
    /// 44：职业高中毕业
    /// 46：职业高中肄业
    /// 47：技工学校毕业
    /// 61：普通高中毕业
    /// 71：初级毕业
    /// 81：小学毕业
    /// 90: 其他
    /// </summary>
    public enum TCMEducationEnum
    {
        /// <summary>
        ///博士研究生毕业
        /// </summary>
        [Description("博士研究生毕业")]
        [StringValue("11")]
        DoctoralCandidateGraduate,

        /// <summary>
        ///博士研究生肄业
        /// </summary>
        [Description("博士研究生肄业")]
        [StringValue("13")]
        DoctoralCandidateNonGraduate,

        /// <summary>
        ///硕士研究生毕业
        /// </summary>
        [Description("硕士研究生毕业")]
        [StringValue("14")]
        MasterDegreeCandidateGraduate,

        /// <summary>
        ///硕士研究生肄业
        /// </summary>
        [Description("硕士研究生肄业")]
        [StringValue("16")]
        MasterDegreeCandidateNonGraduate,

        /// <summary>
        ///大学本科毕业
        /// </summary>
        [Description("大学本科毕业")]
        [StringValue("21")]
        BachelorGraduate,

        /// <summary>
        ///大学本科肄业
        /// </summary>
        [Description("大学本科肄业")]
        [StringValue("23")]
        BachelorNonGraduate,

        /// <summary>
        ///大学专科毕业
        /// </summary>
        [Description("大学专科毕业")]
        [StringValue("31")]
        JuniorCollegeGraduate,

        /// <summary>
        ///大学专科肄业
        /// </summary>
        [Description("大学专科肄业")]
        [StringValue("33")]
        JuniorCollegeNonGraduate,

        /// <summary>
        ///中等专科毕业
        /// </summary>
        [Description("中等专科毕业")]
        [StringValue("41")]
        SecondarySpecializedGraduate,

        /// <summary>
        ///中等专科肄业
        /// </summary>
        [Description("中等专科肄业")]
        [StringValue("43")]
        SecondarySpecializedNonGraduate,

        /// <summary>
        ///职业高中毕业
        /// </summary>
        [Description("职业高中毕业")]
        [StringValue("44")]
        CocationalHighSchoolGraduate,

        /// <summary>
        ///职业高中肄业
        /// </summary>
        [Description("职业高中肄业")]
        [StringValue("46")]
        CocationalHighSchoolNonGraduate,

        /// <summary>
        ///技工学校毕业
        /// </summary>
        [Description("技工学校毕业")]
        [StringValue("47")]
        TechnicianTrainingGraduate,

        /// <summary>
        ///普通高中毕业
        /// </summary>
        [Description("普通高中毕业")]
        [StringValue("61")]
        TegularSeniorSecondarySchoolGraduate,

        /// <summary>
        ///初级毕业
        /// </summary>
        [Description("初级毕业")]
        [StringValue("71")]
        PrimaryGraduate,

        /// <summary>
        ///小学毕业
        /// </summary>
        [Description("小学毕业")]
        [StringValue("81")]
        ElementarySchoolGraduate,

        /// <summary>
        ///其他
        /// </summary>
        [Description("其他")]
        [StringValue("90")]
        Extra
    }
}
