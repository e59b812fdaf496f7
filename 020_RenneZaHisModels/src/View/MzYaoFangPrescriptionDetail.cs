/*
 * Adds drug, origin and insurance-catalogue text fields and return quantities to a settlement
 * detail row for view use. Every property except MaxBackCoun reads and writes through the
 * inherited GetString/GetInt and SetValue, keyed by the property's own name via nameof. Renaming
 * such a property therefore also changes the key its value is stored under.
 */
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    public class MzYaoFangPrescriptionDetail : MzSettlementDetail
    {
        /// <summary>
        /// 生产厂家
        /// </summary>
        public string ProduceUnit { get { return GetString(nameof(ProduceUnit)); } set { SetValue(value, nameof(ProduceUnit)); } }

        /// <summary>
        /// 出产地
        /// </summary>
        public string OriginPlace { get { return GetString(nameof(OriginPlace)); } set { SetValue(value, nameof(OriginPlace)); } }

        /// <summary>
        /// 国药准字医保编码
        /// </summary>
        public string CountryYbCode { get { return GetString(nameof(CountryYbCode)); } set { SetValue(value, nameof(CountryYbCode)); } }

        /// <summary>
        /// 国药准字名称
        /// </summary>
        public string CountryYbName { get { return GetString(nameof(CountryYbName)); } set { SetValue(value, nameof(CountryYbName)); } }

        /// <summary>
        /// 自、乙
        /// </summary>
        public string PayType { get { return GetString(nameof(PayType)); } set { SetValue(value, nameof(PayType)); } }

        /// <summary>
        /// 医保药品目录编码
        /// </summary>
        public string YbCode { get { return GetString(nameof(YbCode)); } set { SetValue(value, nameof(YbCode)); } }

        /// <summary>
        /// 医保药品目录名称
        /// </summary>
        public string YbName { get { return GetString(nameof(YbName)); } set { SetValue(value, nameof(YbName)); } }

        /// <summary>
        /// 退药数量
        /// </summary>
        public int BackCount { get { return GetInt(nameof(BackCount)); } set { SetValue(value, nameof(BackCount)); } }

        /// <summary>
        /// 产地批次
        /// </summary>
        public string ProduceBatchNo { get { return GetString(nameof(ProduceBatchNo)); } set { SetValue(value, nameof(ProduceBatchNo)); } }

        /// <summary>
        /// Unlike the other properties, this value lives in a plain private field rather than going
        /// through the inherited GetInt/SetValue calls. Its setter accepts any int, and nothing
        /// here compares BackCount against it.
        /// </summary>
        private int maxBackCoun;
        /// <summary>
        /// 最大可退数量
        /// </summary>
        public int MaxBackCoun { get { return maxBackCoun; } set { this.maxBackCoun = value; } }
    }
}
