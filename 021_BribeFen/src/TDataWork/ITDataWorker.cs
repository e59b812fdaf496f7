/*
 * Base for configured steps that act on a TDataWorkContext through Run, shaped like the pusher
 * base with keyed type and enable fields and no data fields unless a subclass overrides
 * GetDataFieldsList.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BribeFen.Model;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataWork
{
    public abstract class ITDataWorker : TBindableModelBase
    {
        /// <summary>
        /// Protected, so only subclasses construct it; enabling here means JSON without "enable"
        /// leaves the step on.
        /// </summary>
        protected ITDataWorker()
        {
            IsEnable = true;
        }

        [JsonProperty("type")]
        public string Type
        {
            get => GetString(nameof(Type));
            set => SetValue(value, nameof(Type));
        }

        [JsonProperty("enable")]
        public bool IsEnable
        {
            get => GetBool(nameof(IsEnable));
            set => SetValue(value, nameof(IsEnable));
        }

        public abstract void Run(TDataWorkContext context);

        public virtual Dictionary<string, List<TDataField>> GetDataFieldsList(
            Dictionary<string, List<TDataField>> filled) => new Dictionary<string, List<TDataField>>();
    }
}
