/*
 * Holds one tube record as properties that keep no fields of their own: each get or set forwards
 * to the base model's GetString or SetValue. Each accessor builds its storage key at run time from
 * its own method name through MethodBase.GetCurrentMethod and GetName, so renaming a property
 * changes the key it reads and writes. The constructor calls InitProperty first. Newtonsoft.Json
 * serializes every marked property under its own name, through these same accessors.
 */
using System.Reflection;
using Newtonsoft.Json;
using RenneZa.Common;
namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 管子 对象
    /// </summary>
    public class DbTestTubeInfo : DbAttributeBaseModel
    {
        /// <summary>
        /// Id
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get
            {
                // GetCurrentMethod here returns the get accessor itself (get_Id). GetName turns
                // that into the key passed to GetString, so the result is whatever the base model
                // holds under that key.
                return GetString(MethodBase.GetCurrentMethod().GetName());
            }
            set
            {
                // The setter passes set_Id through GetName, so a read and a write of Id only meet
                // if GetName yields the same key for both accessors of one property.
                SetValue(value, MethodBase.GetCurrentMethod().GetName());
            }
        }

 
        /// <summary>
        /// HospitalCode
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
        /// 管名称
        /// </summary>
        [JsonProperty]
        public string TubeName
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
        /// 规格
        /// </summary>
        [JsonProperty]
        public string Specification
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
        /// 添加剂
        /// </summary>
        [JsonProperty]
        public string Additive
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
        /// 采血量
        /// </summary>
        [JsonProperty]
        public string CollectQuantity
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
        /// rgb颜色(十进制)
        /// </summary>
        [JsonProperty]
        public string Rgb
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
        [IntTypeValue]
        [JsonProperty]
        public string IsUse
        {
            get
            {
                // Despite the IntTypeValue mark, this accessor reads through GetString, so callers
                // get the flag as text; DbTestType and DbWorkStation declare IsUse as int and read
                // it with GetInt.
                return GetString(MethodBase.GetCurrentMethod().GetName());
            }
            set
            {
                SetValue(value, MethodBase.GetCurrentMethod().GetName());
            }
        }

 
        /// <summary>
        /// 构造函数
        /// </summary>
        public DbTestTubeInfo()
        {
            // InitProperty runs once per instance, during construction, so it has finished before
            // any accessor can be called; Newtonsoft's use of this public parameterless
            // constructor runs it too.
            this.InitProperty();
        }
    }
}
