using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// 请求体
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [XmlRoot("Request")]
    public class Request<T>
        where T : class
    {
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public Request()
        {
            Header = new RequestHeader();
            // For a class T this is null. Because Data is marked IsNullable, it is then written as
            // a nil Data element instead of being left out.
            Data = default(T);
        }

        /// <summary>
        /// 请求头
        /// </summary>
        [XmlElement("Header")]
        public RequestHeader Header { get; set; }
        /// <summary>
        /// 请求体
        /// </summary>
        [XmlElement("Data", IsNullable = true)]
        public T Data { get; set; }
    }
}
