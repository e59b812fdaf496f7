namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// Record service routes named by service.
    /// </summary>
    internal static class SvcName
    {
        public const string WdQcSvc = CnTable.EMR_API + "/QcCore/PreCaseEdit";
        /// <summary>The action ("/list", "/save", "/summary") follows this route.</summary>
        public const string ZyHandoverRecService = CnTable.EMR_API + "/ZyHandoverRec";
    }

    /// <summary>
    /// Response fields of the record service.
    /// </summary>
    internal static class MetaName
    {
        public const string Id = "id";
    }

    /// <summary>
    /// Route of the document content service.
    /// </summary>
    internal static class WdService
    {
        public const string WdCenter = CnTable.EMR_API + "/CaseContent/FindByDocId";
    }

    /// <summary>
    /// Route and argument names of the rule configuration query.
    /// </summary>
    internal static class DictRuleConfMeta
    {
        public const string META = CnTable.EMR_API + "/DictRuleConf/FindByType";
        public const string HOSP_CODE = "hospCode";
        public const string TYPE = "type";
    }

    /// <summary>
    /// Record service routes grouped by resource.
    /// </summary>
    internal static class EmrApiMapping
    {
        public static class UserYb
        {
            /// <summary>The hospital code is appended to this route.</summary>
            public const string ListQcDoctors = CnTable.EMR_API + "/UserYb/ListQcDoctors/";
        }

        public static class PatientDiagnosisRec
        {
            public const string ListPatientDiagnosis = CnTable.EMR_API + "/PatientDiagnosisRec/ListPatientDiagnosis";
            public const string ListPatientYbDiag = CnTable.EMR_API + "/PatientDiagnosisRec/ListPatientYbDiag";
            public const string PostPatientDiagnosis = CnTable.EMR_API + "/PatientDiagnosisRec/PostPatientDiagnosis";
            public const string EtlV1 = CnTable.EMR_API + "/PatientDiagnosisRec/EtlV1";
        }
    }

    /// <summary>
    /// Sub-folders of the uploaded record files.
    /// </summary>
    internal static class CaseFileTypes
    {
        public const string DictDeCaseTmplContentTxt = "DictDeCaseTmplContent";
    }

    /// <summary>
    /// Resource routes of the structured case and nursing record configuration; the record id is
    /// appended for reads and deletes.
    /// </summary>
    internal static class Emr_PatientStructuredCase
    {
        public const string RequestHost = CnTable.EMR_API + "/PatientStructuredCase/";
    }

    internal static class Emr_PatientNursingRecConf
    {
        public const string RequestHost = CnTable.EMR_API + "/PatientNursingRecConf/";
    }
}

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// Response fields of the record service.
    /// </summary>
    internal static class ResponseKeys
    {
        public const string Data = "data";
    }

    public partial class DictRuleConfAutoApi
    {
        /// <summary>Resource route of the rule configurations.</summary>
        private const string BaseUrl = CnTable.EMR_API + "/DictRuleConf";
    }
}

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public partial class PatientCaseInfoAutoApi
    {
        /// <summary>Resource route of the case front pages.</summary>
        private const string BaseUrl = "/Api/PatientCaseInfo";
    }

    /// <summary>
    /// Resource routes of the record dictionaries; the record id is appended after a "/".
    /// </summary>
    internal static class Contants
    {
        public static class RequestUrl
        {
            public const string DictDeSyllabusAutoUrl = CnTable.EMR_API + "/DictDeSyllabus";
            public const string DictNursingTmplAutoUrl = CnTable.EMR_API + "/DictNursingTmpl";
        }
    }
}
