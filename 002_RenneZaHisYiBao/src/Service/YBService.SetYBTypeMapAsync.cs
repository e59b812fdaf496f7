/*
 * Builds the shared insurance-type map from the local hospital cache and loads the admission-type
 * list, only while the map is still null; any failure is shown to the user and logged instead of
 * thrown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.YiBao.Service
{
    public partial class YBService
    {
        /// <summary>
        /// 获取医保类型对应的内容
        /// </summary>
        public static async Task SetYBTypeMapAsync()
        {
            try
            {
                if (YBTypeMap == null)
                {
                    // Keys are PkId and values are "Lx:Name"; a duplicate PkId makes ToDictionary
                    // throw, which lands in the catch below.
                    YBTypeMap = HisLocalCacheUtil.HospitalYiBaoDatas().Cast<dynamic>().ToDictionary(b => (int)b.PkId, b => (string)(b.Lx + ":" + b.Name));
                    YBTypeMap.Remove(0);

                    _RuYuanTypeList = await RenneZa.Api.V2.His.Api.BaseDjlxApi.List(2);
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert("同步医保数据失败：" + ex.Message);
                log.Error($"同步医保数据失败：{ex.Message}");
            }
        }
    }
}
