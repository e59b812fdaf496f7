namespace RenneZa.His.YiBao.Plug
{
    /// <summary>
    /// Column names of the centres' catalogue-mapping datasets; each holds its own name (the
    /// first commit does not give the centres' names).
    /// </summary>
    public static class YBKEY
    {
        public const string LocalHospitalCertificate = nameof(LocalHospitalCertificate);
        public const string YBOrgNo = nameof(YBOrgNo);
        public const string CenterOrgNo = nameof(CenterOrgNo);
        public const string CenterCommonDescription = nameof(CenterCommonDescription);
        public const string RecordNo = nameof(RecordNo);
        public const string MedicalInsuranceFormula = nameof(MedicalInsuranceFormula);
        public const string ProductionName = nameof(ProductionName);
        public const string ProductionEnglishName = nameof(ProductionEnglishName);
        public const string ProductionDrugban = nameof(ProductionDrugban);
        public const string SpecificationName = nameof(SpecificationName);
        public const string SpecificationBanben = nameof(SpecificationBanben);
        public const string ProductionSafetyNo = nameof(ProductionSafetyNo);
        public const string ActiveIngredientClass = nameof(ActiveIngredientClass);
        public const string BasicDrugFlag = nameof(BasicDrugFlag);
        public const string DrugflagExt2Name = nameof(DrugflagExt2Name);
        public const string DrugflagExt3Name = nameof(DrugflagExt3Name);
        public const string HospitalGeneralCode = nameof(HospitalGeneralCode);
        public const string Name = nameof(Name);
    }

    /// <summary>
    /// The plug-ins' refusals of an empty mapping list (the texts the other plug-ins give).
    /// </summary>
    public static class _YBReturnCode
    {
        public static readonly ReturnText Upload_YB_Parame_Null = new ReturnText("对照列表列表为空，不能对照");
        public static readonly ReturnText DeleteAuditMuLu = new ReturnText("对照列表列表为空，不能删除");
        public static readonly ReturnText DeleteApplyList = new ReturnText("对照列表列表为空，不能删除");

        public sealed class ReturnText
        {
            public ReturnText(string text)
            {
                THIS_TEXT = text;
            }

            public string THIS_TEXT { get; }
        }
    }

    /// <summary>
    /// Keys of a patient's extra fields (YBPatient's indexer) that the plug-ins read.
    /// </summary>
    public static class YBPatientProperty
    {
        public const string RegistrationCode = nameof(RegistrationCode);
        public const string YiBaoId = nameof(YiBaoId);
        public const string Id = nameof(Id);
        public const string InsruanceNo = nameof(InsruanceNo);
        public const string Name = nameof(Name);
        public const string Gender = nameof(Gender);
        public const string InsuplcPsnno = nameof(InsuplcPsnno);
        public const string InsuplcCertType = nameof(InsuplcCertType);
        public const string InAdmWay = nameof(InAdmWay);
    }

    public static class Const
    {
        /// <summary>
        /// The date as the centres' messages carry it (the Guangxi plug's caller: "时间格式为（YYYYMMDD）").
        /// </summary>
        public const string SimpleDateTimeFormat = "yyyyMMdd";
    }
}
