namespace RenneZa.ThirdParty.Interface.IDRS.Fragments;

/// <summary>
/// 电子处方病历: one row of EmrPrescribeInfoFgmVM: the keys that choose the record (PatientNo, VisitNo, CaseCode) and the
/// record fields its refresh copies back onto every row.
/// </summary>
public class EmrPrescribeInfo
{
    public string PatientNo { get; set; }
    public string VisitNo { get; set; }
    public string CaseCode { get; set; }
    public string cf_write_status { get; set; }
    public string AddrCode { get; set; }
    public string ArchiveTypeCode { get; set; }
    public string MarryStatusCode { get; set; }
    public string FromSrc { get; set; }
    public string birthplace { get; set; }
    public string DisposeSign { get; set; }
    public string mention { get; set; }
    public string Place { get; set; }
    public string Signer { get; set; }
    public string SignTime { get; set; }
    public string DeptName { get; set; }
    public string HomeAddrCode { get; set; }
    public string HomeAddrName { get; set; }
    public string IsCfAllergic { get; set; }
    public string CfAllergics { get; set; }
    public string ConsignationAddrCode { get; set; }
    public string ConsignationAddrName { get; set; }
    public string ContactAddr { get; set; }
    public string ContactEmail { get; set; }
    public string ContactName { get; set; }
    public string ContactPhone { get; set; }
    public string ContactRelationshipCode { get; set; }
    public string ContactRelationshipName { get; set; }
    public string ContactZipCode { get; set; }
    public string DomicileAddrCode { get; set; }
    public string DomicileAddrName { get; set; }
    public string Email { get; set; }
    public string EncounterTypeCode { get; set; }
    public string EncounterTypeName { get; set; }
    public string Ethnicity { get; set; }
    public string IdentifierTypeCode { get; set; }
    public string IssueDate { get; set; }
    public string NationalityCode { get; set; }
    public string NationalityName { get; set; }
    public string Occupation { get; set; }
    public string passport { get; set; }
    public string PermanentPlace { get; set; }
    public string Pid { get; set; }
    public string TelNo { get; set; }
}
