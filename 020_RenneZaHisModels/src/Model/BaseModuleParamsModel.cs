/*
 * Adds three string values to the module parameter record, and each one reads and writes the
 * inherited keyed store under a key that is spelled the same as its property name.
 */
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.Model
{
    public class BaseModuleParamsModel:BaseModuleParams
    {
        public string DefaultValue { get { return GetString("DefaultValue"); } set { SetValue(value, "DefaultValue"); } }
        /// <summary>
        /// 当前院区参数值
        /// </summary>
        public string HospValue { get { return GetString("HospValue"); } set { SetValue(value, "HospValue"); } }
        public string DefaultRemark { get { return GetString("DefaultRemark"); } set { SetValue(value, "DefaultRemark"); } }
    }
}
