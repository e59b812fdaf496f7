using System.Collections.Generic;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.Model
{
    public class DipPatientModel : DipPatient
    {
        /// <summary>
        /// Selection flag for picking payment-group patients, kept under the key "IsSelected".
        /// </summary>
        public bool IsSelected { get { return GetBool("IsSelected"); } set { SetValue(value, "IsSelected"); } }

        /// <summary>
        /// Row check mark of the patient list, kept under the key "IsSelect".
        /// </summary>
        public bool IsSelect { get { return GetBool("IsSelect"); } set { SetValue(value, "IsSelect"); } }

        /// <summary>
        /// Tells the bindings that every property may have changed, so the row is drawn anew.
        /// </summary>
        public void RefreshUI()
        {
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// A copy holding its own store with the same values; listeners of this object are not
        /// carried over.
        /// </summary>
        public object Clone()
        {
            return new DipPatientModel { KeyValues = new Dictionary<string, object>(KeyValues) };
        }
    }
}
