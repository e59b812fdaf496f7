/*
 * Turns the drug records that HisSqlHelper returns for one app identifier into a list of
 * string-keyed dictionaries, one per record in the order they come back. Each record's fields are
 * copied under snake_case keys that repeat the property names, and its three date fields are first
 * converted by DateTimeUtil.ParseDateTimeStr.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.Common.Util;
using RenneZa.Common;
using System.Net.Http.Headers;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    /// <summary>
    /// 讯飞智能审方接口
    /// </summary>
    public partial class IFlytekPlug
    {
        #region 方法

        /// <summary>
        /// 获取所有标签内容
        /// </summary>
        /// <param name="appId">数据标识</param>
        /// <returns></returns>
        public static List<Dictionary<string, object>> GetDrunMessage(string appId)
        {

            //药品列表
            var drugList = HisSqlHelper.GetDrugMessage(appId);

            //药品明细列表
            var drugDetailList = HisSqlHelper.GetDrugDetailMessage(appId);

            //key是string，value可以时任何类型（包括用户自定义类型）
            var mainDictList = new List<Dictionary<string, object>>();

            // Produces one dictionary per drug record in query order, so an empty drug list gives
            // an empty result list.
            drugList.ForEach(m =>
            {
                // A new dictionary is made for each record so that the entries already added to
                // the result list are not changed.
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("drug_id", m.drug_id);
                // The create_time, drug_date and birthday values go through
                // DateTimeUtil.ParseDateTimeStr before they are stored, while every other field is
                // stored exactly as read.
                dictionary.Add("create_time", DateTimeUtil.ParseDateTimeStr(m.create_time));
                dictionary.Add("app_id", m.app_id);
                dictionary.Add("data_id", m.data_id);
                dictionary.Add("operator_id", m.operator_id);
                dictionary.Add("operator_name", m.operator_name);
                dictionary.Add("operator_role", m.operator_role);
                // Add throws on a repeated key, so any new field added here needs a key that is
                // not already in use.
                dictionary.Add("machine_no", m.machine_no);
                dictionary.Add("visit_id", m.visit_id);
                dictionary.Add("in_area_id", m.in_area_id);
                dictionary.Add("in_area_name", m.in_area_name);
                dictionary.Add("patient_id", m.patient_id);
                dictionary.Add("name", m.name);
                dictionary.Add("gender_cd", m.gender_cd);
                dictionary.Add("type", m.type);
                dictionary.Add("drug_date", DateTimeUtil.ParseDateTimeStr(m.drug_date));
                dictionary.Add("drug_doctor_id", m.drug_doctor_id);
                dictionary.Add("drug_doctor_name", m.drug_doctor_name);
                dictionary.Add("icd_cd", m.icd_cd);
                dictionary.Add("icd_name", m.icd_name);
                dictionary.Add("allergic_history", m.allergic_history);
                dictionary.Add("has_involve_surgical", m.has_involve_surgical);
                dictionary.Add("consciousness_status", m.consciousness_status);
                dictionary.Add("icu_medication", m.icu_medication);
                dictionary.Add("height", m.height);
                dictionary.Add("weight", m.weight);
                dictionary.Add("birthday", DateTimeUtil.ParseDateTimeStr(m.birthday));
                dictionary.Add("infection_name", m.infection_name);
                dictionary.Add("extend", m.extend);
                var drugDetailLists = new List<Dictionary<string, object>>();
                // The dictionary is added to the shared result list, which is returned after the
                // whole drug list has been processed.
                mainDictList.Add(dictionary);
            });
            return mainDictList;
        }
        #endregion
    }
}
