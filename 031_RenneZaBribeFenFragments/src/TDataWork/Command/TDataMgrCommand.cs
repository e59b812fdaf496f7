/*
 * A data command whose settings are read and written through the base class's value store and
 * serialize under the JSON names shown on each property.
 */
using Newtonsoft.Json;
using BribeFen.TDataWork;

namespace RenneZa.BribeFen.Fragments.TDataWork.Command
{
    public class TDataMgrCommand : TDataCommand
    {
        public TDataMgrCommand() : base()
        {
            // Both flags start as true for a new command until configuration sets them.
            IsCheckSelectedItemNotNull = true;
            IsReloadData = true;
        }

        [JsonProperty("check_selected_item_not_null")]
        public bool IsCheckSelectedItemNotNull { get { return GetBool(); }set { SetValue(value); }  }

        [JsonProperty("ask")]
        public string Ask { get { return GetString(); } set { SetValue(value); } }

        [JsonProperty("is_reload_data")]
        public bool IsReloadData { get { return GetBool(); }set { SetValue(value); }  }

    }
}
