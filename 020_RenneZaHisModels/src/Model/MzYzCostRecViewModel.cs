using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.Model
{
    /// <summary>
    /// MzYzCostRecViewModel
    /// </summary> 
    public class MzYzCostRecViewModel : MzYzCostRec
    {
        /// <summary>
        /// 金额（原来总金额MzCostDetailsViewModel.TotalMoney   现取单价*个数）
        /// </summary>
        public decimal Money
        {
            // The getter only reads what was stored, and nothing here multiplies price by count.
            // The caller must store that product, e.g. unit price 2.50 with count 4 is set as
            // 10.00.
            get { return GetDecimal("Money"); }
            set { SetValue(value, "Money"); }
        }
        /// <summary>
        /// 是否显示价格（药房药品特有）
        /// </summary> 
        public bool IsPriceVis
        {
            get { return GetBool("IsPriceVis"); }
            set { SetValue(value, "IsPriceVis"); }
        }
        /// <summary>
        /// 退药可用数量
        /// </summary>
        public decimal OriginalNumber
        {
            get { return GetDecimal("OriginalNumber"); }
            set { SetValue(value, "OriginalNumber"); }
        }
        public string CountryYbCode
        {
            get { return GetString("CountryYbCode"); }
            set { SetValue(value, "CountryYbCode"); }
        }
        /// <summary>
        /// 药品自费编码
        /// </summary>
        public string YbCode
        {
            get { return GetString("YbCode"); }
            set { SetValue(value, "YbCode"); }
        }

        public string CountryYbName
        {
            get { return GetString("CountryYbName"); }
            set { SetValue(value, "CountryYbName"); }
        }

        public string YbName
        {
            get { return GetString("YbName"); }
            set { SetValue(value, "YbName"); }
        }

        /// <summary>
        /// 灰化，不能选（药房退药使用）
        /// </summary> 
        public string VisibilityStatus
        {
            get { return GetString("VisibilityStatus"); }
            set { SetValue(value, "VisibilityStatus"); }
        }


        [Newtonsoft.Json.JsonProperty]
        /// <summary>
        /// IsDispart   用于退费/重收时判断是否需退药，
        /// </summary> 
        public bool IsDispart
        {
            // Unlike the GetBool-based properties, this casts the raw stored value, so the stored
            // value has to be a bool.
            get { return (bool)GetValue("IsDispart"); }
            set { SetValue(value, "IsDispart"); }
        }

    }
}
