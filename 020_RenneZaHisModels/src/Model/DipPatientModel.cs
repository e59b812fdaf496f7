using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.Model
{
    public class DipPatientModel : DipPatient
    {
        /// <summary>
        /// Selection flag for picking payment-group patients, kept under the key "IsSelected".
        /// </summary>
        public bool IsSelected { get { return GetBool("IsSelected"); } set { SetValue(value, "IsSelected"); } }
    }
}
