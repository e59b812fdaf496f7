using System;
using System.ComponentModel;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.ComLib.Enum
{
    /// <summary>
    ///机构类型代码
    ///1:医疗机构
    ///2:卫健委
    ///3:医保
    ///4:其他
    /// </summary>
    public enum OrgTypeEnum
    {

        /// <summary>
        ///医院
        /// </summary>
        [Description("医院")]
        [StringValue("1")]
        Hospital,

        /// <summary>
        ///卫健委
        /// </summary>
        [Description("卫健委")]
        [StringValue("2")]
        HealthcareCommission,

        /// <summary>
        ///医保
        /// </summary>
        [Description("医保")]
        [StringValue("3")]
        MedicalInsurance,

        /// <summary>
        ///其他
        /// </summary>
        [Description("其他")]
        [StringValue("4")]
        Extra
    };
}
