/*
 * Holds one log record of a call to an insurance interface: the hospital and user who made it, the
 * insurance ID, the transaction code and name, the text sent and received, and when it happened.
 * No property has a backing field. Each one reads and writes the inherited DictionaryModel store
 * through GetString, GetLong, GetValue and SetValue, under a key equal to its own name. The
 * JsonProperty attribute exposes each property to Newtonsoft.Json under that same name.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 医保通用接口访问日志
    /// </summary>
    public class YbTyOpLog : DictionaryModel
    {
        /// <summary>
        /// 主键Id
        /// </summary>
        [JsonProperty]
        public long Id
        {
            // nameof makes the storage key the property name, and JsonProperty without a name
            // serializes under it too. Renaming the property therefore changes both the dictionary
            // key and the JSON field.
            get { return GetLong(nameof(Id)); }
            set { SetValue(value, nameof(Id)); }
        }
        /// <summary>
        /// 所属医院ID
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get { return GetString(nameof(HospCode)); }
            set { SetValue(value, nameof(HospCode)); }
        }
        [JsonProperty]
        public long? UserId
        {
            // Unboxing with (long?) accepts only null or a boxed long. A value held in the store
            // as another numeric type, such as int, throws InvalidCastException here.
            get { return (long?)GetValue(nameof(UserId)); }
            set { SetValue(value, nameof(UserId)); }
        }
        [JsonProperty]
        public string UserName
        {
            get { return GetString(nameof(UserName)); }
            set { SetValue(value, nameof(UserName)); }
        }
        /// <summary>
        /// 医保ID
        /// </summary>
        [JsonProperty]
        public int? YbId
        {
            // The same unboxing rule applies with int?: only null or a boxed int passes the cast.
            get { return (int?)GetValue(nameof(YbId)); }
            set { SetValue(value, nameof(YbId)); }
        }
        /// <summary>
        /// 交易编码
        /// </summary>
        [JsonProperty]
        public string ServiceCode
        {
            get { return GetString(nameof(ServiceCode)); }
            set { SetValue(value, nameof(ServiceCode)); }
        }
        /// <summary>
        /// 交易名称
        /// </summary>
        [JsonProperty]
        public string ServiceName
        {
            get { return GetString(nameof(ServiceName)); }
            set { SetValue(value, nameof(ServiceName)); }
        }
        [JsonProperty]
        public string InputData
        {
            // InputData and OutputData are plain strings, so this class does no parsing or
            // validation of the exchanged content.
            get { return GetString(nameof(InputData)); }
            set { SetValue(value, nameof(InputData)); }
        }
        [JsonProperty]
        public string OutputData
        {
            get { return GetString(nameof(OutputData)); }
            set { SetValue(value, nameof(OutputData)); }
        }
        /// <summary>
        /// 记录日期时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OpDate
        {
            // JSON reads and writes of OpDate go through JavaDateTimeConvert instead of
            // Newtonsoft's default date handling. The getter's cast accepts only null or a boxed
            // DateTime.
            get { return (DateTime?)GetValue(nameof(OpDate)); }
            set { SetValue(value, nameof(OpDate)); }
        }
    }
}
