using System.Collections.Generic;

namespace RenneZa.His.Models.OUT
{
    /// <summary>
    /// Answer of an order operation: memo is what the server returned for it.
    /// </summary>
    public class YiZhuTransactionOUT
    {
        public object memo { get; set; }
    }

    /// <summary>
    /// A row of the proofreading report: every field the server sends is kept under its own name.
    /// </summary>
    public class ReturnYzDateByJiaoDui : Dictionary<string, object>
    {
    }
}
