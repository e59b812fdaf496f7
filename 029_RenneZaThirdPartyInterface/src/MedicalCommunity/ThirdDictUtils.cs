/*
 * Caches third-party dictionary mappings fetched from a service and looks one up by HIS dictionary
 * id and value code. Call InitDictData before getDictValueInfo, which only searches the in-memory
 * list; both show errors in a dialog instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.BribeFen;
using Renneza.Service.Client;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity
{
    public static class ThirdDictUtils
    {
        public static List<dynamic> dictDatas = new List<dynamic>();
        public static async Task<bool> InitDictData()
        {
            try
            {
                // A loaded list is reused; an empty reply leaves it empty, so the next call
                // fetches again.
                if (dictDatas.Count == 0)
                {
                    dictDatas = await ServiceRequestV2.Get("api/dictValue/GetThirdDictValueList").RequestList();
                }

                return true;
            }
            catch (Exception e)
            {
                WdWinUtils.WinConfirm("初始化us字典值数据异常:" + e.Message, "错误");

            }
            return false;
        }

        public static dynamic getDictValueInfo(string hisDictID, string hisDictCode)
        {
            dynamic t = null;
            try
            {
                t = dictDatas.FindAll(t1 => t1.his_dict_id == hisDictID)
                           .FirstOrDefault(u => object.Equals(u.his_dict_value_code, hisDictCode));
            }
            catch (Exception e)
            {
                WdWinUtils.WinConfirm("查询字典转换数据异常:" + e.Message, "错误");
            }
            // Null when no entry matches or the lookup failed.
            return t;
        }
    }
}
