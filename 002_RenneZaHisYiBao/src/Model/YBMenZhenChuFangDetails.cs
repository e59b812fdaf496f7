/*
 * A plain mutable record for one detail line: item codes and names, quantity, price and amount
 * figures, and many descriptive strings, with no logic beyond its constructor. Callers set values
 * member by member. The constructor gives the public string fields an empty string and sets
 * ShenPiFalg to 1. Every auto-property and every other field keeps the language default: null, 0,
 * false or DateTime.MinValue.
 */
using System;

namespace RenneZa.His.YiBao.Model
{
    public class YBMenZhenChuFangDetails
    {
        public string ItemSerialNumber { get; set; }
        public string HisItemCode { get; set; }
        public string HisItemName { get; set; }
        public string YBItemCode { get; set; }
        public string YBItemName { get; set; }
        public string YBType { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal TotalAmount { get; set; }
        /// <summary>
        /// DiscountedPrice and the members after it, down to FinanceCode, are public fields, not
        /// properties. Code that binds or reflects only over properties will not see them.
        /// </summary>
        public decimal DiscountedPrice;
        public  string GuiGe;
        public string JiXing;
        public string ZhongYaoUseMode;
        public int ShenPiFalg;
        public string Company;
        public string PiHao;
        /// <summary>
        /// Nullable, so an unset date stays null instead of becoming DateTime.MinValue; the
        /// constructor leaves it null.
        /// </summary>
        public DateTime? YouXiaoQi;
        public string PiZhunWenHao;
        public string BaoZhuang;
        public string CaiZhi;
        public string YongFa;
        public string YongLiang;
        public string DianZiJianGuanMa;
        public string BenWenMa;
        public string TiaoXingMa;
        public string WaiJianFlag;
        public string WaiJianHospCode;
        public string PinCi;
        public string ZhiXingTianShu;
        public string ChuYuanDaiYaoFlag;
        public string CountryYBCode;
        public string CountryYBName;
        public string HilistType;
        /// <summary>
        /// The constructor does not set SelfFunded or FinanceCode. SelfFunded starts at 0 and
        /// FinanceCode starts at null, unlike the string fields above it.
        /// </summary>
        public int SelfFunded;
        public string FinanceCode;

        // The registration fee sent to the insurer as a prescription line (set by the outpatient registration).
        public decimal ChuFangItemBihuaCBLevel { get; set; }
        public decimal ChuFangItemAmount { get; set; }
        public string ChuFangItemCode { get; set; }
        /// <summary>
        /// Not nullable, so a line built without setting this date carries DateTime.MinValue.
        /// </summary>
        public DateTime ChuFangItemDate { get; set; }
        public string ChuFangItemName { get; set; }
        public string ChuFangItemSpecification { get; set; }
        public decimal ChuFangItemSum { get; set; }
        public decimal ChuFangItemUnitPrice { get; set; }
        public decimal ChuFangItemTakeDose { get; set; }
        public decimal ChuFangItemTakeFrequency { get; set; }
        public string ChuFangItemTakeFrequencyUnitName { get; set; }
        public string ChuFangItemTakePath { get; set; }
        public decimal ChuFangItemTakeTime { get; set; }
        public string ChuFangItemTakeUnitName { get; set; }
        public string ChuFangItemUsage { get; set; }
        public decimal SumAmount { get; set; }
        public bool IsOTCFlag { get; set; }
        public string YBGradeInfo { get; set; }
        public string MedListCodg { get; set; }
        public string YBNo { get; set; }
        public int AntibioticSign { get; set; }
        public string SkinTest { get; set; }
        public int DeliverManner_del { get; set; }
        public string HisOrderId { get; set; }
        public string HisOrderType { get; set; }
        public string HisOrderLinkNo { get; set; }
        public string HisOrderCreatorRemark { get; set; }
        public string HisOrderDeletorRemark { get; set; }
        public string HisMakeOrderType { get; set; }
        public string FeeInfo { get; set; }


        /// <summary>
        /// The constructor leaves this array null, so a caller must assign it before indexing it or
        /// reading its Length.
        /// </summary>
        public string[] ParamArr;
        public YBMenZhenChuFangDetails()
        {
            // With empty strings, concatenation, Length checks and comparisons on these fields
            // work without null checks. The string auto-properties get no such default and start
            // null.
            GuiGe = "";
            JiXing = "";
            ZhongYaoUseMode = "";
            // Starts at 1, not 0, so every new line has this flag set unless a caller changes it.
            ShenPiFalg = 1;
            Company = "";
            PiHao = "";
            PiZhunWenHao = "";
            BaoZhuang = "";
            CaiZhi = "";
            YongFa = "";
            YongLiang = "";
            DianZiJianGuanMa = "";
            BenWenMa = "";
            TiaoXingMa = "";
            WaiJianFlag = "";
            WaiJianHospCode = "";
            PinCi = "";
            ZhiXingTianShu = "";
            ChuYuanDaiYaoFlag = "";
            CountryYBCode = "";
            CountryYBName = "";
            HilistType = "";
        }
    }
}
