/*
 * A settlement result record that Json.NET can fill. Named properties bind to matching JSON
 * members, and any member without a matching property goes into SourceData through the
 * extension-data attribute. The string indexer reads and writes that same dictionary, so extra
 * values can be looked up by key after deserialization. The constructor creates SourceData, a
 * 20-slot decimal array of zeros and a 20-slot string array of empty strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Model
{
    public class YBMenZhenJieSuan
    {
        /// <summary>
        /// 医保登记编号
        /// </summary>
        public string YiBaoDengJiId { get; set; }
        /// <summary>
        /// 个人编号
        /// </summary>
        public string GeRenCode { get; set; }
        /// <summary>
        /// 医保付款方式
        /// </summary>
        public string YBPayType { get; set; }
        /// <summary>
        /// 险种类型(暂时未明确)对应医保开单时的医保类型YBType
        /// </summary>
        public string InsureType { get; set; }
        /// <summary>
        ///险种(未完全确认)
        /// </summary>
        public string XianZhong { get; set; }
        public string IDType { get; set; }
        public string IDNo { get; set; }
        public string CardCode { get; set; }
        public string CenterCode { get; set; }
        public string Name { get; set; }
        public string MenZhenNo { get; set; }
        public string YBJieSuanId { get; set; }
        public decimal Cost { get; set; }
        public decimal YBTongChouCost { get; set; }
        public decimal YBGeRenCost { get; set; }
        public decimal YBOtherCost { get; set; }
        public decimal YBTotalPay { get; set; }
        public decimal GeRenCash { get; set; }
        public decimal GeRenBalance { get; set; }
        public decimal YBBigCost { get; set; }
        public decimal YBTongChouSecondCost { get; set; }
        public string YBShowText { get; set; }
        /// <summary>
        /// 结算时间
        /// </summary>
        public string SetlTime { get; set; }
        /// <summary>
        /// PayType:2，医院垫付金额
        /// </summary>
        public decimal HospitalPay { get; set; }
        /// <summary>
        /// PayType:4，基金支付金额
        /// </summary>
        public decimal FundPaymentCost { get; set; }

        /// <summary>
        /// 药品明细
        /// </summary>
        public List<YBJieSuanPropertyGroup> Properties { get; set; }
        /// <summary>
        /// 结算成功后获取的字段
        /// </summary>
        public List<YBMenZhenUploadCostDetailReturn> CostDetailList { get; set; }
        /// <summary>
        /// The constructor does not create Properties, CostDetailList or this list. They stay null
        /// until they are assigned or deserialized.
        /// </summary>
        public List<YbMzJsxx01> Jsxx01List { get; set; }

        /// <summary>
        /// On read, Json.NET puts JSON members that match no property into this dictionary. On
        /// write, it emits the dictionary's entries as top-level members.
        /// </summary>
        [JsonExtensionData]
        public Dictionary<string, object> SourceData { get; set; }

        /// <summary>
        /// The getter throws KeyNotFoundException for a key that is not present. The setter adds a
        /// new entry or overwrites an existing one. A null key throws either way.
        /// </summary>
        public object this[string aKey]
        {
            get { return SourceData[aKey]; }
            set { SourceData[aKey] = value; }
        }

        /// <summary>
        /// Both arrays start with 20 slots, but their setters accept arrays of any length. Index
        /// against the actual Length, not a fixed 20.
        /// </summary>
        public decimal[] RNArray { get; set; }
        public string[] RCArray { get; set; }

        public YBMenZhenJieSuan()
        {
            // Created here so the indexer works on a freshly constructed object, without
            // deserialization having to supply the dictionary first.
            SourceData = new Dictionary<string, object>();
            RNArray = new decimal[20]; ;
            // Every slot starts as an empty string, not null, matching the 20 zeroed slots of
            // RNArray.
            RCArray = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        }
    }
}
