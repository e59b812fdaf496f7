namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// Routes of the medical-dictionary queries (GyDictZtInfoApi, GyDictPharmacyInfoApi), beside
    /// the "/api/0/His/..." routes of their auto clients.
    /// </summary>
    internal static class SC
    {
        public static class Sys
        {
            public static class Cpoe
            {
                public static class GyDictInfoQuery
                {
                    public const string ListZTNameByFeeClassify = "/api/0/His/GyDictInfoQuery/ListZTNameByFeeClassify";
                    public const string ListZTOrderDetailById = "/api/0/His/GyDictInfoQuery/ListZTOrderDetailById";
                    public const string ListHealthInsuranceUsual = "/api/0/His/GyDictInfoQuery/ListHealthInsuranceUsual";
                    public const string ListControl = "/api/0/His/GyDictInfoQuery/ListControl";
                    public const string ListHealthInsuranceAll = "/api/0/His/GyDictInfoQuery/ListHealthInsuranceAll";
                    public const string ListPrescriptionByDeptId = "/api/0/His/GyDictInfoQuery/ListPrescriptionByDeptId";
                }
            }
        }
    }

    /// <summary>
    /// Argument names and the response field of the medical-dictionary queries.
    /// </summary>
    internal static class Constants
    {
        /// <summary>Response field holding the rows, as the auto clients read it.</summary>
        public const string RET_DATA = "data";

        public static class HttpParams
        {
            public const string HOSPCODE = "hospCode";
            public const string FEE_CLASS_ID = "feeClassId";
            public const string FEE_CODE = "feeCode";
            public const string KEY = "id";
        }
    }

    /// <summary>
    /// Response fields.
    /// </summary>
    internal static class Consts
    {
        /// <summary>The whole result node rather than one of its fields.</summary>
        public const string ALL_DATA = "result";
    }

    /// <summary>
    /// Query routes of the insurance record resources, under the same paths as their auto clients.
    /// </summary>
    internal static class UrlConsts
    {
        public static class YbTordaVioetail
        {
            public const string List = "android/web/yb_project_detail/list";
            public const string DeleteBySql = "android/web/yb_project_detail/deleteBySql";
        }

        public static class YbPatientDiag
        {
            public const string List = HisAppServiceUrl.YbPatientDiag + "/list";
        }

        public static class YbPatientSurgery
        {
            public const string List = "android/web/yb_patient_surgery/list";
        }

        public static class YbPatientSpecialFlag
        {
            public const string List = HisAppServiceUrl.YbPatientSpecialFlag + "/list";
        }

        public static class YbTyGrxx01
        {
            public const string GetByRegisterId = "HisApi/YbTyGrxx01/GetByRegisterId";
        }
    }

    /// <summary>
    /// Routes and argument names of the insurance diagnosis and special-flag resources, named like
    /// the "android/web/yb_patient_surgery" resource beside them.
    /// </summary>
    internal static class HisAppServiceUrl
    {
        public const string YbPatientDiag = "android/web/yb_patient_diag";
        public const string YbPatientDiagGet = YbPatientDiag + "/get";
        public const string YbPatientSpecialFlag = "android/web/yb_patient_special_flag";
        /// <summary>The record id is appended to this route.</summary>
        public const string YbPatientSpecialFlagGet = YbPatientSpecialFlag + "/";
        public const string Id = "id";
        public const string HospCode = "hospCode";
    }

    /// <summary>
    /// Routes of the hospital data export jobs, as the export job clients name them.
    /// </summary>
    internal static class HisApiRoutes
    {
        public const string ExportJob = "api/bmother/his/gyHospitalExportJob";
        public const string ExportJobGet = "api/bmother/his/gyHospitalExportJob/get";
        public const string ExportJobMain = "api/bmother/his/gyHospitalExportJobMain";
        /// <summary>The job id is appended to this route.</summary>
        public const string ExportJobMainById = "api/bmother/his/gyHospitalExportJobMain/";
        public const string IdArg = "id";
        public const string HospitalCodeArg = "hospitalCode";
    }
}
