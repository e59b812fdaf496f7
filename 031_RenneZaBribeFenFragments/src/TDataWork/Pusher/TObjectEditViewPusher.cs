/*
 * Binds a view control held in the work context to a work driver and feeds data into it. Push
 * moves the work onto the UI thread. There the driver is taken from the WorkDriverManager stored
 * under InterfaceFile. Dictionary maps and item sources are seeded into its data driver before
 * binding, so they are in place when InitDataDriver fills the node whose Id equals ViewNodeId. The
 * driver's submit callback writes that node's output back into the context, either at TargetDataId
 * or into one field of it. The driver can also be stored under WorkDriverId so that later steps
 * can reach it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BribeFen.TDataDriver;
using BribeFen.TDataWork;
using BribeFen.TDataWork.WorkXml;

namespace RenneZa.BribeFen.Fragments.TDataWork.Pusher
{
    public class TObjectEditViewPusher : ITDataPusher
    {
        /// <summary>
        /// 接口文件标识
        /// </summary>
        [Newtonsoft.Json.JsonProperty("interface_file")]
        public string InterfaceFile { get => GetString(WorkXmlDef.KEY_INTERFACE_FILE); set => SetValue(value, WorkXmlDef.KEY_INTERFACE_FILE); }

        /// <summary>
        /// 视图作业ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("view_work_id")]
        public string ViewWorkId { get => GetString(WorkXmlDef.KEY_VIEW_WORK_ID); set => SetValue(value, WorkXmlDef.KEY_VIEW_WORK_ID); }

        /// <summary>
        /// 视图节点ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("view_node_id")]
        public string ViewNodeId { get => GetString(WorkXmlDef.KEY_VIEW_NODE_ID); set => SetValue(value, WorkXmlDef.KEY_VIEW_NODE_ID); }

        /// <summary>
        /// 数据标识
        /// </summary>
        [Newtonsoft.Json.JsonProperty("data_id")]
        public string DataId { get => GetString(WorkXmlDef.KEY_DATA_ID); set => SetValue(value, WorkXmlDef.KEY_DATA_ID); }

        /// <summary>
        /// 数据键
        /// </summary>
        [Newtonsoft.Json.JsonProperty("data_field")]
        public string DataField { get => GetString(WorkXmlDef.KEY_DATA_FIELD); set => SetValue(value, WorkXmlDef.KEY_DATA_FIELD); }

        /// <summary>
        /// 目标数据标识
        /// </summary>
        [Newtonsoft.Json.JsonProperty("target_data_id")]
        public string TargetDataId { get => GetString(WorkXmlDef.KEY_TARGET_DATA_ID); set => SetValue(value, WorkXmlDef.KEY_TARGET_DATA_ID); }

        /// <summary>
        /// 目标数据键
        /// </summary>
        [Newtonsoft.Json.JsonProperty("target_data_field")]
        public string TargetDataField { get => GetString(WorkXmlDef.KEY_TARGET_DATA_FIELD); set => SetValue(value, WorkXmlDef.KEY_TARGET_DATA_FIELD); }

        /// <summary>
        /// 使用数据字典
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dict_data_id")]
        public string DictDataId { get => GetString(WorkXmlDef.KEY_DICT_DATA_ID); set => SetValue(value, WorkXmlDef.KEY_DICT_DATA_ID); }

        /// <summary>
        /// 使用数据源
        /// </summary>
        [Newtonsoft.Json.JsonProperty("items_source_cache_json")]
        public string ItemsSourceCacheJson { get => GetString(WorkXmlDef.KEY_ITEMS_SOURCE_CACHE_JSON); set => SetValue(value, WorkXmlDef.KEY_ITEMS_SOURCE_CACHE_JSON); }

        /// <summary>
        /// 工作驱动器ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("work_driver_id")]        
        public string WorkDriverId { get => GetString(WorkXmlDef.KEY_WORK_DRIVER_ID); set => SetValue(value, WorkXmlDef.KEY_WORK_DRIVER_ID); }

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so Push returns only after UiThreadCall has finished.
        /// An exception thrown on the UI thread surfaces here.
        /// </summary>
        public override void Push(TDataWorkContext context)
        {
            // 视图控件的初始化过程，需要在UI线程中进行，而本WorkDriver的默认线程是Work线程，因此需要将WorkDriver的工作推送到UI线程
            Application.Current.Dispatcher.Invoke(() => { UiThreadCall(context); });
        }

        private void UiThreadCall(TDataWorkContext context)
        {
            // 视图元素
            var view = context[ViewNodeId] as ContentControl;

            // The entry under InterfaceFile must be a WorkDriverManager, or the cast throws.
            global::BribeFen.TDataDriver.WorkDriver work = ((global::BribeFen.TDataDriver.WorkDriverManager)context[InterfaceFile]).GetWork(ViewWorkId);
            // 使用指定数据字典
            if (!string.IsNullOrEmpty(DictDataId))
            {
                // Each key names a dictionary, and its value is that dictionary's own key/value
                // map.
                var dict = (System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, object>>)context[DictDataId];

                foreach(var d in dict)
                {
                    // An entry with the same name already in DictMap is replaced; other entries
                    // are left as they are.
                    work.DataDriver.DictMap[d.Key] = d.Value;
                }
            }
            if (!string.IsNullOrEmpty(ItemsSourceCacheJson))
            {
                // Example: {"sex":[{"code":"1","name":"M"}]} stores a one-item list under "sex".
                // That item is an ExpandoObject with members code="1" and name="M".
                var map = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, object>>>>(ItemsSourceCacheJson);
                // A JSON literal null deserializes to null and leaves ItemsSourceCache untouched.
                if (map != null)
                {
                    foreach (var m in map)
                    {
                        List<object> items = new List<object>();
                        // A null list still stores an empty list under its key, replacing any
                        // earlier cached source.
                        if (m.Value != null)
                        {
                            foreach(var v in m.Value)
                            {
                                // Writing through the IDictionary view of an ExpandoObject adds
                                // each row key as a member of the object.
                                System.Collections.Generic.IDictionary<string, object> item = new System.Dynamic.ExpandoObject();
                                foreach (var d in v)
                                {
                                    item[d.Key] = d.Value;
                                }
                                items.Add(item);
                            }                            
                        }
                        work.DataDriver.ItemsSourceCache[m.Key] = items;
                    }
                }
            }
            // 绑定视图元素,并初始化数据驱动器
            work.BindingView(ViewNodeId, view).InitDataDriver((node) =>
            {
                // 输入数据
                var input = (System.Collections.Generic.IDictionary<string, object>)context[DataId];

                // DataField picks a nested dictionary. For example, with {"patient":{...}} under
                // DataId and DataField "patient", the node is filled from the inner dictionary.
                if (!string.IsNullOrEmpty(DataField))
                {
                    input = (System.Collections.Generic.IDictionary<string, object>)input[DataField];
                }
                // Without input, the node is left unfilled rather than failing.
                if (input != null)
                {
                    node.FillData(input);
                }
            }, (node) =>
            {
                // 过滤真正处理的实体节点   
                return node.Id.Equals(ViewNodeId);
            });

            // The submitted input is keyed by node id, and only the entry for ViewNodeId is taken
            // as output.
            work.OnSubmitEvent = (input) =>
            {
                // 输出
                var output = (System.Collections.Generic.IDictionary<string, object>)input[ViewNodeId];
                // With a target field, the context entry under TargetDataId must already be an
                // IDictionary, and the output becomes one of its fields. Otherwise the whole entry
                // is replaced by the output.
                if (!string.IsNullOrEmpty(TargetDataField))
                {
                    ((System.Collections.Generic.IDictionary<string, object>)context[TargetDataId])[TargetDataField] = output;
                }
                else {
                    context[TargetDataId] = output;
                }
            };
            if (!string.IsNullOrEmpty(WorkDriverId))
            {
                // Stores the driver itself in the context, so later steps can reach the same work
                // instance.
                context[WorkDriverId] = work;
            }
        }
    }
}
