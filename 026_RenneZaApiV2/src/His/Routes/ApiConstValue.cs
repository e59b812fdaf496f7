namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// Routes and argument names of GzOrgYbApi (the Guizhou insurance service, under "His/GzOrgYb/")
    /// and GyUserManageDeptApi (under "v2/his/gyUserManageDept", the resource of its auto client).
    /// </summary>
    internal static class ApiConstValue
    {
        /// <summary>The outpatient label; any other value picks the inpatient upload.</summary>
        public const string MzOrZy = "门诊";
        /// <summary>Prefix of the tracing-code upload paths.</summary>
        public const string Yb = "His/GzOrgYb/";
        public const string UploadOpTracingCode = "UploadOpTracingCode";
        public const string UploadIpTracingCodeV2 = "UploadIpTracingCodeV2";
        public const string YbDuiZhang = "His/GzOrgYb/YbDuiZhang";
        public const string DeleteTrace = "His/GzOrgYb/DeleteTracingCode";
        public const string XiaoShouDetailFor3505B = "His/GzOrgYb/ListXiaoShouDetailFor3505B";
        public const string GetTracingCodeFor3501 = "His/GzOrgYb/ListTracingCodeFor3501";
        public const string ListYiZhu = "His/GzOrgYb/ListYiZhu";
        public const string CaseNumber = "caseNumber";
        public const string PageSize = "size";
        public const string PageNumber = "page";

        public const string SelectUserManageDept = "v2/his/gyUserManageDept/listUserOpDept";
        public const string SelectDeptDoctorByOp = "v2/his/gyUserManageDept/listDeptDoctorByOp";
        public const string HospCode = "hospCode";
        public const string UserId = "userId";
        public const string DeptId = "deptId";
        public const string Type = "type";
    }
}
