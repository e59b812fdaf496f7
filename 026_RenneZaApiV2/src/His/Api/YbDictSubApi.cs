/*
 * Loads YbDictSub records through remote GET calls. It fetches either every record or those
 * returned for one hospital code, and turns either list into a map from YlType to SubName. GetMap
 * builds on ListAll and GetUseMap on HospitalYbSub, so each map call makes one fresh request.
 */
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api
{
    public class YbDictSubApi:YbDictSubAutoApi
    {
        public static async Task<List<YbDictSub>> ListAll() {
            var resp = await ServiceRequestV2
                .Get("医保字典子类型_查询全部记录")
                .RequestAsync();
            return resp.List<YbDictSub>("data", true);
        }

        public static async Task<List<YbDictSub>> HospitalYbSub(string hospitalCode = "") {
            var request = ServiceRequestV2
                .Get("医保字典子类型_查询可用字典子类型");
            // A null or empty code sends the request without the hospital argument.
            if (!string.IsNullOrEmpty(hospitalCode)) {
                request.Arg("医保医院编码", hospitalCode);
            }
            var ybDictSubs = await request.RequestList<YbDictSub>("data");
            return ybDictSubs;
        }
        
        public static async Task<Dictionary<string, string>> GetMap() {
            var ss = await ListAll();
            // Returns null when the list is null; ToDictionary throws if two records share a
            // YlType.
            return ss?.ToDictionary(k => k.YlType, v => v.SubName);
        }
        
        public static async Task<Dictionary<string, string>> GetUseMap(string hospitalCode) {
            var ss = await HospitalYbSub(hospitalCode);
            return ss?.ToDictionary(k => k.YlType, v => v.SubName);
        }

        public YbDictSubApi():base() { }
    }
}
