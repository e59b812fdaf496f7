/*
 * Represents one hospital settlement method and stores every value under an upper-case key in the
 * inherited DictionaryModel store. Keys such as PAYCODE and HOSPITALCODE are written without
 * underscores. Getters pick the reader by type: GetString for codes and names, GetLong for Type,
 * and GetValue with a nullable cast for Status and OrderNo. Every property is exposed to Json.NET.
 */
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using Newtonsoft.Json;
namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Model 医院结算方式 
    /// </summary>
    public class BasePayType : DictionaryModel
    {
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString("HOSPITALCODE"); }
            set { SetValue(value, "HOSPITALCODE"); }
        }
        /// <summary>
        /// 结算方式编码
        /// </summary>
        [JsonProperty]
        public string PayCode
        {
            get { return GetString("PAYCODE"); }
            set { SetValue(value, "PAYCODE"); }
        }
        /// <summary>
        /// 结算方式名称
        /// </summary>
        [JsonProperty]
        public string PayName
        {
            get { return GetString("PAYNAME"); }
            set { SetValue(value, "PAYNAME"); }
        }
        /// <summary>
        /// 结算区分
        ///（0 门诊挂号结算 1 门诊结算 2 住院结算）
        /// </summary>
        [JsonProperty]
        public long Type
        {
            // Type is read through GetLong into a non-nullable long, so it always yields a number,
            // and the settlement kinds listed above arrive as those long values.
            get { return GetLong("TYPE"); }
            set { SetValue(value, "TYPE"); }
        }
        /// <summary>
        /// 状态(1启用 0禁用)
        /// </summary>
        [JsonProperty]
        public int? Status
        {
            // Status and OrderNo are nullable, so a null from GetValue stays null. A null status
            // is neither 1 nor 0 when compared with ==, so code testing for enabled or disabled
            // sees false in both tests.
            get { return (int?)GetValue("STATUS"); }
            set { SetValue(value, "STATUS"); }
        }
        /// <summary>
        /// 序列号
        /// </summary>
        [JsonProperty]
        public int? OrderNo
        {
            get { return (int?)GetValue("ORDERNO"); }
            set { SetValue(value, "ORDERNO"); }
        }
        /// <summary>
        /// 拼音助记码
        /// </summary>
        [JsonProperty]
        public string PyCode
        {
            // The three mnemonic codes are kept under separate keys PYCODE, WBCODE and ZJCODE and
            // are read and written independently of PayName and of each other.
            get { return GetString("PYCODE"); }
            set { SetValue(value, "PYCODE"); }
        }
        /// <summary>
        /// 五笔助记码
        /// </summary>
        [JsonProperty]
        public string WbCode
        {
            get { return GetString("WBCODE"); }
            set { SetValue(value, "WBCODE"); }
        }
        /// <summary>
        /// 自动助记码
        /// </summary>
        [JsonProperty]
        public string ZjCode
        {
            get { return GetString("ZJCODE"); }
            set { SetValue(value, "ZJCODE"); }
        }
    }

}
