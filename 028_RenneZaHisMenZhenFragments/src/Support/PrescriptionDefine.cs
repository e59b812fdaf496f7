namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// Server services of the outpatient prescription flow, named like the flow's other service
    /// (PrescriptionService.TransferPresc4OutPatient.SPI.S, PrescriptionWorkflowVM.FileUpl.cs).
    /// </summary>
    public static class PrescriptionDefine
    {
        public static class Prescription
        {
            /// <summary>One prescription by RxNo and HospCode.</summary>
            public const string QryPrescInfo = "PrescriptionService.QryPrescInfo.SPI.S";

            /// <summary>Sets a prescription's state (RxNo, PrescStsCd, HospCode and the upload's path and digest).</summary>
            public const string UpdPrescStsCd = "PrescriptionService.UpdPrescStsCd.SPI.S";
        }
    }

    /// <summary>Columns of the cached organisation dictionaries the prescription page filters on.</summary>
    public static class OrgDictType
    {
        /// <summary>Insurance type of the patient (the chosen BingRenType's KeyName).</summary>
        public const string BingRenType = "BingRenType";

        /// <summary>Kind of service (SysConstant.MZ for outpatient).</summary>
        public const string SNameType = "SNameType";
    }

    /// <summary>Cached tables the prescription page reads.</summary>
    public static class Sql
    {
        /// <summary>The cached organisation dictionary data (outpatient types per insurance type).</summary>
        public const string WzCacheDataSql = "WzCacheData";
    }
}
