/*
 * Looks up address records in the "wca_address" table of the local static SQLite database and maps
 * each row's id, pid and name into a WDAddress. The by-id and by-name lookups return only the
 * first matching row, or null when nothing matches. The by-parent lookup returns every row at one
 * level. Stored levels are one lower than the WDAddressLevel integer value.
 */
using System;
using System.Collections.Generic;
using RenneZa.Controls.Component;
using RenneZa.DB.SQLite;

namespace RenneZa.His.Common.Util
{
    public class WCAAddressAdapter : IWDAddressDataAdapter
    {
        /// <summary>
        /// Shared instance for callers; the class keeps no per-instance state.
        /// </summary>
        public static readonly WCAAddressAdapter Adapter = new WCAAddressAdapter();
        public static readonly string Table = "wca_address";

        public WDAddress FindAddressById(string id)
        {
            // Filters on id and reads only the first row, so any further matches are ignored.
            var datas = LocalDbCacheHelper.QueryTableDatas(Table, new Dictionary<string, dynamic>() { { "id", id } }, "id", SysConstant.StaticDbFilePath());
            if (datas == null || datas.Count == 0)
            {
                return null;
            }

            dynamic item = datas[0];

            var adr = new WDAddress
            {
                Id = item.id.ToString(),
                PId = item.pid?.ToString(),
                Name = item.name
            };


            return adr;
        }

        public WDAddress FindAddressByName(string name, WDAddressLevel level, bool like = false)
        {
            string sqlCommand = "select * from " + Table;

            string sqlCommandWhere;
            var parameters = new Dictionary<string, dynamic>() { { "@name", name ?? string.Empty } };
            if (!like)
            {
                // The stored level is the enum value minus one; for example, an enum value of 2
                // queries level 1.
                sqlCommandWhere = " where name=@name and level=" + ((int)level - 1);
            }
            else
            {
                // The substring search ignores the level argument. A null name becomes an empty
                // string, so it matches every row and the first row is returned.
                sqlCommandWhere = " where name like '%' || @name || '%'";
            }

            var datas = LocalDbCacheHelper.QueryDatas(sqlCommand + sqlCommandWhere, parameters, SysConstant.StaticDbFilePath());
            if (datas == null || datas.Count == 0)
            {
                return null;
            }

            dynamic item = datas[0];

            var adr = new WDAddress
            {
                Id = item.id.ToString(),
                PId = item.pid?.ToString(),
                Name = item.name
            };


            return adr;
        }

        public List<WDAddress> FindAddressByPId(string pId, WDAddressLevel lv)
        {
            string sqlCommand = "select * from " + Table + " where level=" + ((int)lv - 1);
            var parameters = new Dictionary<string, dynamic>();
            // With no parent id, only Province adds pid=0 to select top-level rows. Other levels
            // return every row at that level.
            if (String.IsNullOrEmpty(pId))
            {
                if (lv == WDAddressLevel.Province)
                {
                    sqlCommand += " and pid=0";
                }
            }
            else
            {
                sqlCommand += " and pid=@pid";
                parameters.Add("@pid", pId);
            }

            List<dynamic> datas = LocalDbCacheHelper.QueryDatas(sqlCommand, parameters, SysConstant.StaticDbFilePath());

            List<WDAddress> adrList = new List<WDAddress>();
            // Callers always get a list, empty rather than null.
            if (datas == null)
            {
                return adrList;
            }

            datas.ForEach(adr =>
            {
                adrList.Add(new WDAddress
                {
                    Id = adr.id.ToString(),
                    PId = adr.pid?.ToString(),
                    Name = adr.name
                });
            });

            return adrList;
        }
    }
}
