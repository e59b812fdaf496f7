using System.Collections.Generic;

namespace RenneZa.His.MenZhen
{
    /// <summary>A registration fee row with the insurance prices it can be charged at.</summary>
    public class MzRegisterFareInfo
    {
        public string FeeKindId { get; set; }
        public string FeeKindName { get; set; }
        public decimal? FeeMomey { get; set; }
        /// <summary>医保等级</summary>
        public string YBGradeInfo { get; set; }
        public string MedinsListCodg { get; set; }
        public string MedListCodg { get; set; }
        public string YbItemCode { get; set; }
        public string YbItemName { get; set; }
        public string MakeOrderTypeFlag { get; set; }
        public string FeeInfo { get; set; }
        public List<MzYbPricingInfo> MzYbPricingList { get; set; } = new List<MzYbPricingInfo>();
    }

    /// <summary>An insurance price of a fee (对码表): the insurers' codes it is matched to and its price.</summary>
    public class MzYbPricingInfo
    {
        /// <summary>代办医保机构编码</summary>
        public string DaibannMedinsCode { get; set; }
        /// <summary>基础医疗医保机构编码</summary>
        public string JichuylMedinsCode { get; set; }
        public decimal HisAmountSum { get; set; }
        public string MedinsListCodg { get; set; }
        public string ItemNo { get; set; }
        public string YbItemName { get; set; }
        public decimal YbItemPrice { get; set; }
        public string IsOtcFlag { get; set; }
    }

    /// <summary>The patient's insurance registration upload (参保登记): the insurer code and registration number.</summary>
    public class YbRegUploadInfo
    {
        public string BaodbxCode { get; set; }
        public string SiRegNumber { get; set; }
    }
}
