/*
 * Describes a data-work interface of type "listobj" whose settings are held in the base class's
 * keyed store as strings. Each property reads and writes one key that is also its JSON name.
 * Together they name a fields work and loader, and an edit target given by a wdm file, work and
 * node.
 */
using Newtonsoft.Json;
using System;

namespace BribeFen.TDataWork
{
    public class TListObjectMgrInterface : TDataWorkInterface
    {
        public TListObjectMgrInterface() : base()
        {
            // Set after the base constructor, so this tag is what the object carries once built.
            Type = "listobj";
        }
        [JsonProperty("fields_work_id")]
        public String FieldsWorkId { get => GetString("fields_work_id"); set => SetValue(value, "fields_work_id"); }
        [JsonProperty("fields_loader_id")]
        public String FieldsLoaderId { get => GetString("fields_loader_id"); set => SetValue(value, "fields_loader_id"); }
        [JsonProperty("edit_wdm_file")]
        public String EditWdmFile { get => GetString("edit_wdm_file"); set => SetValue(value, "edit_wdm_file"); }
        [JsonProperty("edit_wdm_work_id")]
        public String EditWdmWorkId { get => GetString("edit_wdm_work_id"); set => SetValue(value, "edit_wdm_work_id"); }
        [JsonProperty("edit_wdm_node_id")]
        public String EditWdmNodeId { get => GetString("edit_wdm_node_id"); set => SetValue(value, "edit_wdm_node_id"); }
    }
}
