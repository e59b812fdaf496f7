/*
 * Holds one line of a cost detail: its quantity and price, the amounts split out by policy, the
 * charge item flags, and the hospital, patient and upload it belongs to. Every value lives in the
 * DictionaryModel base and is read through the typed helpers GetLong, GetDecimal and GetString, or
 * through GetValue with a cast for the nullable amounts. Json.NET serializes each property through
 * its JsonProperty mark.
 */
using Newtonsoft.Json;

using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// YbZyCostDetail
    /// </summary>
    public class YbZyCostDetail : DictionaryModel
    {
        /// <summary>
        /// Id and UploadId are non-nullable longs read through GetLong, so neither exposes a null.
        /// </summary>
        [JsonProperty]
        /// Id
        public long Id { get => GetLong();set => SetValue(value); }

        /// <summary>
        /// The total, quantity, price and price cap are plain decimals read through GetDecimal, so
        /// they never surface as null.
        /// </summary>
        [JsonProperty]
        /// 收费项目合计金额
        public decimal DetItemFeeSumamt { get => GetDecimal();set => SetValue(value); }

        [JsonProperty]
        /// 数量
        public decimal Cnt { get => GetDecimal();set => SetValue(value); }

        [JsonProperty]
        /// 价格
        public decimal Pric { get => GetDecimal();set => SetValue(value); }
        
        [JsonProperty]
        /// 价格上限
        public decimal PricUplmtAmt { get => GetDecimal();set => SetValue(value); }
        
        /// <summary>
        /// From here the amounts cast GetValue() to decimal?, so a null stored in the base stays
        /// null. An amount that was never set can then be told apart from one set to 0.
        /// </summary>
        [JsonProperty]
        /// 自费比列
        public decimal? SelfpayProp { get => (decimal?)GetValue();set => SetValue(value); }
        
        [JsonProperty]
        /// 全自费金额/项目个人自付金额
        public decimal? FulamtOwnpayAmt { get => (decimal?)GetValue();set => SetValue(value); }

        [JsonProperty]
        /// 超限价自付金额
        public decimal? OverlmtAmt { get => (decimal?)GetValue();set => SetValue(value); }
        
        [JsonProperty]
        /// 先行自付金额
        public decimal? PreselfpayAmt { get => (decimal?)GetValue();set => SetValue(value); }
        
        [JsonProperty]
        /// 符合政策范围金额
        public decimal? InscpScpAmt { get => (decimal?)GetValue();set => SetValue(value); }

        [JsonProperty]
        /// 收费项目等级
        public string ChrgitmLv { get => GetString();set => SetValue(value); }

        [JsonProperty]
        /// 医疗收费项目类别
        public string MedChrgitmType { get => GetString();set => SetValue(value); }
        
        /// <summary>
        /// The flags are kept as raw strings, and nothing in this class parses or checks their
        /// values.
        /// </summary>
        [JsonProperty]
        /// 基本药物标志
        public string BasMednFlag { get => GetString();set => SetValue(value); }

        [JsonProperty]
        /// 医保谈判药品标志
        public string HiNegoDrugFlag { get => GetString();set => SetValue(value); }

        [JsonProperty]
        /// 儿童用药标志
        public string ChldMedcFlag { get => GetString();set => SetValue(value); }

        [JsonProperty]
        /// 目录特项标志
        public string ListSpItemFlag { get => GetString();set => SetValue(value); }

        [JsonProperty]
        /// 限制使用标志
        public string LmtUsedFlag { get => GetString();set => SetValue(value); }

        [JsonProperty]
        /// 直报标志
        public string DrtReimFlag { get => GetString();set => SetValue(value); }
        
        [JsonProperty]
        /// 备注
        public string Memo { get => GetString();set => SetValue(value); }
        
        [JsonProperty]
        /// 医院编码
        public string HospCode { get => GetString();set => SetValue(value); }
        
        [JsonProperty]
        /// 患者编码
        public string PatientCode { get => GetString();set => SetValue(value); }
        
        /// <summary>
        /// UploadId is a long here, unlike the string UploadId in YbYkPanCunUpload, so the two
        /// models' values can't be assigned to each other without a conversion.
        /// </summary>
        [JsonProperty]
        /// 上传明细
        public long UploadId { get => GetLong();set => SetValue(value); }
    }
}
