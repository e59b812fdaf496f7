/*
 * Carries the code and desc pair of a response's Result element; both Response classes create one
 * when constructed.
 */
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// 响应体Result
    /// </summary>
    public class Result
    {
        public Result()
        {
            // Absent elements stay empty strings after deserialization.
            Code = string.Empty;
            Desc = string.Empty;
        }
        /// <summary>
        /// 返回码
        /// </summary>
        [XmlElement("code")]
        public string Code { get; set; }
        /// <summary>
        /// 返回码描述
        /// </summary>
        [XmlElement("desc")]
        public string Desc { get; set; }
    }
}
