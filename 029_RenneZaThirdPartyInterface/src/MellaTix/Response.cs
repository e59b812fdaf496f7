using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// 响应体
    /// </summary>
    [XmlRoot("Response")]
    public class Response
    {
        /// <summary>
        /// Uses the same root as Response&lt;T&gt;, so it can read a typed response when only
        /// header and result matter. XmlSerializer skips unknown elements such as Data by default.
        /// </summary>
        public Response()
        {
            Header = new ResponseHeader();
            Result = new Result();
        }
        /// <summary>
        /// 响应头
        /// </summary>
        [XmlElement("Header")]
        public ResponseHeader Header { get; set; }
        /// <summary>
        /// Result
        /// </summary>
        [XmlElement("Result")]
        public Result Result { get; set; }
    }

    /// <summary>
    /// 响应体
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [XmlRoot("Response")]
    public class Response<T>
        where T : class
    {
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public Response()
        {
            Header = new ResponseHeader();
            Result = new Result();
            // Data here lacks IsNullable, so a null Data is omitted from the XML rather than
            // written as nil.
            Data = default(T);
        }

        /// <summary>
        /// 响应头
        /// </summary>
        [XmlElement("Header")]
        public ResponseHeader Header { get; set; }
        /// <summary>
        /// Result
        /// </summary>
        [XmlElement("Result")]
        public Result Result { get; set; }
        /// <summary>
        /// 响应体
        /// </summary>
        [XmlElement("Data")]
        public T Data { get; set; }
    }
}
