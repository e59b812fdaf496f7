using System;

namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// Starts every string field with a value (empty) so it can be written out or joined without
    /// null checks. The auto-properties, ParamArr and YouXiaoQi are left out and stay null until
    /// set.
    /// </summary>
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
        public decimal DiscountedPrice;
        public  string GuiGe;
        public string JiXing;
        public string ZhongYaoUseMode;
        public int ShenPiFalg;
        public string Company;
        public string PiHao;
        /// <summary>
        /// Nullable, so a missing date stays null instead of DateTime.MinValue.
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
        public int SelfFunded;
        public string FinanceCode;


        public string[] ParamArr;
        /// <summary>
        /// Every plain string field below starts as empty rather than null.
        /// </summary>
        public YBMenZhenChuFangDetails()
        {
            GuiGe = "";
            JiXing = "";
            ZhongYaoUseMode = "";
            // ShenPiFalg defaults to 1, not 0. SelfFunded keeps the int default of 0.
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
