using System.Collections.Generic;

namespace RenneZa.His.MenZhen
{
    /// <summary>Tables the outpatient screens share for the session.</summary>
    public static class HisGlobalConst
    {
        /// <summary>登记类型 by code (e.g. "MZ2"), with their charge category.</summary>
        public static readonly BaseDjlxTable BaseDJLX = new BaseDjlxTable();
    }

    /// <summary>
    /// Registration types by code. A code not yet known is its own charge category until one is set.
    /// </summary>
    public class BaseDjlxTable
    {
        private readonly Dictionary<string, BaseDjlxItem> items = new Dictionary<string, BaseDjlxItem>();

        public BaseDjlxItem this[string code]
        {
            get
            {
                lock (items)
                {
                    if (!items.TryGetValue(code, out var item))
                    {
                        item = new BaseDjlxItem { Code = code, SFLB = code };
                        items[code] = item;
                    }
                    return item;
                }
            }
        }
    }

    public class BaseDjlxItem
    {
        public string Code { get; set; }

        /// <summary>收费类别</summary>
        public string SFLB { get; set; }
    }
}
