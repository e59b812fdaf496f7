namespace RenneZa.His.Models.Criterion
{
    /// <summary>
    /// Filter of the ward station's patient list.
    /// </summary>
    public class PatientRecCriterion
    {
        public int QueryType { get; set; }
        public int StationType { get; set; }
        public string CanExecute { get; set; }
        public long ExecuteDate { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
    }
}
