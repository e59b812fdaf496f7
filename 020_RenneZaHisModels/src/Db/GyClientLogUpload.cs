/*
 * Holds one client log upload record as column-keyed entries in the DictionaryModel store, with
 * each property a thin typed view over one key, such as CODE or LOG_FILE_PATH. Strings come
 * through GetString. The creation time, status and replay id use GetValue<T> with nullable types.
 * CreateTime alone is serialized through JavaDateTimeConvert.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
 {
    /// <summary>
    /// 【监护客户端日志上传】
    /// </summary>
    public class GyClientLogUpload:DictionaryModel
    {
        /// <summary>
        /// 【主键】
        /// </summary>
		[JsonProperty]
        public String Code {
			get { return GetString("CODE"); }
			// SetValue takes the value first and the key second. The key string here must stay
			// identical to the one in the getter for the round trip to work.
			set { SetValue(value,"CODE"); }
		}

        /// <summary>
        /// 【医院编码】
        /// </summary>
		[JsonProperty]
        public String HospitalCode {
			get { return GetString("HOSPITAL_CODE"); }
			set { SetValue(value,"HOSPITAL_CODE"); }
		}

        /// <summary>
        /// 【操作员编码】
        /// </summary>
		[JsonProperty]
        public String UserId {
			get { return GetString("USER_ID"); }
			set { SetValue(value,"USER_ID"); }
		}

        /// <summary>
        /// 【操作员姓名】
        /// </summary>
		[JsonProperty]
        public String UserName {
			get { return GetString("USER_NAME"); }
			set { SetValue(value,"USER_NAME"); }
		}

        /// <summary>
        /// 【错误信息】
        /// </summary>
		[JsonProperty]
        public String ErrorMsg {
			get { return GetString("ERROR_MSG"); }
			set { SetValue(value,"ERROR_MSG"); }
		}

        /// <summary>
        /// 【日志文件路径】
        /// </summary>
		[JsonProperty]
        public String LogFilePath {
			get { return GetString("LOG_FILE_PATH"); }
			set { SetValue(value,"LOG_FILE_PATH"); }
		}

        /// <summary>
        /// 【创建时间】
        /// </summary>
		[JsonProperty][JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CreateTime {
			get { return GetValue<DateTime?>("CREATE_TIME"); }
			set { SetValue(value,"CREATE_TIME"); }
		}

        /// <summary>
        /// 【状态：0 日志关闭，1开放时间节点】
        /// </summary>
		[JsonProperty]
        public int? Status {
			// The value is read with GetValue<Int32?>, so the int? property type can carry an
			// absent status rather than a forced number.
			get { return GetValue<Int32?>("STATUS"); }
			set { SetValue(value,"STATUS"); }
		}

        /// <summary>
        /// 【日志关闭时间- 表主键】
        /// </summary>
		[JsonProperty]
        public int? ReplayId {
			get { return GetValue<Int32?>("REPLAY_ID"); }
			set { SetValue(value,"REPLAY_ID"); }
		}

        /// <summary>
        /// 【备注】
        /// </summary>
		[JsonProperty]
        public String Remark {
			get { return GetString("REMARK"); }
			set { SetValue(value,"REMARK"); }
		}

        /// <summary>
        /// A parameterless constructor lets instances be created empty before their properties are
        /// set.
        /// </summary>
        public GyClientLogUpload()
        {
        }
    }
}
