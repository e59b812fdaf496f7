/*
 * Loader that returns the work-context entry named by DataId, or null when DataId is empty.
 */
using Newtonsoft.Json;

using System;

namespace BribeFen.TDataWork.Loader
{
    public class TRuntimeDataLoader : ITDataLoader
    {
        public override Object Load(TDataWorkContext context)
        {
            if(String.IsNullOrEmpty(this.DataId))
            {
                return null;
            }

            return context[this.DataId];
        }
    }
}
