/*
 * Extends the nursing-sheet row with four boolean flags, each read through the base GetBool and
 * written through SetValue under a key equal to its property name.
 */
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class PatientNursingSheetModel : PatientNursingSheet
    {
        /// <summary>
        /// Each key is a literal string, so renaming a property leaves its flag stored under the
        /// old key.
        /// </summary>
        public bool IsNewLine
        {
            get { return GetBool("IsNewLine"); }
            set { SetValue(value, "IsNewLine"); }
        }
        public bool IsNewQz
        {
            get { return GetBool("IsNewQz"); }
            set { SetValue(value, "IsNewQz"); }
        }

        public bool IsNewDate
        {
            get { return GetBool("IsNewDate"); }
            set { SetValue(value, "IsNewDate"); }
        }
        public bool IsSelected
        {
            get { return GetBool("IsSelected"); }
            set { SetValue(value, "IsSelected"); }
        }
    }
}
