/*
 * Holds one abnormal-upload record that links an apply id and apply kind to an upload id, its
 * status and the operator who made it. Fields are stored in the inherited DictionaryModel under
 * keys matching the property names, and Newtonsoft.Json uses those same names. ApplyId is read
 * through GetLong as a plain long. The other value fields are nullable and are read by casting the
 * result of GetValue.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    ///  异常上传记录表
    /// </summary>
    public class YbGyPriberixYjUpload : DictionaryModel
    {
        /// <summary>
        /// 医院编码
        /// </summary>
       [JsonProperty]
        public string HospitalCode
        {
            get { return base.GetString("HospitalCode"); }
            set { SetValue(value, "HospitalCode"); }
        }

        /// <summary>
        /// 申请ID
        /// </summary>
       [JsonProperty]
        public long ApplyId
        {
            get { return base.GetLong("ApplyId"); }
            set { SetValue(value, "ApplyId"); }
        }

        /// <summary>
        /// 申请类型（0门诊挂号申请，1医院申请）
        /// </summary>
       [JsonProperty]
        public int? ApplyKind
        {
            // Unboxing to int? succeeds only for a boxed int or null. Code that fills ApplyKind
            // must therefore store an int, not a long or a string.
            get { return (int?)base.GetValue("ApplyKind"); }
            set { SetValue(value, "ApplyKind"); }
        }

        /// <summary>
        /// 上传ID
        /// </summary>
       [JsonProperty]
        public string UploadId
        {
            get { return base.GetString("UploadId"); }
            set { SetValue(value, "UploadId"); }
        }

        /// <summary>
        /// 上传状态（0.正常-1.异常）
        /// </summary>
       [JsonProperty]
        public int? UploadStatus
        {
            // This uses the same 0 normal / -1 abnormal codes as Status in YbGyPriberixYkCaiGouUpload.
            get { return (int?)base.GetValue("UploadStatus"); }
            set { SetValue(value, "UploadStatus"); }
        }

        /// <summary>
        /// 操作人账户
        /// </summary>
       [JsonProperty]
        public string UserName
        {
            get { return base.GetString("UserName"); }
            set { SetValue(value, "UserName"); }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? UploadTime
        {
            // JavaDateTimeConvert affects only the JSON representation. The stored value must
            // still be a DateTime or null, or this cast throws.
            get { return (DateTime?)base.GetValue("UploadTime"); }
            set { SetValue(value, "UploadTime"); }
        }

        /// <summary>
        /// 操作人ID
        /// </summary>
       [JsonProperty]
        public long? UserId
        {
            // UserId must be stored as a long. A boxed int here fails the unboxing cast even
            // though the number would fit.
            get { return (long?)base.GetValue("UserId"); }
            set { SetValue(value, "UserId"); }
        }
       

    }
}
