namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// Routes of the case document service (CaseInfoApi). They sit under the "case-infos" resource
    /// that CaseInfoAutoApi uses for its plain calls.
    /// </summary>
    internal static class ServiceUrlEmr
    {
        public const string CaseInfoList = "case-infos/list";
        public const string CaseInfoPost = "case-infos/add";
        public const string CaseInfoPut = "case-infos/edit";
        public const string CaseInfoGetVersion = "case-infos/version";
        public const string CaseInfoDelete = "case-infos/delete";
        public const string CaseInfoRecover = "case-infos/recover";
        public const string CaseInfoGetModel = "case-infos/model";
        public const string CaseInfoMoveIdx = "case-infos/move-idx";
        public const string CaseInfoMove = "case-infos/move";
        public const string CaseInfoUpdatePrintDate = "case-infos/print-date";
        public const string CaseInfoUpdatePrintInfo = "case-infos/print-info";
        public const string CaseInfoSaveAs = "case-infos/save-as";
        public const string CaseInfoUpdateContent = "case-infos/content";
        public const string CaseInfoSign = "case-infos/sign";
        public const string CaseInfoAudit = "case-infos/audit";
    }

    /// <summary>
    /// Argument and body keys of the case document service. The content key is the one the
    /// document editor sends ("dataBase64"); the others are the camel-case names of the fields.
    /// </summary>
    internal static class ApiParams
    {
        public const string HospCode = "hospCode";
        public const string PatientId = "patientId";
        public const string UserId = "userId";
        public const string StandardId = "standardId";
        public const string DocId = "docId";
        public const string DocIds = "docIds";
        public const string DirId = "dirId";
        public const string Docs = "docs";
        public const string DocName = "docName";
        public const string AsDocName = "asDocName";
        public const string IsQc = "isQc";
        public const string Cancel = "cancel";
        public const string ResultData = "dataBase64";
        public const string ResultDataZip = "dataBase64Zip";
        public const string IsSaveBase64 = "isSaveBase64";
        public const string FromDirId = "fromDirId";
        public const string FromDocId = "fromDocId";
        public const string FromDocIdx = "fromDocIdx";
        public const string ToDirId = "toDirId";
        public const string ToDocId = "toDocId";
        public const string ToDocIdx = "toDocIdx";
    }

    /// <summary>
    /// Texts of the boolean arguments.
    /// </summary>
    internal static class AppConstV2
    {
        public const string TrueVal = "true";
        public const string FalseVal = "false";
    }
}
