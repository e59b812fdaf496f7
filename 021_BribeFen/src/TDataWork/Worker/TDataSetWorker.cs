/*
 * Copies a value from one place in the work context to another. The source is the entry under
 * DataId, or a field of it when that entry is a dictionary row. The target is the entry under
 * TargetDataId, or a field of the row stored there.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork.Worker
{
    /// <summary>
    /// 数据集合
    /// </summary>
    public class TDataSetWorker : ITDataWorker
    {
        /// <summary>
        /// 数据Key
        /// </summary>
        [JsonProperty("data_id")]
        public String DataId
        {
            get { return GetString("DataId"); }
            set { SetValue(value, "DataId"); }
        }
        /// <summary>
        /// 数据字段
        /// </summary>
        [JsonProperty("data_field")]
        public String DataField
        {
            get { return GetString("DataField"); }
            set { SetValue(value, "DataField"); }
        }
        /// <summary>
        /// 目标数据Key
        /// </summary>
        [JsonProperty("target_data_id")]
        public String TargetDataId
        {
            get { return GetString("TargetDataId"); }
            set { SetValue(value, "TargetDataId"); }
        }
        /// <summary>
        /// 数据字段
        /// </summary>
        [JsonProperty("target_data_field")]
        public String TargetDataField
        {
            get { return GetString("TargetDataField"); }
            set { SetValue(value, "TargetDataField"); }
        }

        /// <inheritdoc />
        public override void Run(TDataWorkContext context)
        {
            // Without a target key there is nowhere to write, so nothing happens.
            if (String.IsNullOrEmpty(TargetDataId))
            {
                return;
            }

            var data = context[DataId];
            // If the source entry is not a dictionary, DataField is ignored and the whole entry is
            // copied.
            if (data is IDictionary<String, Object> row && !String.IsNullOrEmpty(DataField))
            {
                data = row[DataField];
            }

            if (String.IsNullOrEmpty(TargetDataField))
            {
                context[TargetDataId] = data;
            }
            else
            {
                // When the target entry is not a dictionary row, the value is dropped without
                // error.
                if (context[TargetDataId] is IDictionary<String, Object> targetDataRow)
                {
                    targetDataRow[TargetDataField] = data;
                }
            }
        }
    }
}
