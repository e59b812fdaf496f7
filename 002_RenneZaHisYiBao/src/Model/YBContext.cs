using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Model {
    /// <summary>
    /// 医保上下文
    /// </summary>
    public class YBContext : Dictionary<string, object> {

        /// <summary>
        /// Key of the flag "1"/"0": the visit is a self-registered (non-local) insurance one.
        /// </summary>
        public const string KEY_SELF_REGISTER = "SelfRegister";

        /// <summary>
        /// Keys of a Guizhou (Yinhai) patient's extra fields the plug-in reads: the non-local insurance
        /// class, discharge dept code, ID number, admission number and operator id; each holds its own
        /// name (this build's choice).
        /// </summary>
        public const string Key_IsNonlocal = "Key_IsNonlocal";
        public const string Key_CYKSBM = "Key_CYKSBM";
        public const string Key_SFZHM = "Key_SFZHM";
        public const string Key_ZhuYuanNo = "Key_ZhuYuanNo";
        public const string Key_OptId = "Key_OptId";

        /// <summary>Key of the patient's input source (YBBaseCommon.INPUT_SOURCE_A / _Q).</summary>
        public const string KeySource = "KeySource";

        /// <summary>
        /// Key of the flag "1"/"0": the patient whose costs are uploaded is an outpatient (set by the
        /// Guizhou cost builder, read back to pick its builder; holds its own name, this build's choice).
        /// </summary>
        public const string YB_Key_Patient_IsOut = "YB_Key_Patient_IsOut";

        /// <summary>
        /// 医保服务实例
        /// </summary>
        public YBService Service { get; internal set; }

        /// <summary>
        /// 接收额外输入参数。
        /// </summary>
        public Dictionary<string, object> Input { get; set; }

        /// <summary>
        /// 存储计算后输出结果。
        /// </summary>
        public Dictionary<string, object> Output { get; set; }

        /// <summary>
        /// 存储计算中产生临时变量。
        /// </summary>
        public Dictionary<YBDataProperty, object> Data { get; set; }

        public Exception Exception { get; set; }

        public YBStatus YBStatus { get; set; }


        /// <summary>
        /// Input, Output and Data start empty, not null, so the lookups below can call ContainsKey
        /// directly.
        /// </summary>
        public YBContext() {
            this.Input = new Dictionary<string, object>();
            this.Output = new Dictionary<string, object>();
            this.Data = new Dictionary<YBDataProperty, object>();
        }


        /// <summary>
        /// 消息处理器
        /// </summary>
        public IYbProcessMessage Messager { get; set; }

        public void SetData(YBDataProperty key, object value) {
            this.Data[key] = value;
        }

        /// <summary>
        /// A missing key returns default(T), such as null or 0, which looks the same as a stored
        /// default. The cast unboxes exactly, so an int stored here and read as GetData&lt;long&gt;
        /// throws InvalidCastException.
        /// </summary>
        public T GetData<T>(YBDataProperty key) {
            if (this.Data.ContainsKey(key))
                return (T)this.Data[key];
            return default(T);
        }

        /// <summary>
        /// The key is the enum member's name, so renaming an InputProperty or OutputProperty member
        /// orphans values stored under the old name.
        /// </summary>
        public object GetInput(InputProperty key) {
            if (this.Input.ContainsKey(key.ToString()))
                return this.Input[key.ToString()];
            return null;
        }


        public YBContext SetOutput(OutputProperty key, object value) {
            this.Output[key.ToString()] = value;
            return this;
        }

        public object GetOutput(OutputProperty key) {
            if (this.Output.ContainsKey(key.ToString()))
                return this.Output[key.ToString()];
            return null;
        }

        public YBContext SetInput(InputProperty key, object value) {
            this.Input[key.ToString()] = value;
            return this;
        }

    }




}
