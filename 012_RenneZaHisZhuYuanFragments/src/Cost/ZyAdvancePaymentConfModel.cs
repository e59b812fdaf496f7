using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// A deposit setting as the settings page lists it: the stored setting plus the shown names of
    /// its kind (insurance type or department) and of its code.
    /// </summary>
    public class ZyAdvancePaymentConfModel : ZyAdvancePaymentConf
    {
        [JsonProperty]
        public string TypeName
        {
            get { return GetString(nameof(TypeName)); }
            set { SetValue(value, nameof(TypeName)); }
        }

        [JsonProperty]
        public string TypeCodeName
        {
            get { return GetString(nameof(TypeCodeName)); }
            set { SetValue(value, nameof(TypeCodeName)); }
        }
    }
}
