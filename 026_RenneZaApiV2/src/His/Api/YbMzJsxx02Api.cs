/*
 * Queries per-visit insurance cost-property records (YbMzJsxx02) from the HIS service.
 * ListPatientYbCostProperties is the base query. ListPatientYbCostPropertiesDynamics and
 * ListPatientYbCostPropertiesMap await it and reshape its list, into dynamic objects and a
 * code-to-value dictionary respectively. ListPatientYbJsxx02 hits the same endpoint synchronously.
 * GetListAll queries a separate endpoint keyed by settleId instead of ybId.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.Common;

namespace RenneZa.Api.V2.His.Api
{
    public class YbMzJsxx02Api : RenneZa.Api.V2.His.Api.Auto.YbMzJsxx02AutoApi
    {
        /// <summary>
        /// 根据门诊号查询病人的医保费用属性
        /// </summary>
        public static async Task<List<YbMzJsxx02>> ListPatientYbCostProperties(string hospCode, string registerId, string ybId)
        {
            // The three identifiers go as query-string arguments, and the response body is
            // deserialized into a list.
            return (await ServiceRequestV2.Get("/his/v4/yb_mz_jsxx02/query/patientYbCostProperties")
               .Arg("hospCode", hospCode)
               .Arg("registerId", registerId)
               .Arg("ybId", ybId)
               .RequestAsync()).List<YbMzJsxx02>();
        }

        /// <summary>
        /// 门诊结算的全部医保费用属性
        /// </summary>
        public static async Task<List<YbMzJsxx02>> GetListAll(string hospCode, string registerId, string settleId)
        {
            return (await ServiceRequestV2.Get("/his/v4/yb_mz_jsxx02/query/listAll")
               .Arg("hospCode", hospCode)
               .Arg("registerId", registerId)
               .Arg("settleId", settleId)
               .RequestAsync()).List<YbMzJsxx02>();
        }

        /// <summary>
        /// 根据门诊号查询病人的医保费用属性
        /// </summary>
        public static List<YbMzJsxx02> ListPatientYbJsxx02(string hospCode, string registerId, string ybId)
        {
            // Request() runs without await, so the calling thread waits for the response before
            // the list is read from ResponseEntity.
            return ServiceRequestV2.Get("/his/v4/yb_mz_jsxx02/query/patientYbCostProperties")
               .Arg("hospCode", hospCode)
               .Arg("registerId", registerId)
               .Arg("ybId", ybId)
               .Request().ResponseEntity.List<YbMzJsxx02>();
        }

        /// <summary>
        /// 根据门诊号查询病人的医保费用属性
        /// </summary>
        public static async Task<List<Object>> ListPatientYbCostPropertiesDynamics(string hospCode, string registerId, string ybId)
        {
            // If the query returns null, ?. skips ForEach, so the caller gets an empty list rather
            // than null.
            List<object> list = new List<object>();

            (await ListPatientYbCostProperties(hospCode, registerId, ybId))?.ForEach(p => {
                // Going through IDictionary lets members be set by string key. Each object exposes
                // only Name, Code, Value and ValueCode.
                IDictionary<string, object> expo = new System.Dynamic.ExpandoObject();

                expo["Name"] = p.Name;
                expo["Code"] = p.Code;
                expo["Value"] = p.Value;
                expo["ValueCode"] = p.ValueCode;

                list.Add(expo);
            });

            return list;
        }

        /// <summary>
        /// 根据门诊号查询病人的医保费用属性
        /// </summary>
        public static async Task<Dictionary<string, string>> ListPatientYbCostPropertiesMap(string hospCode, string registerId, string ybId)
        {
            var ybProperties = new Dictionary<string, string>();
            
            (await ListPatientYbCostProperties(hospCode, registerId, ybId))?.ForEach(p => {
                // The indexer overwrites rather than throwing on duplicates, so the last entry per
                // Code wins. For example, entries (Code "A", ValueCode "1") then ("A", "2") leave
                // A→"2".
                ybProperties[p.Code] = p.ValueCode;
            });

            return ybProperties;
        }
    }
}
