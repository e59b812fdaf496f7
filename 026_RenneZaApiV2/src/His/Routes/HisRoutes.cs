namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// Routes of the His services, grouped by resource.
    /// </summary>
    internal static class HisRoutes
    {
        /// <summary>
        /// Inpatient registration routes; they sit beside the literal "Api/Emr/ZyRegisterInfo/..."
        /// paths that ZyRegisterInfoApi also calls.
        /// </summary>
        public static class ZyRegisterInfo
        {
            public const string AllowBed = "Api/Emr/ZyRegisterInfo/AllowBed";
            public const string Audit = "Api/Emr/ZyRegisterInfo/Audit";
            public const string CancelAudit = "Api/Emr/ZyRegisterInfo/CancelAudit";
            public const string CopyRegister = "Api/Emr/ZyRegisterInfo/CopyRegister";
            public const string Edit = "Api/Emr/ZyRegisterInfo/Edit";
            public const string EditModel = "Api/Emr/ZyRegisterInfo/EditModel";
            public const string FindById = "Api/Emr/ZyRegisterInfo/FindById";
            public const string FindRepeat = "Api/Emr/ZyRegisterInfo/FindRepeat";
            public const string GetModel = "Api/Emr/ZyRegisterInfo/GetModel";
            public const string GetCostCategoryList = "Api/Emr/ZyRegisterInfo/GetCostCategoryList";
            public const string GetDiseInfo = "Api/Emr/ZyRegisterInfo/GetDiseInfo";
            public const string GetYBSettleAllInfo = "Api/Emr/ZyRegisterInfo/GetYBSettleAllInfo";
            public const string GetYbCostDetail = "Api/Emr/ZyRegisterInfo/GetYbCostDetail";
            public const string InstateHospitalCode = "Api/Emr/ZyRegisterInfo/InstateHospitalCode";
            public const string GetPatientYbCaseInfo = "Api/Emr/ZyRegisterInfo/GetPatientYbCaseInfo";
            public const string ListDrMzYbDiag = "Api/Emr/ZyRegisterInfo/ListDrMzYbDiag";
            public const string ListForBed = "Api/Emr/ZyRegisterInfo/ListForBed";
            public const string ListMzRuYuanPatient = "Api/Emr/ZyRegisterInfo/ListMzRuYuanPatient";
            public const string ListMzYbCost = "Api/Emr/ZyRegisterInfo/ListMzYbCost";
            public const string ListOnBed = "Api/Emr/ZyRegisterInfo/ListOnBed";
            public const string ListPatientYbCase = "Api/Emr/ZyRegisterInfo/ListPatientYbCase";
            public const string ListPatientYbCaseStruct = "Api/Emr/ZyRegisterInfo/ListPatientYbCaseStruct";
            public const string ListPatientYbNursingRec = "Api/Emr/ZyRegisterInfo/ListPatientYbNursingRec";
            public const string ListZyPatientYbCostProps = "Api/Emr/ZyRegisterInfo/ListZyPatientYbCostProps";
            public const string ListZyYbCost = "Api/Emr/ZyRegisterInfo/ListZyYbCost";
            public const string ListYbOperation = "Api/Emr/ZyRegisterInfo/ListYbOperation";
            public const string Query = "Api/Emr/ZyRegisterInfo/Query";
            public const string RuKe = "Api/Emr/ZyRegisterInfo/RuKe";
            public const string UndoRegister = "Api/Emr/ZyRegisterInfo/UndoRegister";
            public const string ZhuanKe = "Api/Emr/ZyRegisterInfo/ZhuanKe";
            public const string ZhuanRuKe = "Api/Emr/ZyRegisterInfo/ZhuanRuKe";
        }
    }
}
