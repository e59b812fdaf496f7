/*
 * Models one remote-assistance work order, with every value kept under an upper-case key in the
 * inherited DictionaryModel store rather than in fields. The properties group into applicant
 * values with APPLY_DATE, handler values with DEAL_DATE and DEAL_RESULT, rating values with SCORE
 * and COMMENT_DATE, and remote-connection values with LAST_CONN_DATE and CONN_STATUS. All four
 * dates pass through JavaDateTimeConvert for JSON. A nested class holds camelCase filter names
 * that are separate from these storage keys.
 */
using System;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
using Newtonsoft.Json;
namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// Model 远程协助申请 
    /// </summary>
    public class BaseRemoteAssistance : DictionaryModel
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString("ID"); }
            set { SetValue(value, "ID"); }
        }
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospCode
        {
            get { return GetString("HOSP_CODE"); }
            set { SetValue(value, "HOSP_CODE"); }
        }
        /// <summary>
        /// 医院名称
        /// </summary>
        [JsonProperty]
        public string HsopName
        {
            // The property name HsopName is spelled differently from its key HOSP_NAME. GetString
            // and SetValue use only the key, so renaming the property leaves the stored value in
            // place but changes the JSON name Json.NET writes.
            get { return GetString("HOSP_NAME"); }
            set { SetValue(value, "HOSP_NAME"); }
        }
        /// <summary>
        /// 申请人ID
        /// </summary>
        [JsonProperty]
        public string UserId
        {
            get { return GetString("USER_ID"); }
            set { SetValue(value, "USER_ID"); }
        }
        /// <summary>
        /// 申请人
        /// </summary>
        [JsonProperty]
        public string UserName
        {
            get { return GetString("USER_NAME"); }
            set { SetValue(value, "USER_NAME"); }
        }
        /// <summary>
        /// 申请时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ApplyDate
        {
            // The raw value is cast to DateTime?, so a null application time comes back as null.
            // JavaDateTimeConvert, not Json.NET's default date handling, decides the JSON form;
            // the other three dates follow the same pattern.
            get { return (DateTime?)GetValue("APPLY_DATE"); }
            set { SetValue(value, "APPLY_DATE"); }
        }
        /// <summary>
        /// 问题描述
        /// </summary>
        [JsonProperty]
        public string Question
        {
            get { return GetString("QUESTION"); }
            set { SetValue(value, "QUESTION"); }
        }
        /// <summary>
        /// 处理人ID
        /// </summary>
        [JsonProperty]
        public string DealUserId
        {
            get { return GetString("DEAL_USER_ID"); }
            set { SetValue(value, "DEAL_USER_ID"); }
        }
        /// <summary>
        /// 处理人
        /// </summary>
        [JsonProperty]
        public string DealUserName
        {
            get { return GetString("DEAL_USER_NAME"); }
            set { SetValue(value, "DEAL_USER_NAME"); }
        }
        /// <summary>
        /// 处理时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? DealDate
        {
            get { return (DateTime?)GetValue("DEAL_DATE"); }
            set { SetValue(value, "DEAL_DATE"); }
        }
        /// <summary>
        /// 处理结果
        /// </summary>
        [JsonProperty]
        public string DealResult
        {
            get { return GetString("DEAL_RESULT"); }
            set { SetValue(value, "DEAL_RESULT"); }
        }
        /// <summary>
        /// 满意度评价
        /// </summary>
        [JsonProperty]
        public int? Score
        {
            get { return (int?)GetValue("SCORE"); }
            set { SetValue(value, "SCORE"); }
        }
        /// <summary>
        /// 满意度说明
        /// </summary>
        [JsonProperty]
        public string CommentContent
        {
            get { return GetString("COMMENT_CONTENT"); }
            set { SetValue(value, "COMMENT_CONTENT"); }
        }
        /// <summary>
        /// 评论时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? CommentDate
        {
            get { return (DateTime?)GetValue("COMMENT_DATE"); }
            set { SetValue(value, "COMMENT_DATE"); }
        }
        /// <summary>
        /// 工单状态(0未处理 1已分配未处理2已处理已答复 3已处理未回复 4已完成)
        /// </summary>
        [JsonProperty]
        public int Status
        {
            // Status is read with GetInt into a plain int, unlike the nullable DealResultStatus
            // and ConnStatus, so the work-order state always has a numeric value.
            get { return GetInt("STATUS"); }
            set { SetValue(value, "STATUS"); }
        }
        /// <summary>
        /// 帮助主机ID
        /// </summary>
        [JsonProperty]
        public string ServerId
        {
            get { return GetString("SERVER_ID"); }
            set { SetValue(value, "SERVER_ID"); }
        }
        /// <summary>
        /// 是否处理（1已处理 2未处理）不需要在回访
        /// </summary>
        [JsonProperty]
        public int? DealResultStatus
        {
            // DEAL_RESULT_STATUS is stored apart from STATUS, so one record can carry a work-order
            // state and a null here. Comparing a null with 1 or 2 gives false.
            get { return (int?)GetValue("DEAL_RESULT_STATUS"); }
            set { SetValue(value, "DEAL_RESULT_STATUS"); }
        }
        /// <summary>
        /// 远程密码
        /// </summary>
        [JsonProperty]
        public string RemotePassword
        {
            // Carries JsonProperty and no converter, so it is stored and serialized the same way
            // as the other string properties.
            get { return GetString("REMOTE_PASSWORD"); }
            set { SetValue(value, "REMOTE_PASSWORD"); }
        }
        /// <summary>
        /// 上次远程连接时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? LastConnDate
        {
            get { return (DateTime?)GetValue("LAST_CONN_DATE"); }
            set { SetValue(value, "LAST_CONN_DATE"); }
        }
        /// <summary>
        /// 远程连接状态
        /// </summary>
        [JsonProperty]
        public int? ConnStatus
        {
            // ConnStatus and LastConnDate are separate keys, so updating the connection state does
            // not change the recorded connection time.
            get { return (int?)GetValue("CONN_STATUS"); }
            set { SetValue(value, "CONN_STATUS"); }
        }

        /// <summary>
        /// Names of the query filters the assistance list accepts.
        /// </summary>
        public static class __
        {
            /// <summary>
            /// These values are camelCase filter names, not the upper-case keys used by the
            /// properties, so passing one to GetString would look up a different key.
            /// </summary>
            public const string Begin = "begin";
            public const string End = "end";
            public const string HospCode = "hospCode";
            public const string UserId = "userId";
            /// <summary>
            /// Code refers to this constant as Stauts, and its value is the string status.
            /// </summary>
            public const string Stauts = "status";
            public const string Key = "key";
        }
    }

}
