/*
 * String keys for document data-element properties, from HospCode through EqCells. As const fields
 * they are compiled into each caller, so changing a value requires rebuilding every caller.
 */
namespace RenneZa.DocView.Models
{
    public class DocDeProp
    {
        public const string HospCode = "HOSP_CODE";
        public const string PatientCode = "PATIENT_CODE";
        public const string PatientId = "PATIENT_ID";
        public const string DocId = "DOC_ID";
        public const string UserId = "USER_ID";
        public const string UserName = "USER_NAME";
        public const string CreateTime = "CREATE_TIME";
        public const string WdCode = "WD_CODE";
        public const string EqTable = "EQ_TABLE";
        public const string EqFunc = "EQ_FUNC";
        public const string EqCells = "EQ_CELLS";
    }
}
