namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Model
{
    /// <summary>
    /// 门诊就诊记录信息
    /// </summary>
    public class MZJZXX
    {
        /// <summary>
        /// 主诉
        /// </summary>
        public string ZS { get; set; }

        /// <summary>
        /// 现病史
        /// </summary>
        public string XBS { get; set; }

        /// <summary>
        /// 药物过敏史
        /// </summary>
        public string YWGMS { get; set; }

        /// <summary>
        /// 既往史
        /// </summary>
        public string JWS { get; set; }

        /// <summary>
        /// 诊疗结果
        /// </summary>
        public string ZLJG { get; set; }

        /// <summary>
        /// 检查结果
        /// </summary>
        public string JCJG { get; set; }

        /// <summary>
        /// 康复建议
        /// </summary>
        public string KFJY { get; set; }

        /// <summary>
        /// 家族史
        /// </summary>
        public string JZS { get; set; }

        /// <summary>
        /// 个人史
        /// </summary>
        public string GRS { get; set; }

        /// <summary>
        /// 婚育史
        /// </summary>
        public string HYS { get; set; }
        /// <summary>
        /// 门诊就诊记录信息
        /// </summary>
        public MZJZXX()
        {
            // Only HYS starts as an empty string. Every other field of a new record stays null
            // until the caller sets it, so code reading these values must handle both null and
            // empty.
            HYS = "";
        }
    }
}
