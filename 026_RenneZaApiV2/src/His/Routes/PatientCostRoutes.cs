namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// Routes of the inpatient cost and settlement service (PatientCostApi), under
    /// "His/PatientCost/".
    /// </summary>
    internal static class URL
    {
        public const string CheckYiZhuNotDone = "His/PatientCost/CheckYiZhuNotDone";
        public const string FixSettlement = "His/PatientCost/FixSettlement";
        public const string GetEarliestChuFangDate = "His/PatientCost/GetEarliestChuFangDate";
        public const string GetLatestChuFangDate = "His/PatientCost/GetLatestChuFangDate";
        public const string GetPatientCostAuditList = "His/PatientCost/GetPatientCostAuditList";
        public const string GetSettlementCost = "His/PatientCost/GetSettlementCost";
        public const string GetSettlementId = "His/PatientCost/GetSettlementId";
        public const string GetSettlementInfo = "His/PatientCost/GetSettlementInfo";
        public const string GetYbSettlementStatus = "His/PatientCost/GetYbSettlementStatus";
        public const string GetYbzyjsxx01 = "His/PatientCost/GetYbzyjsxx01";
        public const string ListPatientAllYbCost = "His/PatientCost/ListPatientAllYbCost";
        public const string ListPatientSettlement = "His/PatientCost/ListPatientSettlement";
        public const string ListYbSettlementRec = "His/PatientCost/ListYbSettlementRec";
        public const string Settlement = "His/PatientCost/Settlement";
        public const string UndoSettlement = "His/PatientCost/UndoSettlement";
        public const string UpdateUploadStatus = "His/PatientCost/UpdateUploadStatus";
        public const string UpdateYbSettlementStatus = "His/PatientCost/UpdateYbSettlementStatus";
    }
}
