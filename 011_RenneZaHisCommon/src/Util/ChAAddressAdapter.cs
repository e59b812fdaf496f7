/*
 * Looks up cascading province, city and district entries in the DicChineseArea table of the static
 * SQLite database file and maps each row's UID, ParentID and Name into WDAddress objects. One
 * shared instance serves all callers, and the three lookups run independently of each other. A
 * WDAddressLevel maps to the stored Layer column as the enum's integer value minus one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using RenneZa.Controls.Component;
using RenneZa.DB.SQLite;

namespace RenneZa.His.Common.Util
{
    /// <summary>
    /// 省市区级联地址选择适配器
    /// </summary>
    public class ChAAddressAdapter : IWDAddressDataAdapter
    {
        /// <summary>
        /// Shared instance; the class keeps no state between calls.
        /// </summary>
        public static readonly ChAAddressAdapter Adapter = new ChAAddressAdapter();
        public static readonly string Table = "DicChineseArea";

        /// <summary>
        /// 通过标识检索数据
        /// </summary>
        public WDAddress FindAddressById(string id)
        {
            // Only the first row found is used, and a null or empty result gives null.
            List<dynamic> adrs = LocalDbCacheHelper.QueryTableDatas(Table, new Dictionary<string, object>() { { "UID", id } }, "UID",SysConstant.StaticDbFilePath());
            if (adrs == null || adrs.Count == 0)
                return null;

            var adr = new WDAddress
            {
                Id = adrs[0].UID.ToString(),
                PId = adrs[0].ParentID?.ToString(),
                Name = adrs[0].Name
            };
            return adr;
        }

        /// <summary>
        /// 通过名称检索数据
        /// </summary>
        public WDAddress FindAddressByName(string name, WDAddressLevel level, bool like = false)
        {
            // Single quotes are doubled so the name stays inside the SQL string literal, and a
            // null name becomes empty.
            var safeName = (name ?? string.Empty).Replace("'", "''");
            var sql = "SELECT * FROM " + Table + " WHERE ";
            // An exact match also filters by layer, so a level whose value is 2 gives Layer = 1.
            // The LIKE branch ignores the level and takes the first row whose name contains the
            // text.
            if (!like)
                sql += "Name = '" + safeName + "' AND Layer = " + ((int)level - 1);
            else
                sql += "Name LIKE '%" + safeName + "%' " ;

            List<dynamic> adrs = LocalDbCacheHelper.QueryDatas(sql, new Dictionary<string, object>(),SysConstant.StaticDbFilePath());
            if (adrs == null || adrs.Count == 0)
                return null;

            var adr = new WDAddress
            {
                Id = adrs[0].UID.ToString(),
                PId = adrs[0].ParentID?.ToString(),
                Name = adrs[0].Name
            };
            return adr;
        }

        /// <summary>
        /// 通过父级检索数据
        /// </summary>
        /// <param name="pId">父级，省份父级为空</param>
        public List<WDAddress> FindAddressByPId(string pId, WDAddressLevel lv)
        {
            var sql = "SELECT * FROM " + Table + " WHERE Layer = " + ((int)lv - 1);
            // With no parent, every entry of that layer is returned, which is how provinces are
            // listed.
            if (string.IsNullOrEmpty(pId))
                sql += "";
            else
            {
                long parentId;
                // A parent id that is not an integer gives an empty list without querying.
                if (!long.TryParse(pId, NumberStyles.Integer, CultureInfo.InvariantCulture, out parentId))
                    return new List<WDAddress>();
                sql = sql + " AND ParentID = " + parentId.ToString(CultureInfo.InvariantCulture) + "";
            }
            List<dynamic> adrs = LocalDbCacheHelper.QueryDatas(sql,new Dictionary<string, object>(), SysConstant.StaticDbFilePath());
            var adrList = new List<WDAddress>();
            // A null query result also gives an empty list, so callers never receive null.
            if(null != adrs)
            {
                adrs.ForEach(adr =>
                {
                    adrList.Add(new WDAddress
                    {
                        Id = adr.UID.ToString(),
                        PId = adr.ParentID?.ToString(),
                        Name = adr.Name
                    });
                });
            }
            return adrList;
        }
    }
}
