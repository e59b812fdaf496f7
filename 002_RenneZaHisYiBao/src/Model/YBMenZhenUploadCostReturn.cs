using System.Collections.Generic;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 门诊处方上传返回：what the centre answers to an outpatient prescription upload, carried
    /// into the settlement that follows.
    /// </summary>
    public class YBMenZhenUploadCostReturn
    {
        /// <summary>
        /// 医保个人编码
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 医保登记（就诊）ID
        /// </summary>
        public string YiBaoId { get; set; }

        /// <summary>
        /// 医保支付类别
        /// </summary>
        public string YBPayType { get; set; }

        /// <summary>
        /// 险种类型
        /// </summary>
        public string InsureType { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        public string IDNo { get; set; }

        /// <summary>
        /// 患者姓名
        /// </summary>
        public string PatientName { get; set; }

        /// <summary>
        /// 上传结果明细
        /// </summary>
        public List<YBOutputPropertyGroup> CostItems { get; set; }
    }
}
