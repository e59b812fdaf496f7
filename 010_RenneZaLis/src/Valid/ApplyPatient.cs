/*
 * Narrow view over DbApplyBill that exposes the patient's name and an integer Sex. Both values are
 * kept in the inherited key-value store under their own names.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    public class ApplyPatient : DbApplyBill
    {
        public string PatientName
        {
            get
            {
                return GetString("PatientName");
            }
            set
            {
                SetValue(value, "PatientName");
            }
        }

        public int Sex
        {
            get
            {
                return GetInt("Sex");
            }
            set
            {
                SetValue(value, "Sex");
            }
        }
    }
}
