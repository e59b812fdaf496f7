using System.Collections.Generic;
using RenneZa.His.Common.Util;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// The nurse configured for this workstation (local configuration keys 护士ID and 护士姓名), as the proofreading
    /// page reads it before sending: both keys when configured, none otherwise.
    /// </summary>
    internal static class NurseStationConfig
    {
        public static Dictionary<string, object> Properties()
        {
            var props = new Dictionary<string, object>();
            var id = HisConfiguration.GetConfig("护士ID", null);
            var name = HisConfiguration.GetConfig("护士姓名", null);
            if (id != null && name != null)
            {
                props["护士ID"] = id;
                props["护士姓名"] = name;
            }
            return props;
        }
    }
}
