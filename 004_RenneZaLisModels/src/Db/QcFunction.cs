using System;

namespace RenneZa.Lis.Models.Db
{
    /// <summary>
    /// 质控测量方法
    /// </summary>
    public class QcFunction:DbAttributeBaseModel
    {
        /// <summary>
        /// Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Id { get { return GetString("Id"); } set { SetValue(value, "Id"); } }
        /// <summary>
        /// 医院编码
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string HospitalCode { get { return GetString("HospitalCode"); } set { SetValue(value, "HospitalCode"); } }
        /// <summary>
        /// 名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Name { get { return GetString("Name"); } set { SetValue(value, "Name"); } }
        /// <summary>
        /// 备注
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Remark { get { return GetString("Remark"); } set { SetValue(value, "Remark"); } }
        /// <summary>
        /// 创建日期
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public DateTime CreateDate2 { get { return GetDateTime("CreateDate2"); } set { SetValue(value, "CreateDate2"); } }
    }
}
