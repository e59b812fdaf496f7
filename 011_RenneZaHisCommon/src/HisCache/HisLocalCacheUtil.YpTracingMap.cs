/*
 * Keeps a local SQLite-backed cache of hospital data. It replaces a user's right codes and runs
 * delete, insert and update statements built from column-to-value dictionaries. It checks the
 * current user's stored password against two encrypted defaults. It serves drug records from an
 * in-memory list that is reloaded from the local table when that list is empty or older than three
 * minutes, and YpTracingMap indexes the list by a chosen column. FindYpInfoByCode queries the
 * remote service by tracing code and does not use the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.DB.SQLite;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.Common.HisCache
{
    public partial class HisLocalCacheUtil
    {
        public static void SaveUserRigthDatas(long userId, List<string> rights)
        {
            var datas = new List<dynamic>();
            foreach (var right in rights ?? new List<string>())
            {
                dynamic data = new System.Dynamic.ExpandoObject();
                data.USER_ID = userId;
                data.RIGHT_CODE = right;
                datas.Add(data);
            }
            var tableName = OL_User_Rights;
            // Rights are replaced, not merged: every row for the user is deleted first, so a null
            // or empty list leaves the user with no rights.
            LocalDbCacheHelper.ExecutSql($"DELETE FROM {tableName} WHERE USER_ID={userId}", null);
            if (rights?.Count > 0)
            {
                LocalDbCacheHelper.InsertDatas(tableName, datas, true);
            }
        }

        public static void Delete(
           string tableName,
           Dictionary<string, object> whereMap)
        {
            var whereStr = "";
            foreach (var item in whereMap)
            {
                // Each key serves as both the column name and the parameter name, so whereMap is
                // passed unchanged as the parameter set.
                whereStr += " AND " + item.Key + "=@" + item.Key;
            }
            // Strips the leading " AND": " AND A=@A AND B=@B" becomes " A=@A AND B=@B". An empty
            // map makes Substring throw.
            whereStr = whereStr.Substring(4);
            LocalDbCacheHelper.ExecutSql("DELETE FROM " + tableName + " WHERE " + whereStr + ";", whereMap);
        }

        internal static void Insert(
            string tableName, Dictionary<string, object> data)
        {
            var keys = "";
            var values = "";
            foreach (var item in data)
            {
                keys += "," + item.Key;
                values += ",@" + item.Key;
            }
            // Drops the leading comma from both lists. An empty data map makes Substring throw.
            keys = keys.Substring(1);
            values = values.Substring(1);
            LocalDbCacheHelper.ExecutSql("INSERT INTO " + tableName + " " + "(" + keys + ")" + " VALUES" + "(" + values + ");", data);
        }

        internal static void Update(
           string tableName,
           Dictionary<string, object> updateData,
           Dictionary<string, object> whereMap)
        {
            var whereStr = "";
            foreach (var item in whereMap)
            {
                whereStr += " AND " + item.Key + "=@" + item.Key;
            }
            whereStr = whereStr.Substring(4);

            var valueStr = "";
            // SET values get a "U_" parameter prefix, so a column present in both maps, such as
            // ID, binds as @ID in WHERE and @U_ID in SET without overwriting the other.
            var paramMap = new Dictionary<string, object>(whereMap);
            foreach (var item in updateData)
            {
                valueStr += "," + item.Key + "=" + "@U_" + item.Key;
                paramMap["U_" + item.Key] = item.Value;
            }
            valueStr = valueStr.Substring(1);
            LocalDbCacheHelper.ExecutSql("UPDATE " + tableName + " SET " + valueStr + " WHERE " + whereStr + ";", paramMap);
        }

        public static bool IsDefaultPwd()
        {
            var re = false;
            // Reads the row whose ID is the current user's ID. If there is no row, the method
            // returns false.
            var hospUsers = LoadTableData(Hospital_User, new Dictionary<string, object> { { "ID", His.his.UserId } }, "");
            if (hospUsers != null && hospUsers.Count > 0)
            {
                var defaultPwd = DeEncryption.EncryptDes("1", "<DES_KEY>");
                var md5Default = DeEncryption.EncryptDes("111111", "<DES_KEY>");
                dynamic dbUser = hospUsers[0];

                // The stored PASSWORD is compared with the DES encryption of each default string
                // under the same key.
                re = defaultPwd.Equals(dbUser.PASSWORD) || md5Default.Equals(dbUser.PASSWORD);
            }
            return re;
        }

        /// <summary>
        /// type picks the key column. Types 0–4 and 10 call ToDictionary directly, so a duplicate
        /// or null key throws. Types 5 and 6 skip nulls and keep the first record for each value.
        /// Any other type returns an empty map.
        /// </summary>
        public static Dictionary<object, object> YpTracingMap(int type = 0)
        {
            var all = YaoPinDatas();
            if (type == 0)
            {
                return all.ToDictionary(o => o.GY_DICT_DRUG_INFO_ID, o => o);
            }
            else if (type == 1)
            {
                return all.ToDictionary(o => o.DIRUG_PACK_CODE, o => o);
            }
            else if (type == 2)
            {
                return all.ToDictionary(o => o.PH_NAT_HISTORY_CODE, o => o);
            }
            else if (type == 3)
            {
                return all.ToDictionary(o => o.MINIMUM_SELLING_PACK_CODE, o => o);
            }
            else if (type == 4)
            {
                return all.ToDictionary(o => o.GYPH_DRUG_INFO_ID, o => o);
            }
            else if (type == 5)
            {
                return all.Where(o => o.SPECIFICATIONS != null).GroupBy(o => (object)o.SPECIFICATIONS).ToDictionary(g => g.Key, g => (object)g.First());
            }
            else if (type == 6)
            {
                return all.Where(o => o.DRUG_NAME != null).GroupBy(o => (object)o.DRUG_NAME).ToDictionary(g => g.Key, g => (object)g.First());
            }
            else if (type == 10)
            {
                // Only records whose STATUS equals the Effective status are indexed by tracing
                // code.
                return all.FindAll(o =>
                {
                    return o.STATUS == (int)CommonStatus.DataStatus.Effective;
                }).ToDictionary(o => o.TRACING_CODE, o => o);
            }
            return new Dictionary<object, object>();
        }

        /// <summary>
        /// 获取当前医药分货上的药品信息
        /// </summary>
        /// <returns></returns>
        public static List<dynamic> YaoPinDatas()
        {
            // Clearing YaoPins three minutes after LastUpdate makes the check below reload the
            // list.
            if (DateTime.Now.Subtract(LastUpdate).TotalMinutes > 3)
            {
                YaoPins = null;
            }
            // A reload runs whenever the list is null or empty, so an empty table is re-read on
            // every call.
            if ((YaoPins?.Count ?? 0) == 0)
            {
                System.Threading.Thread.SpinWait(1000);
                // A null load result is stored as an empty list, so the method never returns null.
                YaoPins = LoadTableData(YaoPin_Info, null, "") ?? new List<dynamic>();
                LastUpdate = DateTime.Now;
            }
            return YaoPins;
        }

        /// <summary>
        /// 重置药品匹配码表数据
        /// </summary>
        public static void ResetYaoPinDatas()
        {
            // An empty list, like null, forces a reload on the next YaoPinDatas call.
            YaoPins = new List<dynamic>();
        }

        public static GyDictDrugInfo FindYpInfoByCode(string code)
        {
            try
            {
                // Any exception from the request or the parsing is caught, and the method then
                // returns null.
                return ServiceRequestV2.Get("QueryDrugDictDrugInfo").Arg("tracing_code", code).Request("", true, 1).ResponseEntity.One<GyDictDrugInfo>("data", true);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
