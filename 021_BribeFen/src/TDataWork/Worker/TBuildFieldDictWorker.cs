/*
 * Turns the field list the context holds for one data id into a code-to-name dictionary. It stores
 * that dictionary in the context under a second id, where later components can read it.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork.Worker
{
    /// <summary>
    /// 构建字段字典
    /// </summary>
    public class TBuildFieldDictWorker : ITDataWorker
    {
        /// <summary>
        /// 数据ID
        /// </summary>
        [JsonProperty("data_id")]
        public string DataId
        {
            get { return GetString("data_id"); }
            set { this.SetValue(value, "data_id"); }
        }

        /// <summary>
        /// 字段字典数据ID
        /// </summary>
        [JsonProperty("field_dict_data_id")]
        public string FieldDictDataId
        {
            get { return this.GetString("field_dict_data_id"); }
            set { this.SetValue(value, "field_dict_data_id"); }
        }

        /// <summary>
        /// 运行
        /// </summary>
        public override void Run(TDataWorkContext context)
        {
            // Both ids are required. If either is null or empty, the context is left untouched.
            if(string.IsNullOrEmpty(DataId) || string.IsNullOrEmpty(FieldDictDataId))
            {
                return;
            }

            List<TDataField> fields = context.GetDataFields(DataId);
            Dictionary<string, object> fieldDict = new Dictionary<string, object>();
            // Fields with an empty code are skipped, and a repeated code keeps the last name.
            // Example: fields (id, Number), (empty, X) and (id, Key) give {id: Key}.
            foreach (var fd in fields.Where(fd => !string.IsNullOrEmpty(fd.Code)))
            {
                fieldDict[fd.Code] = fd.Name;
            }

            context[FieldDictDataId] = fieldDict;
        }
    }
}
