/*
 * Adds an IsSelected flag to a diagnosis record, read and written through the base GetBool and
 * SetValue.
 */
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class DiagnosisItem : PatientDiagnosisRec
    {
        public bool IsSelected
        {
            get { return GetBool("IsSelected"); }
            set { this.SetValue(value, "IsSelected"); }
        }

    }
}
