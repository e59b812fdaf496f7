/*
 * Carries one inspection-type record as reflection-keyed properties on DbAttributeBaseModel. Each
 * accessor names itself through MethodBase.GetCurrentMethod, GetName turns that into a key, and
 * the base class's GetString, GetInt or SetValue reads or writes the value under it. The
 * constructor calls InitProperty first, and each property is serialized by Newtonsoft.Json under
 * its own name.
 */
using System.Reflection;
using Newtonsoft.Json;
using RenneZa.Common;
namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 检验类型表 对象
    /// </summary>
    public class DbTestType: DbAttributeBaseModel
    {
        /// <summary>
        /// 项目Id
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get
            {
                // Every property repeats this pattern, so the reflection lookup happens on each
                // read and write; a loop over many records pays it once per field per record.
                return GetString(MethodBase.GetCurrentMethod().GetName());
            }
            set
            {
                SetValue(value, MethodBase.GetCurrentMethod().GetName());
            }
        }

 
        /// <summary>
        /// 检验类型id
        /// </summary>
        [JsonProperty]
        public string TypeId
        {
            get
            {
                return GetString(MethodBase.GetCurrentMethod().GetName());
            }
            set
            {
                SetValue(value, MethodBase.GetCurrentMethod().GetName());
            }
        }

 
        /// <summary>
        /// 医疗机构代码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get
            {
                return GetString(MethodBase.GetCurrentMethod().GetName());
            }
            set
            {
                SetValue(value, MethodBase.GetCurrentMethod().GetName());
            }
        }

 
        /// <summary>
        /// 检验类型名称
        /// </summary>
        [JsonProperty]
        public string TypeName
        {
            get
            {
                return GetString(MethodBase.GetCurrentMethod().GetName());
            }
            set
            {
                SetValue(value, MethodBase.GetCurrentMethod().GetName());
            }
        }

 
        /// <summary>
        /// 拼音简码
        /// </summary>
        [JsonProperty]
        public string PyCode
        {
            get
            {
                return GetString(MethodBase.GetCurrentMethod().GetName());
            }
            set
            {
                SetValue(value, MethodBase.GetCurrentMethod().GetName());
            }
        }

 
        /// <summary>
        /// 五笔简码
        /// </summary>
        [JsonProperty]
        public string WbCode
        {
            get
            {
                return GetString(MethodBase.GetCurrentMethod().GetName());
            }
            set
            {
                SetValue(value, MethodBase.GetCurrentMethod().GetName());
            }
        }

 
        /// <summary>
        /// 是否有效
        /// </summary>
        [JsonProperty]
        public int IsUse
        {
            get
            {
                // IsUse is the one int property here: it reads through GetInt rather than
                // GetString, and its setter passes an int to the same SetValue that the string
                // properties use.
                return GetInt(MethodBase.GetCurrentMethod().GetName());
            }
            set
            {
                SetValue(value, MethodBase.GetCurrentMethod().GetName());
            }
        }

 
        /// <summary>
        /// 构造函数
        /// </summary>
        public DbTestType()
        {
            // Calling InitProperty in the constructor means it has run before any property on the
            // new instance can be read or written.
            this.InitProperty();
        }
    }
}
