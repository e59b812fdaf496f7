/*
 * Holds the result of one LIS request as a plain data object for Newtonsoft.Json. Each value sits
 * in a private field behind a get/set pair with no checks, and the JsonProperty names set the
 * snake_case keys used on the wire. Dates are kept as strings exactly as received, and the
 * per-item results hang off ResultDetails as a list of ResultDetailModel. Nothing is computed or
 * validated here, so any field left out of the JSON stays null.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Newtonsoft.Json;

namespace RenneZa.Lis.Third
{
    /// <summary>
    /// 申请项目结果
    /// </summary>
    public class ApplyResultsModel
    {
        /// <summary>
        /// Serialized under "lis_code", not "lis_id", so the property name and the wire key differ
        /// and JSON producers must use lis_code.
        /// </summary>
        private string _lisId;
        /// <summary>
        /// LIS自增ID
        /// </summary>
        [JsonProperty("lis_code")]
        public string LisId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _lisId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _lisId = value;
            }
        }

        /// <summary>
        /// Holds the sample barcode. It uses the JSON key "code", the same key ApplyDetail.Code
        /// uses for an item code.
        /// </summary>
        private string _code;
        /// <summary>
        /// 样本条码
        /// </summary>
        [JsonProperty("code")]
        public string Code
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _code;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _code = value;
            }
        }

        /// <summary>
        /// Request number under "apply_id", stored as a string with no format check.
        /// </summary>
        private string _applyId;
        /// <summary>
        /// 申请单号
        /// </summary>
        [JsonProperty("apply_id")]
        public string ApplyId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _applyId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _applyId = value;
            }
        }

        /// <summary>
        /// Device name as sent under "equip_name", kept as free text.
        /// </summary>
        private string _equipName;
        /// <summary>
        /// 设备名称
        /// </summary>
        [JsonProperty("equip_name")]
        public string EquipName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _equipName;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _equipName = value;
            }
        }

        /// <summary>
        /// Sample type, stored as a string under "type" rather than an enum, so any value the JSON
        /// carries is accepted.
        /// </summary>
        private string _type;
        /// <summary>
        /// 样本类型
        /// </summary>
        [JsonProperty("type")]
        public string Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _type;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Requesting doctor's code under "doctor_id". It is paired with the name in _doctorName,
        /// but the two are set independently and nothing keeps them consistent.
        /// </summary>
        private string _doctorId;
        /// <summary>
        /// 医生编码
        /// </summary>
        [JsonProperty("doctor_id")]
        public string DoctorId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _doctorId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _doctorId = value;
            }
        }

        private string _doctorName;
        /// <summary>
        /// 申请医生
        /// </summary>
        [JsonProperty("doctor_name")]
        public string DoctorName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _doctorName;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _doctorName = value;
            }
        }

        /// <summary>
        /// Backs ReceiveDate, yet the JSON key is "result_date", so a payload field named
        /// receive_date would not land here.
        /// </summary>
        private string _receiveDate;
        /// <summary>
        /// 接收日期
        /// </summary>
        [JsonProperty("result_date")]
        public string ReceiveDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _receiveDate;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _receiveDate = value;
            }
        }

        /// <summary>
        /// Reviewing doctor's code and name map to "author_id" and "author_name". Like the
        /// requesting doctor's pair, they are not checked against each other.
        /// </summary>
        private string _authorId;
        /// <summary>
        /// 审核医生编码
        /// </summary>
        [JsonProperty("author_id")]
        public string AuthorId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _authorId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _authorId = value;
            }
        }

        private string _authorName;
        /// <summary>
        /// 审核医生名称
        /// </summary>
        [JsonProperty("author_name")]
        public string AuthorName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _authorName;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _authorName = value;
            }
        }

        /// <summary>
        /// Review date kept as the raw string under "author_date". Nothing parses it, so its format
        /// is whatever the sender used.
        /// </summary>
        private string _authorDate;
        /// <summary>
        /// 审核日期
        /// </summary>
        [JsonProperty("author_date")]
        public string AuthorDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _authorDate;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _authorDate = value;
            }
        }

        /// <summary>
        /// Institution code under "org_code", stored unchanged.
        /// </summary>
        private string _orgCode;

        /// <summary>
        /// 机构代码
        /// </summary>
        [JsonProperty("org_code")]
        public string OrgCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _orgCode;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _orgCode = value;
            }
        }

        /// <summary>
        /// Per-item results under "result_detail". The list stays null unless set or present in the
        /// JSON, so callers should check for null before iterating.
        /// </summary>
        private List<ResultDetailModel> _resultDetails;
        /// <summary>
        /// 结果详情
        /// </summary>
        [JsonProperty("result_detail")]
        public List<ResultDetailModel> ResultDetails
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _resultDetails;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The setter keeps the given list reference itself, so later changes to that list
                // show through this property.
                _resultDetails = value;
            }
        }
    }
}
