/*
 * Extends the lab result detail row with IsSelected and IsError flags for the viewer. Both flags
 * are stored through the inherited keyed value store, and ListCheckResult deserializes into this
 * type.
 */
namespace RenneZa.His.YiJi.ViewModel
{
    public class YjApplyJyResultDetailModel : RenneZa.His.Models.Db.YjApplyJyResultDetail
    {
        public bool IsSelected
        {
            get
            {
                // GetBool reads the flag stored under this property's name, which the setter
                // writes with SetValue.
                return GetBool(nameof(IsSelected));
            }
            set
            {
                SetValue(value, nameof(IsSelected));
            }

        }

        public bool IsError
        {
            get
            {
                return GetBool(nameof(IsError));
            }
            set
            {
                SetValue(value, nameof(IsError));
            }
        }
    }
}
