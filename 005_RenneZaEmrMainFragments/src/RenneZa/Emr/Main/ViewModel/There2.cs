/*
 * Gathers the fixed strings that name kinds of record unit, the property keys such units carry,
 * reserved unit ids and code-system codes, so callers compare against shared constants instead of
 * repeating literals. The Properties part gives access to the assembly's embedded resources
 * through a lazily created ResourceManager with an optional culture override. It also reaches
 * application settings through one shared, synchronized Settings instance.
 */
using Newtonsoft.Json;
using System.Windows;

namespace RenneZa.Emr.Main.ViewModel
{
    /// <summary>
    /// 病历单元类型名称常量
    /// </summary>
    public class WDDeType
    {

        /// <summary>
        /// 关键词类型，采集时病历内容从相应界面提取
        /// </summary>
        public const string Macro = "MACRO";

        /// <summary>
        /// 流水类型，病历内容自动从所有质控成功的相同类型病历合并
        /// </summary>
        public const string Runtime = "RUNTIME";

        /// <summary>
        /// 记录类型，一条记录的内容作为病历，以后动态结构化写法
        /// </summary>
        public const string Struct = "STRUCT";

        /// <summary>
        /// 公式求值类型
        /// </summary>
        public const string Equation = "EQUATION";
    }

    /// <summary>
    /// 病历单元属性名称常量
    /// </summary>
    public class WDDeProp
    {

        /// <summary>
        /// Each property name is an upper-case key string with underscores; code that reads or
        /// writes a unit's properties must use exactly these spellings, because string comparison
        /// treats another casing as a different key.
        /// </summary>
        public const string HospCode = "HOSP_CODE";
        public const string PatientCode = "PATIENT_CODE";
        public const string PatientId = "PATIENT_ID";
        public const string DocId = "DOC_ID";
        public const string UserId = "USER_ID";
        public const string UserName = "USER_NAME";
        public const string CreateTime = "CREATE_TIME";
        public const string WdCode = "WD_CODE";
        public const string EqTable = "EQ_TABLE";
        public const string EqFunc = "EQ_FUNC";
        public const string EqCells = "EQ_CELLS";
        public const string CodeSystem = "CODE_SYSTEM";
    }

    /// <summary>
    /// 病历单元ID常量
    /// </summary>
    public class WDDeIds
    {

        /// <summary>
        /// 记录出入转科的病人流水
        /// </summary>
        public const string DE_GROUP_BING_CHENG = "P_2";
        /// <summary>
        /// 记录用户在线状态的用户流水
        /// </summary>
        public const string DE_GROUP_USER = "P_1";

    }


    /// <summary>
    /// Unlike the upper-case keys above, these two codes are lower-case with underscores, so
    /// comparisons against stored codes must keep that form.
    /// </summary>
    public class WdCodeSystemCodes
    {

        /// <summary>
        /// 检验，检查类型的单元，如24小时入出总量，危急值
        /// </summary>
        public const string REF_DE_SYS_CODE = "wd_case";

        /// <summary>
        /// 诊断单元标签使用的字典代码
        /// </summary>
        public const string DIAG_DE_SYS_CODE = "wd_sys_diag_tag";
    }
}

namespace RenneZa.Emr.Main.Properties
{

    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        /// <summary>
        /// Both fields are static, so the resource manager and the culture override are shared by
        /// every user of this class in the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is created on first access and then reused; its base name must match
                // the embedded resource name in this assembly, or lookups cannot locate the
                // resources.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RenneZa.Emr.Main.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Culture starts as null, and a null culture leaves resource lookups to
                // ResourceManager's own rule of using the current thread's CurrentUICulture.
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}

namespace RenneZa.Emr.Main.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        /// <summary>
        /// Synchronized wraps the single Settings object so that Default, which every caller
        /// shares, can be read and changed from several threads; the object is created once, when
        /// the class is first used.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}
