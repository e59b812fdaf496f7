namespace RenneZa.His.YiBao.Constant
{
    /// <summary>
    /// Guizhou values the department upload tab (GzOrg DeptUploadViewModel) reads: the department sync
    /// states it filters and writes (UploadStatus 1 uploaded, 0 not) and the prefix of its error messages.
    /// </summary>
    public static class GzYbConstant
    {
        public const string ERROR_ALERT = "操作失败：";

        public static class DeptSyncStatus
        {
            public const string UPLOADED = "1";
            public const string UNUPLOAD = "0";
        }
    }
}
