/*
 * Loader keyed by a previous work's id in pre_work_id; it is created disabled, and its Load yields
 * null without reading that setting or the context.
 */
using Newtonsoft.Json;

using System;
using System.Text;

namespace BribeFen.TDataWork.Loader
{
    public class TPreviousWorkDataLoader : ITDataLoader
    {
        public TPreviousWorkDataLoader()
        {
            this.IsEnable = false;
        }

        [JsonProperty("pre_work_id")]
        public string PreWorkId
        {
            get
            {
                return this.GetString("pre_work_id");
            }
            set
            {
                this.SetValue(value, "pre_work_id");
            }
        }        

        public override Object Load(TDataWorkContext context)
        {
            return null;
        }
    }   
}
