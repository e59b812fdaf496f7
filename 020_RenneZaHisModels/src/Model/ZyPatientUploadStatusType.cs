namespace RenneZa.His.Models.Model
{
    //1中医人数2男女人数3护理质量统计4详细记录5医保审核
    public static class ZyPatientUploadStatusType
    {
        /// <summary>
        /// 中医
        /// </summary>
        public const string ZyChuYuanXiaoJie = "1";
        /// <summary>
        /// 门诊中医出院小结
        /// </summary>
        public const string MzChuYuanXiaoJie = "21";
        /// <summary>
        /// //护理质量
        /// </summary>
        public const string HljCaseHome = "3";
        /// <summary>
        /// //详情
        /// </summary>
        public const string CaseDetail = "4";
        /// <summary>
        /// //医保2审
        /// </summary>
        public const string JieSuanAudit2nd = "5";
    }
}
