namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// Texts of the e-prescription review screen (prompts, progress and result labels).
    /// </summary>
    internal static class Lang
    {
        public const string SelectFirst = "请先选择一条记录";
        public const string ReceiveMustBeCompleted = "请先完成接单";
        public const string OperationNotAllowed = "当前状态不允许此操作";
        public const string SyncNow = "正在同步...";
        public const string SyncComplete = "同步完成";
        public const string ReadingData = "正在读取数据...";
        public const string PendingSignature = "正在签名...";
        public const string Success = "操作成功";
        public const string Result = "审核结果";
        public const string PrescreviewResult = "处方审核编号";
        public const string PhysicianApproval = "审方药师";
        public const string DoctorApproval = "审方药师编码";
        public const string PatientApproval = "JPG文件编号";
        public const string PDFFileNumber = "PDF文件编号";
        public const string PDFFileBase64 = "PDF文件base64";
        public const string JPG文件base64 = "JPG文件base64";
    }
}
