/*
 * Describes one workstation: hospital code, display name and lookup codes, the computer's MAC
 * address, IP address and machine name, a department id and a validity flag. As in the other
 * models here, no property holds a field. Its accessors look up their own method name by
 * reflection and hand it, through GetName, to the base class's GetString, GetInt or SetValue. The
 * constructor calls InitProperty first, and Newtonsoft.Json serializes each property under its own
 * name through these accessors.
 */
using System.Reflection;
using Newtonsoft.Json;
using RenneZa.Common;
namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 工作场所表 对象
    /// </summary>
    public class DbWorkStation : DbAttributeBaseModel
    {
        /// <summary>
        /// 工作站id
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get
            {
                // GetCurrentMethod returns get_Id for this accessor, so the key depends on the
                // property name; renaming the property changes which stored value it reads.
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
        /// 工作站
        /// </summary>
        [JsonProperty]
        public string Name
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
        /// Mac地址
        /// </summary>
        [JsonProperty]
        public string Mac
        {
            get
            {
                // Mac, IpAddress and PcName are plain strings, and nothing in this class checks
                // their format before SetValue receives them.
                return GetString(MethodBase.GetCurrentMethod().GetName());
            }
            set
            {
                SetValue(value, MethodBase.GetCurrentMethod().GetName());
            }
        }

 
        /// <summary>
        /// ip
        /// </summary>
        [JsonProperty]
        public string IpAddress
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
        /// 计算机名称
        /// </summary>
        [JsonProperty]
        public string PcName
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
        /// 科室id
        /// </summary>
        [JsonProperty]
        public string DeptId
        {
            get
            {
                // DeptId is only a string id held on the workstation; nothing in this class loads
                // or checks the department it refers to.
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
                // Read with GetInt, so the flag comes back as an int, unlike the string IsUse on
                // DbTestTubeInfo.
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
        public DbWorkStation()
        {
            this.InitProperty();
        }
    }
}
