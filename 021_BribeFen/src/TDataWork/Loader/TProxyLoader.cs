/*
 * Loader that forwards to another loader whose type name comes from proxy_type. The target is
 * created on the first Load, given this proxy's Tag, DataId and DataFields, and then reused for
 * later loads.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Text;

using BribeFen.Utils;

namespace BribeFen.TDataWork.Loader
{
    public class TProxyLoader : ITDataLoader
    {
        [JsonProperty("proxy_type")]
        public String ProxyType
        {
            get
            {
                return this.GetString("proxy_type");
            }
            set
            {
                this.SetValue(value, "proxy_type");
            }
        }

        private ITDataLoader _loader;

        private ITDataLoader GetProxyLoader()
        {
            if (this._loader != null)
            {
                return this._loader;
            }

            // Without a type name no target is made, and Load returns null.
            if (String.IsNullOrEmpty(this.ProxyType))
            {
                return null;
            }

            // Values are copied once; later changes to this proxy's Tag, DataId, DataFields or
            // ProxyType don't reach the cached target.
            this._loader = (ITDataLoader)TypeUtil.CreateInstanceDynamic(this.ProxyType);
            this._loader.Tag = this.Tag;
            this._loader.DataId = this.DataId;
            this._loader.DataFields = this.DataFields;

            return this._loader;
        }

        public override Object Load(TDataWorkContext context)
        {
            return this.GetProxyLoader()?.Load(context);
        }
    }
}
