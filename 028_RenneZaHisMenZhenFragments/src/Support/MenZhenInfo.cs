using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>Outpatient dictionaries the order entry reads.</summary>
    public static class MenZhenInfo
    {
        /// <summary>
        /// The outpatient order types, loaded once into CommDataCache.MzYiZhuLeiXingList (the order
        /// entry's own route); the caller gets its own copy, so adding a column leaves the cache as it is.
        /// </summary>
        public static async Task<List<GyDictYzType>> GetGyYzTypes()
        {
            if (CommDataCache.MzYiZhuLeiXingList == null || CommDataCache.MzYiZhuLeiXingList.Count == 0)
                CommDataCache.MzYiZhuLeiXingList = await ServiceRequestV2.Get("OrderService/GetDicYzType").Arg("type", SysConstant.MZ.ToString()).RequestList<GyDictYzType>("1.0.0");
            return new List<GyDictYzType>(CommDataCache.MzYiZhuLeiXingList ?? new List<GyDictYzType>());
        }
    }
}
