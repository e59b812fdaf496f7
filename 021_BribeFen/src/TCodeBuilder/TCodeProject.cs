/*
 * Holds the settings of one code-generation project that is saved as a JSON project file. These
 * are an interface definition file and interface id, the tables, an SQL file with its execution
 * projects, a template directory and files, a target directory, a database connection file and
 * free custom JSON. Each property has a snake_case JSON name and reads and writes the base-class
 * value store under a key equal to the property name.
 */
using Newtonsoft.Json;

using System.Collections.Generic;

using BribeFen.Model;

namespace BribeFen.TCodeBuilder
{
    /// <summary>
    /// TCode.Project定义类
    /// </summary>
    public class TCodeProject : TBindableModelBase
    {
        /// <summary>
        /// 文件类型过滤
        /// </summary>
        public static readonly string FileFilter = @"TCode代码生成.json 工程文件(*.json)|*.json";

        /// <summary>
        /// 对象构造方法
        /// </summary>
        public TCodeProject()
        {
            // New projects start with empty lists rather than null, so callers can add SQL
            // projects, tables and template files without checking first.
            SqlProjects = new List<TCodeSqlProject>();
            Tables = new List<TCodeTable>();
            TemplateFiles = new List<TCodeFile>();
        }

        /// <summary>
        /// 接口定义文件路径
        /// </summary>
        [JsonProperty("interface_file")]
        public string InterfaceFile
        {
            get => GetString("InterfaceFile");
            set => SetValue(value, "InterfaceFile");
        }

        /// <summary>
        /// 接口定义文件中的接口IdType.Interface
        /// </summary>
        [JsonProperty("interface_id")]
        public string InterfaceId
        {
            get => GetString("InterfaceId");
            set => SetValue(value, "InterfaceId");
        }

        /// <summary>
        /// 数据表列表
        /// </summary>
        [JsonProperty("tables")]
        public List<TCodeTable> Tables
        {
            // The getter casts the stored object back to the list type; the key passed to GetValue
            // must match the one SetValue uses, or reads would miss writes.
            get => (List<TCodeTable>)GetValue("Tables");
            set => SetValue(value, "Tables");
        }

        /// <summary>
        /// SQL文件路径
        /// </summary>
        [JsonProperty("sql_file")]
        public string SqlFile
        {
            get => GetString("SqlFile");
            set => SetValue(value, "SqlFile");
        }

        /// <summary>
        /// SQL执行工程列表
        /// </summary>
        [JsonProperty("sql_projects")]
        public List<TCodeSqlProject> SqlProjects
        {
            get => (List<TCodeSqlProject>)GetValue("SqlProjects");
            set => SetValue(value, "SqlProjects");
        }

        /// <summary>
        /// 模板目录
        /// </summary>
        [JsonProperty("template_dir")]
        public string TemplateDir
        {
            get => GetString("TemplateDir");
            set => SetValue(value, "TemplateDir");
        }

        /// <summary>
        /// 模板文件列表
        /// </summary>
        [JsonProperty("template_files")]
        public List<TCodeFile> TemplateFiles
        {
            get => (List<TCodeFile>)GetValue("TemplateFiles");
            set => SetValue(value, "TemplateFiles");
        }

        /// <summary>
        /// 目标目录
        /// </summary>
        [JsonProperty("target_dir")]
        public string TargetDir
        {
            get => GetString("TargetDir");
            set => SetValue(value, "TargetDir");
        }

        /// <summary>
        /// 数据库连接文件
        /// </summary>
        [JsonProperty("database_file")]
        public string DatabaseFile
        {
            get => GetString("DatabaseFile");
            set => SetValue(value, "DatabaseFile");
        }

        /// <summary>
        /// 自定义扩展参数
        /// </summary>
        [JsonProperty("custom_json")]
        public string CustomJson
        {
            // Kept as a raw JSON string; nothing in this class parses it.
            get => GetString("CustomJson");
            set => SetValue(value, "CustomJson");
        }
    }
}
