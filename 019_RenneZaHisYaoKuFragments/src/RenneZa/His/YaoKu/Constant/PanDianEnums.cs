using System;
using System.ComponentModel;
using System.Reflection;

namespace RenneZa.His.YaoKu.Constant
{
    /// <summary>
    /// 盘点单状态 (YkInventoryRec.Status); the code is the number as text, "1" being the finished
    /// state the detail page guards against.
    /// </summary>
    public enum InvRecStatusEnum
    {
        正在盘点 = 0,
        已完结 = 1
    }

    /// <summary>
    /// 基础字典类型; the code is the dictionary group name given in the Description.
    /// </summary>
    public enum BaseDictTypeEnum
    {
        [Description("盘点状态")]
        盘点状态
    }

    public static class EnumCodeExtension
    {
        /// <summary>
        /// The member's Description when it has one, else its number as text.
        /// </summary>
        public static string GetCode(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var description = field?.GetCustomAttribute<DescriptionAttribute>();
            return description != null ? description.Description : Convert.ToInt64(value).ToString();
        }
    }
}
