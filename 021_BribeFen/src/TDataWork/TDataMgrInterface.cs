/*
 * Describes a data-work interface of type "mgr" that keeps its settings as string values and a
 * list of commands in the base class's keyed store. Every property maps one key both for storage
 * and for JSON. RunWork picks a work by code and runs it against a caller-supplied context.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using BribeFen.Model;

namespace BribeFen.TDataWork
{
    public class TDataMgrInterface : TDataWorkInterface
    {
        public TDataMgrInterface() : base()
        {
            Type = "mgr";
            // Starts with an empty command list, so Commands is not null on a newly built object.
            Commands = new List<TDataCommand>();
        }
        [JsonProperty("selected_item_data_id")]
        public String SelectedItemDataId { get => (String)GetValue("selected_item_data_id"); set => SetValue(value, "selected_item_data_id"); }
        [JsonProperty("list_work_id")]
        public String ListWorkId { get => GetString("list_work_id"); set => SetValue(value, "list_work_id"); }
        [JsonProperty("list_search_work_id")]
        public String ListSearchWorkId { get => GetString("list_search_work_id"); set => SetValue(value, "list_search_work_id"); }
        [JsonProperty("list_search_loader_id")]
        public String ListSearchLoaderId { get => GetString("list_search_loader_id"); set => SetValue(value, "list_search_loader_id"); }
        [JsonProperty("inited_work_id")]
        public String InitedWorkId { get => GetString("inited_work_id"); set => SetValue(value, "inited_work_id"); }
        /// <summary>
        /// The list is read and written through TListByTypeNameConverter, typed on TDataCommand.
        /// </summary>
        [JsonConverter(typeof(TListByTypeNameConverter<TDataCommand>))]
        [JsonProperty("command")]
        public List<TDataCommand> Commands { get => (List<TDataCommand>)GetValue("command"); set => SetValue(value, "command"); }
        public void RunWork(String workId, TDataWorkContext context)
        {
            // Runs only the first work whose Code equals workId; when none matches, the
            // null-conditional call means nothing runs and no error is raised.
            Works.Find(w => w.Code.Equals(workId))?.Run(context);
        }
    }
}
