/*
 * Static async helpers for inpatient bed and register lists that delegate to ZyRegisterInfoApi and
 * ZyYzRecApi. The bed queries pass the caller's dictionary through unchanged and convert the rows
 * to BedPatientModel with ParseCameCaseList, using '_' as the separator. The register queries
 * build their own filter dictionaries with a fixed state. The order check turns its rows into one
 * text message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client.Data;
using RenneZa.His.Models.Db;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common.Util;

namespace RenneZa.His.ZhuYuan.Api
{
    public class RuChuZhuanKeApi
    {
        /// <summary>
		/// 床位在床病人列表
		/// </summary>
		public static async Task<List<BedPatientModel>> ListOnBedPatient(Dictionary<string, object> queryData)
        {
            var data = await ZyRegisterInfoApi.ListOnBed(queryData);
            return DbDataConvert.ParseCameCaseList<BedPatientModel>(data, '_');
        }

        public static async Task<List<BedPatientModel>> ListPatientForBed(Dictionary<string, object> queryData)
        {
            var dataList = await ZyRegisterInfoApi.ListForBed(queryData);
            return DbDataConvert.ParseCameCaseList<BedPatientModel>(dataList, '_');
        }

        public static async Task<List<ZyRegisterInfo>> ListWaitingEnterPatient(string hospCode, long deptId, string key)
        {
            // The state filter is the string "0", and the search key is passed on as given.
            return await ZyRegisterInfoApi.ListRegister(new Dictionary<string, object>
            {
                { "hospCode", hospCode },
                { "dept_id", deptId },
                { "key", key },
                { "state", "0" }
            });
        }

        public static async Task<List<ZyRegisterInfo>> ListWaitingSettlePatient(string hospCode, long deptId)
        {
            // Same query as ListWaitingEnterPatient, but with state "1" and no search key.
            return await ZyRegisterInfoApi.ListRegister(new Dictionary<string, object>
            {
                { "hospCode", hospCode },
                { "dept_id", deptId },
                { "state", "1" }
            });
        }


        public static async Task<string> ListYiZhuNotFinished(string hospCode, string registerId, string deptId)
        {
            var list = await ZyYzRecApi.ListYiZhuNotFinished(hospCode, registerId, deptId);
            // Returns null rather than an empty string when there are no rows.
            if (list == null || list.Count() == 0) return null;
            string str = "";
            foreach (dynamic row in list)
            {
                dynamic item = ZhuYuanUtils.YiZhuStateExtDatas.ContainsKey(row.State + "") ? ZhuYuanUtils.YiZhuStateDatas[row.State + ""] : "";
                // Only an ExeState that renders as an empty string adds nothing; any other value
                // appends the expired mark.
                if ("".Equals(row.ExeState + "")) item += "";
                else item += ",已过期";
                str += string.Format("【{0}（{1}）{2}】\n", (object)row.ChargeName, (object)row.Spec, (object)item);
            }
            // Every entry ends in "\n", so this drops the final newline; one row gives "【A（B）C】".
            str = str.Substring(0, str.Length - 1);
            return str;
        }
    }
}
