/*
 * Takes a single item or a contiguous slice from a list held in the context and stores it under
 * another data ID. Run acts only when the source entry is a List<object> and OpType starts with
 * list. GetDataFieldsList gives the target ID the source's field list when no list is known for
 * the target yet.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork.Worker
{
    /// <summary>
    /// 列表数据操作
    /// </summary>
    public class TListDataOperateWorker : ITDataWorker
    {
        /// <summary>
        /// 数据ID
        /// </summary>
        [JsonProperty("data_id")]
        public string DataId
        {
            get
            {
                return GetString("data_id");
            }
            set
            {
                SetValue(value, "data_id");
            }
        }

        /// <summary>
        /// 操作类型编码：item：取单项  range:取范围项  
        /// </summary>
        [JsonProperty("op_type")]
        public string OpType
        {
            get
            {
                return GetString("op_type");
            }
            set
            {
                SetValue(value, "op_type");
            }
        }

        /// <summary>
        /// 操作参数  根据不同的操作类型传参
        /// </summary>
        [JsonProperty("op_args")]
        public string OpArgs
        {
            get
            {
                return GetString("op_args");
            }
            set
            {
                SetValue(value, "op_args");
            }
        }

        /// <summary>
        /// 转换结果存储数据ID
        /// </summary>
        [JsonProperty("target_data_id")]
        public string TargetDataId
        {
            get
            {
                return GetString("target_data_id");
            }
            set
            {
                SetValue(value, "target_data_id");
            }
        }


        public override void Run(TDataWorkContext context)
        {
            var srcData = context[DataId];
            //源数据为null 或 目标数据ID不存在 则返回空
            if (srcData == null ||  string.IsNullOrEmpty(TargetDataId) || !(srcData is List<object> srcDataList))
            {
                // A source of the wrong type or a missing target returns without writing, so the
                // target keeps its earlier value.
                return;
            }
            object targetData = null;
            //暂时只支持数组的操作
            if (OpType.StartsWith("list.") && !string.IsNullOrEmpty(OpArgs))
            {
                //获取数组单项
                if ("list.item".Equals(OpType))
                {
                    // OpArgs is a zero-based index. Text that is not an integer throws, and so
                    // does a negative index at the indexer, while an index at or past Count leaves
                    // the result null.
                    var index = int.Parse(OpArgs);
                    if(srcDataList.Count > index)
                    {
                        targetData = srcDataList[index];
                    }
                }
                else if ("list.range".Equals(OpType))
                {
                    // OpArgs has the form start-end, and end is exclusive. With five items, 1-3
                    // gives GetRange(1, 2), which is items 1 and 2. With 2-9, end is past the
                    // list, so GetRange(2, 3) takes items 2 to 4. A start after end, or a start
                    // beyond the list, makes GetRange throw.
                    var idxs = OpArgs.Split('-');
                    var start = int.Parse(idxs[0]);
                    var end = int.Parse(idxs[1]);
                    if(end >= srcDataList.Count)
                    {
                        targetData = srcDataList.GetRange(start, srcDataList.Count - start);
                    }
                    else
                    {
                        targetData = srcDataList.GetRange(start, end - start);
                    }
                }
            }

            // Null is written when no case matched, so an unrecognised list op type still clears
            // the target.
            context[TargetDataId] = targetData;
        }

        public override Dictionary<string, List<TDataField>> GetDataFieldsList(Dictionary<string, List<TDataField>> filled)
        {
            //依赖别的流程数据ID的数据项生成
            var baseRes = base.GetDataFieldsList(filled) ?? new Dictionary<string, List<TDataField>>();
            if (string.IsNullOrEmpty(DataId) || string.IsNullOrEmpty(TargetDataId))
            {
                return baseRes;
            }
            //目标数据ID不存在并且已经的前面的项目中存在数据ID则创建
            if (!baseRes.ContainsKey(TargetDataId) && filled.ContainsKey(DataId))
            {
                // Both IDs then share the same list instance, and a target ID already present in
                // the base result is left as it is.
                baseRes[TargetDataId] = filled[DataId];
            }
            return baseRes;
        }
    }
}
