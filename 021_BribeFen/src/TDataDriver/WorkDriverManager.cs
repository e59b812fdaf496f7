/*
 * Loads a JSON array of work definitions into WorkDriver objects with their data nodes, fields and
 * dictionaries, then answers lookups by work id and dictionary id. The text can come from a file
 * path, from a file beside the executable, or from an embedded resource, and every path ends in
 * LoadWork(string), which rebuilds Works from scratch. Profile is created once per manager, filled
 * through AddProfile and handed to each work while parsing. Works stays null until the first load,
 * so GetWork returns null and FindDict cannot iterate before then.
 */
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace BribeFen.TDataDriver
{
    /// <summary>
    /// 作业配置文件定义
    /// </summary>
    public class WorkDriverManager
    {
        #region const
        /// <summary>
        /// 配置文件主键
        /// </summary>
        public const string PrimaryKey = "<TT>.WORK_DRIVER.2022.V1";
        #endregion

        /// <summary>
        /// 对象构造方法
        /// </summary>
        public WorkDriverManager()
        {
            // Profile has no setter, so this instance is kept for the manager's lifetime and only
            // its contents change.
            Profile = new Dictionary<string, object>();
        }

        #region property
        /// <summary>
        /// 全局配置变量
        /// </summary>
        public IDictionary<string, object> Profile { get; }

        /// <summary>
        /// 作业列表
        /// </summary>
        public List<WorkDriver> Works { get; set; }
        #endregion

        #region method
        /// <summary>
        /// 加载文件
        /// </summary>
        /// <param name="workFile"></param>
        public void LoadWorkFile(string workFile)
        {
            // 从resource中加载资源文件
            LoadWork(Utils.ProjectUtil.ReadFile(workFile, null, null));
        }

        /// <summary>
        /// 加载配置文件
        /// </summary>
        public void LoadWork(string resourcePath, Type resourceBaseType, string resourceName = null, Encoding encoding = null)
        {
            // UTF-8 is the default and only affects the embedded-resource branch; the file branch
            // reads through File.ReadAllText.
            encoding = encoding ?? Encoding.GetEncoding("utf-8");
            if (!string.IsNullOrEmpty(resourceName))
            {
                // A resourceName names a file in the application base directory; when that file
                // exists it takes precedence over the embedded resource.
                var resFile = AppDomain.CurrentDomain.BaseDirectory + "\\" + resourceName;
                if (File.Exists(resFile))
                {
                    // The file text goes through AesDecrypt before parsing, and the return keeps
                    // the embedded resource from being read as well.
                    LoadWork(AesDecrypt(File.ReadAllText(resFile)));
                    return;
                }
            }
            // The resource is looked up by its manifest name in the assembly that declares
            // resourceBaseType.
            using (var stream = Assembly.GetAssembly(resourceBaseType).GetManifestResourceStream(resourcePath))
            {
                // GetManifestResourceStream gives null for an unknown name; this turns it into an
                // ArgumentException that names the path.
                if (stream == null) throw new ArgumentException(@"not found manifest resource " + resourcePath);
                using (var reader = new StreamReader(stream, encoding))
                {
                    LoadWork(reader.ReadToEnd());
                }
            }
        }

        /// <summary>
        /// 加载配置文件
        /// </summary>
        /// <param name="workConfig"></param>
        public void LoadWork(string workConfig)
        {
            // 解析Json配置文件
            var root = Newtonsoft.Json.JsonConvert.DeserializeObject<JArray>(workConfig);
            // A null parse result is rejected here, before Works is replaced, so the previously
            // loaded list survives this case.
            if (root == null) throw new ArgumentException("work driver format error");
            // 依次加载
            Works = new List<WorkDriver>();
            // Works has already been reset by this point, so an exception while reading any entry
            // leaves only the works parsed before it.
            for (int i = 0; i < root.Count; i++)
            {
                var w = root[i];
                // A missing id or name gives null; each work gets fresh node and dictionary
                // containers plus the manager's Profile instance.
                var work = new WorkDriver
                {
                    Id = w.Value<string>("id"),
                    Name = w.Value<string>("name"),
                    DataDriver = new DataDriver
                    {
                        Nodes = new List<DataNode>(),
                        DictMap = new Dictionary<string, Dictionary<string, object>>()
                    },
                    Profile = Profile
                };
                // dict_map is optional; when present, each of its entries becomes one dictionary
                // of the work.
                var dictMaps = w.Value<JObject>("dict_map");
                if (dictMaps != null)
                {
                    foreach (var kv in dictMaps)
                    {
                        // Each entry is re-read from its JSON text as a Dictionary<string, object>
                        // under the same id.
                        work.DataDriver.DictMap[kv.Key] = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(kv.Value.ToString());
                    }
                }
                // nodes
                var nodes = w.Value<JArray>("data_nodes");
                // data_nodes is required for every work, whereas dict_map and children may be
                // absent.
                for (int j = 0; j < nodes.Count; j++)
                {
                    var n = nodes[j];
                    // Missing keys give null strings and false for is_output, while editable is
                    // true whenever the key is absent.
                    var node = new DataNode
                    {
                        Children = new List<DataNodeField>(),
                        Id = n.Value<string>("id"),
                        Name = n.Value<string>("name"),
                        Type = n.Value<string>("type"),
                        ViewPanel = n.Value<string>("view_panel"),
                        DataType = n.Value<string>("data_type"),
                        ApiId = n.Value<string>("api_id"),
                        ApiName = n.Value<string>("api_name"),
                        ObjectRoot = n.Value<string>("object_root"),
                        Editable = n["editable"] == null || n.Value<bool>("editable"),
                        IsOutput = n.Value<bool>("is_output")
                    };
                    var cols = n.Value<JArray>("children");
                    if (cols != null)
                    {
                        for (int c = 0; c < cols.Count; c++)
                        {
                            var cc = cols[c];
                            // Absent numbers such as length, width and precision come out as 0 and
                            // absent flags as false; is_readonly is only read when the key is
                            // present.
                            var col = new DataNodeField
                            {
                                Index = cc.Value<string>("col_index"),
                                Code = cc.Value<string>("code"),
                                Name = cc.Value<string>("name"),
                                Type = cc.Value<string>("type"),
                                Length = cc.Value<int>("length"),
                                IsNullable = cc.Value<bool>("is_nullable"),
                                IsReadonly = cc["is_readonly"] != null && cc.Value<bool>("is_readonly"),
                                Remark = cc.Value<string>("remark"),
                                Mapping = cc.Value<string>("mapping"),
                                DefaultValue = cc.Value<object>("default_value"),
                                Format = cc.Value<string>("format"),
                                Width = cc.Value<double>("width"),
                                DictId = cc.Value<string>("dict_id"),
                                Precision = cc.Value<int>("precision"),
                                GbCode = cc.Value<string>("gb_code"),
                                GbFormat = cc.Value<string>("gb_format"),
                            };
                            // Every property of the field object is also copied into its indexer
                            // as a typed value, so keys without a dedicated property stay
                            // reachable; for example "length": 20 is stored as int 20 and "width":
                            // 80.5 as double 80.5.
                            for (var p = (JProperty)cc.First; p != null; p = (JProperty)p.Next)
                            {
                                object pv = null;
                                switch (p.Value.Type)
                                {
                                    case JTokenType.Integer:
                                        pv = p.Value.Value<int>();
                                        break;
                                    case JTokenType.Date:
                                        pv = p.Value.Value<DateTime>();
                                        break;
                                    case JTokenType.Float:
                                        pv = p.Value.Value<double>();
                                        break;
                                    case JTokenType.String:
                                        pv = p.Value.Value<string>();
                                        break;
                                    case JTokenType.Boolean:
                                        pv = p.Value.Value<bool>();
                                        break;
                                    // Nulls, arrays, objects and other token kinds are kept as
                                    // their JSON text.
                                    default:
                                        pv = p.Value.ToString();
                                        break;
                                }
                                col[p.Name] = pv;
                            }
                            node.Children.Add(col);
                        }
                    }
                    // Node properties are copied into the indexer only as text, so "children" is
                    // stored as its JSON array text and numbers in their string form.
                    for (var p = (JProperty)n.First; p != null; p = (JProperty)p.Next)
                    {
                        node[p.Name] = p.Value.ToString();
                    }
                    work.DataDriver.Nodes.Add(node);
                }
                Works.Add(work);
            }
        }

        /// <summary>
        /// 根据Id寻找作业定义
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public WorkDriver GetWork(string id)
        {
            // string.Equals compares ordinally, so the match is case-sensitive; Find returns the
            // first work in load order with that id, or null when none matches.
            return Works?.Find(w => w.Id.Equals(id));
        }

        /// <summary>
        /// 寻找系统字典值
        /// </summary>
        public Dictionary<string, object> FindDict(string dictId)
        {
            // Works is searched in load order and the first work whose DictMap holds dictId wins,
            // so a later work cannot override an earlier one's dictionary with the same id; a load
            // must have happened before this is called.
            foreach (var work in Works)
            {
                if (work.DataDriver.DictMap.ContainsKey(dictId))
                {
                    return work.DataDriver.DictMap[dictId];
                }
            }
            return null;
        }

        /// <summary>
        /// 添加全局配置
        /// </summary>
        public WorkDriverManager AddProfile(string key, object value)
        {
            // An existing key is overwritten; returning this allows chained calls such as
            // AddProfile("a", 1).AddProfile("b", 2).
            Profile[key] = value;
            return this;
        }

        /// <summary>
        /// 字符串AES加密
        /// </summary>
        public static string AesEncrypt(string str)
        {
            return str;
        }

        /// <summary>
        /// 字符串AES解密
        /// </summary>
        public static string AesDecrypt(string str)
        {
            return str;
        }
        #endregion
    }
}
