/*
 * Plain data holder pairing an item code and a tracing code with a count.
 */
namespace RenneZa.His.Models.View
{
    /// <summary>
    /// 定义TraceCodeCounts 
    /// </summary>
    public class TraceCodeCounts
    {
        public string ItemCode { get; set; }
        public string TracingCode { get; set; }
        public int Count { get; set; }
    }
}
