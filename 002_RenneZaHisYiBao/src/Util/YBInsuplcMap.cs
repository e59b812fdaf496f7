/*
 * Maps two-digit codes to Chinese medical insurance category names in one static dictionary.
 */
using System.Collections.Generic;

namespace RenneZa.His.YiBao.Util
{
    public partial class YBInsuplcMap
    {
        /// <summary>
        /// Indexing with an unlisted code such as "13" throws KeyNotFoundException, so TryGetValue
        /// suits codes from outside input.
        /// </summary>
        public static Dictionary<string, string> InsuplcMap = new Dictionary<string, string>()
        {
            {"11","职工基本医疗保险(含离休干部医疗)" },
            {"12","职工基本医疗保险(退休人员)" },
            {"16","公务员医疗补助" },
            {"21","城镇居民基本医疗保险" },
            {"22","新型农村合作医疗" },
            {"31","新生儿医疗保险" },
            {"32","城镇一老一小" },
            {"51","工伤保险" },
            {"52","生育保险" },
            {"71","寿险理赔人员" },
            {"91","企业补充医疗保险" },
            {"99","其他来费人员" }
        };
    }
}
