/*
 * Defines the models for a data-work project, in which a project holds interfaces and each
 * interface holds works, plus a command-button model. It also builds project lists from JSON.
 * Every property passes its JsonProperty name as the key to the base class's GetValue/SetValue, so
 * JSON keys and stored keys match. FromFile first registers the encoding convertor in a
 * WorkDriverManager and loads the converter type list from it. It then reads the JSON array,
 * strips a fixed set of keys from each interface object, and only then deserializes the trimmed
 * text into TDataWorkProject objects.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BribeFen.Model;
using BribeFen.TDataWork.Model;
using System.Reflection;
using BribeFen.Utils;
using BribeFen.TDataDriver;
using Newtonsoft.Json.Linq;
using System.Text;

namespace BribeFen.TDataWork
{
    /// <summary>
    /// 数据接口
    /// </summary>
    public class TDataWorkInterface : TBindableModelBase
    {
        /// <summary>
        /// Every new interface starts with Type set to "interface" and an empty Works list, so
        /// Works is non-null on an object built in code.
        /// </summary>
        public TDataWorkInterface()
        {
            Type = "interface";
            Works = new List<TDataWorker>();
        }

        /// <summary>
        /// 类型，必须为interface
        /// </summary>
        [JsonProperty("type")]
        public string Type
        {
            get { return this.GetString("type"); }
            set { this.SetValue(value, "type"); }
        }

        /// <summary>
        /// 使用的数据处理者
        /// </summary>
        [JsonProperty("works")]
        public List<TDataWorker> Works
        {
            // The getter casts whatever is stored under "works", so storing anything other than a
            // List<TDataWorker> makes it throw InvalidCastException.
            get { return (List<TDataWorker>)this.GetValue("works"); }
            set { this.SetValue(value, "works"); }
        }

        /// <summary>
        /// 配置管理工具文件
        /// </summary>
        [JsonProperty("config_mgr_file")]
        public string ConfigMgrFile
        {
            get { return this.GetString("config_mgr_file"); }
            set { this.SetValue(value, "config_mgr_file"); }
        }

        /// <summary>
        /// SQL管理工具文件
        /// </summary>
        [JsonProperty("sql_mgr_file")]
        public string SqlMgrFile
        {
            get { return this.GetString("sql_mgr_file"); }
            set { this.SetValue(value, "sql_mgr_file"); }
        }

        /// <summary>
        /// 数据接口配置文件
        /// </summary>
        [JsonProperty("interface_mgr_file")]
        public string InterfaceMgrFile
        {
            get { return GetString("interface_mgr_file"); }
            set { this.SetValue(value, "interface_mgr_file"); }
        }

        /// <summary>
        /// 调试配置
        /// </summary>
        [JsonProperty("debug_conf")]
        public string DebugConfig
        {
            get { return GetString("debug_conf"); }
            set { this.SetValue(value, "debug_conf"); }
        }
    }

    /// <summary>
    /// 命令按钮
    /// </summary>
    public class TDataCommand : TBindableModelBase
    {
        public TDataCommand()
        {
            // These defaults are set before Json.NET fills the object: an image path size of 1024
            // and a png icon. JSON that carries image_path_size or icon_type overrides them.
            ImagePathSize = 1024;
            IconType = "png";
        }

        /// <summary>
        /// 类型
        /// </summary>
        [JsonProperty("type")]
        public string Type
        {
            get { return this.GetString("type"); }
            set { this.SetValue(value, "type"); }
        }

        /// <summary>
        /// 开始处理者
        /// </summary>
        [JsonProperty("start_work_id")]
        public string StartWorkId
        {
            get { return this.GetString("start_work_id"); }
            set { this.SetValue(value, "start_work_id"); }
        }

        /// <summary>
        /// 图标格式
        /// </summary>
        [JsonProperty("icon_type")]
        public string IconType
        {
            get { return this.GetString("icon_type"); }
            set { this.SetValue(value, "icon_type"); }
        }

        [JsonProperty("image_path_size")]
        public int ImagePathSize
        {
            get { return this.GetInt("image_path_size"); }
            set { this.SetValue(value, "image_path_size"); }
        }

        [JsonProperty("image_path")]
        public string ImagePath
        {
            get { return this.GetString("image_path"); }
            set { this.SetValue(value, "image_path"); }
        }

        [JsonProperty("image_padding")]
        public int ImagePadding
        {
            get { return this.GetInt("image_padding"); }
            set { this.SetValue(value, "image_padding"); }
        }
    }

    /// <summary>
    /// 数据处理项目
    /// </summary>
    public class TDataWorkProject : TNameCodeModelBase
    {
        public TDataWorkProject()
        {
            // Starting with an empty list keeps Interfaces non-null for projects built in code
            // rather than read from JSON.
            Interfaces = new List<TDataWorkInterface>();
        }

        /// <summary>
        /// 数据接口列表
        /// </summary>
        [JsonProperty("interfaces")]
        [JsonConverter(typeof(TListByTypeNameConverter<TDataWorkInterface>))]
        public List<TDataWorkInterface> Interfaces
        {
            get { return (List<TDataWorkInterface>)GetValue("interfaces"); }
            set { SetValue(value, "interfaces"); }
        }

        /// <summary>
        /// 从JSON文件编译项目
        /// </summary>
        public static List<TDataWorkProject> FromFile(string file, System.Type resourceAssembly = null, string resourceFile = null)
        {
            // 载入编译库
            WorkDriverManager manager = new WorkDriverManager();
            // Loads the BribeFen assembly by name and registers its TEncodingConvertor type under
            // the work name "conv". The converter type list is then loaded from the dictionary the
            // manager returns for "conv", so LoadWork must come before FindDict. Both steps run
            // before any JSON is read.
            Assembly ass = Assembly.Load("BribeFen");
            manager.LoadWork("conv", ass.GetType("BribeFen.TDataWork.TEncodingConvertor"), "", Encoding.UTF8);
            BribeFen.Model.TConverterTypeList.Load(manager.FindDict("conv"), true);

            // 读取
            string jsonText = ProjectUtil.ReadFile(file, resourceAssembly, resourceFile);
            // The text must be a JSON array. Each element is cast to JObject, so an element that
            // is not an object throws InvalidCastException.
            JArray jArray = JsonConvert.DeserializeObject<JArray>(jsonText);
            for(int i = 0; i < jArray.Count; i++)
            {
                // 移除接口列表
                JArray itfArray = ((JObject)(jArray[i])).Value<JArray>("interfaces");
                // A project with no "interfaces" array is passed through without changes.
                if (itfArray == null)
                    continue;
                for (int j = 0; j < itfArray.Count; j++)
                {
                    JObject itfObj = (JObject)itfArray[j];
                    // Each interface object loses these eight keys. As a result, ConfigMgrFile,
                    // SqlMgrFile, InterfaceMgrFile and DebugConfig are never set from JSON. The
                    // "works" and "type" keys are not removed, so Works and Type are still
                    // deserialized.
                    itfObj.Remove("conf");
                    itfObj.Remove("loaders");
                    itfObj.Remove("workers");
                    itfObj.Remove("pushers");
                    itfObj.Remove("config_mgr_file");
                    itfObj.Remove("sql_mgr_file");
                    itfObj.Remove("interface_mgr_file");
                    itfObj.Remove("debug_conf");
                }
            }

            // The trimmed array is turned back into text and deserialized into the project list.
            // Each project's interfaces are read through the TListByTypeNameConverter declared on
            // Interfaces.
            return JsonConvert.DeserializeObject<List<TDataWorkProject>>(jArray.ToString());
        }
    }

    /// <summary>
    /// 列选择器
    /// </summary>
    public class TTableColumnSelector : TDataWorkObjectBase
    {
        public TTableColumnSelector()
        {
        }
    }
}
