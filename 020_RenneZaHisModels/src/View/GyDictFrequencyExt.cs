/*
 * Adds an IsSelected flag to GyDictFrequency, read and written through GetBool/SetValue under the
 * key "IsSelected".
 */
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    public class GyDictFrequencyExt : GyDictFrequency
    {
        public bool IsSelected
        {
            get { return GetBool("IsSelected"); }
            set { SetValue(value, "IsSelected"); }
        }
    }
}
