/*
 * Opens a modal edit dialog for one view node of a configured work. The dialog is pre-filled from
 * the worker context, and the edited values are written back into the context on submit.
 * UiThreadCall looks up the work, seeds its data driver with dictionary and items-source data, and
 * binds the node's view into the fragment panel. It then wires two callbacks: the fragment's
 * submit action runs the work, and the work's submit event copies the node's input into the
 * context and closes the dialog. A dialog that does not end with a true result marks the context
 * cancelled.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using BribeFen.TDataDriver;
using BribeFen.TDataWork;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.WDDriver.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.BribeFen;

namespace RenneZa.BribeFen.Fragments.TDataWork.Worker
{
    public class TObjectEditorWorker : ITDataWorker
    {
        /// <summary>
        /// Every configuration property reads and writes through the base class under the same key
        /// as its JSON name.
        /// </summary>
        [JsonProperty("interface_file")]
        public string InterfaceFile
        {
            get => GetString("interface_file");
            set => SetValue(value, "interface_file");
        }

        [JsonProperty("view_work_id")]
        public string ViewWorkId {
            get => GetString("view_work_id");
            set => SetValue(value,"view_work_id");
        }
        [JsonProperty("view_node_id")]
        public string ViewNodeId
        {
            get => GetString("view_node_id");
            set => SetValue(value, "view_node_id");
        }

        /// <summary>
        /// Context key of the dictionary used to pre-fill the node; DataField, when set, selects a
        /// nested dictionary inside it.
        /// </summary>
        [JsonProperty("data_id")]
        public string DataId {
            get => GetString("data_id");
            set => SetValue(value, "data_id");
        }
        [JsonProperty("data_field")]
        public string DataField
        {
            get => GetString("data_field");
            set => SetValue(value, "data_field");
        }

        /// <summary>
        /// Context key that receives the submitted node data; with TargetDataField set, the data
        /// goes into that field of the existing dictionary instead of replacing the entry.
        /// </summary>
        [JsonProperty("target_data_id")]
        public string TargetDataId {
            get => GetString("target_data_id");
            set => SetValue(value, "target_data_id");
        }
        [JsonProperty("target_data_field")]
        public string TargetDataField
        {
            get => GetString("target_data_field");
            set => SetValue(value, "target_data_field");
        }

        /// <summary>
        /// 初始字典取值:数据中心的Key
        /// </summary>
        [JsonProperty("dict_data_id")]
        public string DictDataId
        {
            get => GetString("dict_data_id");
            set => SetValue(value, "dict_data_id");
        }

        /// <summary>
        /// 获取或设置 ViewModel 的 ItemsSource 缓存（Key: NodeId, Value: 数据列表）。
        /// </summary>
        [JsonProperty("items_source_cache_json")]
        public string ItemsSourceCacheJson
        {
            get => GetString("items_source_cache_json");
            set => SetValue(value, "items_source_cache_json");
        }

        public override void Run(TDataWorkContext context)
        {
            // Invoke blocks until the modal dialog closes, so Run returns only after the context
            // has been updated or marked cancelled.
            System.Windows.Application.Current.Dispatcher.Invoke(() => UiThreadCall(context));
        }

        private void UiThreadCall(TDataWorkContext context)
        {
            var fgm = new EditFragment();
            var dialog = new FragmentDialogWindow(fgm);
            // The context entry named by InterfaceFile must hold a WorkDriverManager, or this cast
            // throws.
            var driverManager = (WorkDriverManager)context[InterfaceFile];

            var work = driverManager.GetWork(ViewWorkId);

            if (!string.IsNullOrEmpty(DictDataId))
            {
                var dictMap = (System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, object>>)context[DictDataId];
                // Entries are copied key by key, so keys already in the driver's DictMap are
                // overwritten and the rest are kept.
                foreach (var kv in dictMap)
                {
                    work.DataDriver.DictMap[kv.Key] = kv.Value;
                }
            }

            if (!string.IsNullOrEmpty(ItemsSourceCacheJson))
            {
                // The JSON maps each node id to a list of rows; a JSON null literal yields a null
                // cache and nothing is loaded.
                var cache = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>>>(ItemsSourceCacheJson);
                if (cache != null)
                {
                    foreach (var kv in cache)
                    {
                        var list = new System.Collections.Generic.List<object>();
                        if (kv.Value != null)
                        {
                            foreach (var dict in kv.Value)
                            {
                                // Each row becomes an ExpandoObject with the same keys, so the
                                // cached list holds dynamic objects; a null row list still stores
                                // an empty list for that node.
                                var expando = new System.Dynamic.ExpandoObject() as System.Collections.Generic.IDictionary<string, object>;
                                foreach (var pair in dict)
                                {
                                    expando[pair.Key] = pair.Value;
                                }
                                list.Add(expando);
                            }
                        }
                        work.DataDriver.ItemsSourceCache[kv.Key] = list;
                    }
                }
            }
            
            work.BindingView(ViewNodeId, fgm.ContentPanel)
                .InitDataDriver((node) =>
                {
                    fgm.Model.Title = node.Name;
                    var data = (IDictionary<string, object>)context[DataId];
                    if (data != null && !string.IsNullOrEmpty(DataField))
                    {
                        // With DataField set, the nested value must be a dictionary or the cast
                        // throws; a null nested value leaves the node unfilled.
                        data = (IDictionary<string, object>)data[DataField];
                    }
                    if (data != null)
                    {
                        node.FillData(data);
                    }
                }, node => node.Id.Equals(ViewNodeId));
            work.OnSubmitEvent = input =>
            {
                try
                {
                    // The submitted input is keyed by node id, and the value under ViewNodeId must
                    // be a dictionary.
                    var data = (IDictionary<string, object>)input[ViewNodeId];
                    if (!string.IsNullOrEmpty(TargetDataField))
                    {
                        ((IDictionary<string, object>)context[TargetDataId])[TargetDataField] = data;
                    }
                    else
                    {
                        context[TargetDataId] = data;
                    }
                    // Reached only when the write succeeds; any exception instead shows an
                    // internal-error message in the fragment and leaves the dialog open.
                    dialog.ResultOk();
                }
                catch (Exception e)
                {
                    fgm.Model.ShowErrorMsg("内部错误:" + e.Message, IconType.Error);
                }
            };
            fgm.ActionSubmited = (model) =>
            {
                try
                {
                    // Errors from running the work appear in an alert box rather than in the
                    // fragment.
                    work.ExcuteWork(false);
                }
                catch (Exception e)
                {
                    WdWinUtils.Alert(e.Message, "错误");
                }
            };
            // ShowDialog returns a nullable bool; both false and null count as cancellation.
            if (!dialog.ShowDialog().GetValueOrDefault())
            {
                context.IsCancel = true;
            }
        }
    }
}
