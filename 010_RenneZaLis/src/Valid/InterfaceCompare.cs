/*
 * Validates a mapping between an internal project code and a third-party interface's code, and
 * adds keyed properties for the comparison type, combination item code and HIS combination ID.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 检验项目第三方接口对照    TB_INTERFACE_COMPARE
    /// </summary>
    public class InterfaceCompare : DbInterfaceCompare
    {
        public override bool Validate()
        {
            // Required fields are checked in order InterfaceSource, ThirdPartyCode, CombinationId,
            // stopping at the first null or empty one; only after all three pass is the base
            // result returned.
            if (string.IsNullOrEmpty(InterfaceSource))
            {
                SetError("InterfaceSource", "对接单位标识不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(ThirdPartyCode))
            {
                SetError("ThirdPartyCode", "第三方项目编码不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CombinationId))
            {
                SetError("CombinationId", "项目编码不能为空!");
                return false;
            }
            return base.Validate(); 
        }

        /// <summary>
        /// 对照类型（第三方组合编码）
        /// </summary>
        public string CompareType { get => GetString("CompareType"); set => SetValue(value, "CompareType"); }

        /// <summary>
        /// 组合项目编码
        /// </summary>
        public string GroupItemCode { get => GetString("GroupItemCode"); set => SetValue(value, "GroupItemCode"); }

        /// <summary>
        /// HIS 组合 Id
        /// </summary>
        public string HisId { get => GetString("HisId"); set => SetValue(value, "HisId"); }
    }
}
