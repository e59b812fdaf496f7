/*
 * Routes a work context to one of several works by value. It reads the entry data_id from the
 * context, optionally one key of that entry, and runs the work whose mapping key matches, using
 * the same context. Nothing happens when the setting, the data or a usable match is absent.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Text;

using BribeFen.Model;
using BribeFen.TDataWork.Pusher;

namespace BribeFen.TDataWork.Loader
{
    public class TDataWorkSwitchPusher : ITDataPusher
    {
        public TDataWorkSwitchPusher()
        {
            // Starts with an empty mapping list, which makes Push return at once until mappings
            // are added.
            this.WorkMappings = new List<TKeyValue<String, String>>();
        }

        [JsonProperty("data_id")]
        public string DataId
        {
            get
            {
                return this.GetString("data_id");
            }
            set
            {
                this.SetValue(value, "data_id");
            }
        }

        [JsonProperty("data_field")]
        public String DataField
        {
            get
            {
                return this.GetString("data_field");
            }
            set
            {
                this.SetValue(value, "data_field");
            }
        }

        [JsonProperty("work_mappings")]
        public List<TKeyValue<String, String>> WorkMappings
        {
            get
            {
                return (List<TKeyValue<String, String>>)this.GetValue("work_mappings");
            }
            set
            {
                this.SetValue(value, "work_mappings");
            }
        }

        public override void Push(TDataWorkContext context)
        {
            if (String.IsNullOrEmpty(this.DataId) || this.WorkMappings.Count == 0)
            {
                return;
            }

            Object compareData = context[this.DataId];

            if (compareData == null)
            {
                return;
            }

            if (!String.IsNullOrEmpty(this.DataField))
            {
                // With DataField set, the context value must be a string-keyed dictionary such as
                // an ExpandoObject; the value under that key becomes the compared value.
                IDictionary<String, Object> objDic = (IDictionary<String, Object>)compareData;

                compareData = objDic[this.DataField];
            }

            // Object.Equals matches a key only to a string with the same characters, so a boxed 1
            // doesn't select key "1"; the first matching mapping wins.
            TKeyValue<String, String> keyValue = this.WorkMappings.Find(wm => Object.Equals(wm.Key, compareData));

            if (keyValue == null)
            {
                return;
            }
            else if (String.IsNullOrEmpty(keyValue.Value))
            {
                return;
            }

            // The mapped value is the id of the work to run.
            TDataWorkerPusher workerPusher = new TDataWorkerPusher { WorkId = keyValue.Value };

            workerPusher.Push(context);
        }
    }
}
