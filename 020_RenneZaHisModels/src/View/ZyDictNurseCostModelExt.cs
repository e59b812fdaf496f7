/*
 * Extends the nurse cost model with row selection, edit and focus flags and a department name,
 * each read and written through the base class's GetBool, GetString and SetValue under a key equal
 * to the property name.
 */
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    public class ZyDictNurseCostModelExt : ZyDictNurseCostModel
    {
        public bool IsSelected
        {
            get { return GetBool("IsSelected"); }
            set { this.SetValue(value, "IsSelected"); }
        }

        public bool IsFareRowEdit
        {
            get { return GetBool("IsFareRowEdit"); }
            set { this.SetValue(value, "IsFareRowEdit"); }
        }

        public object RecDeptName
        {
            get { return GetString("RecDeptName"); }
            set { this.SetValue(value, "RecDeptName"); }
        }

        public bool ProjectNameFocus
        {
            get { return GetBool("ProjectNameFocus"); }
            set { this.SetValue(value, "ProjectNameFocus"); }
        }
    }
}
