using BribeFen.Model;
using BribeFen.TMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Common;

namespace RenneZa.BribeFen.Fragments.TMapping
{
    /// <summary>
    /// 通用的映射接口
    /// </summary>
    public class GenericTMappingInterface : ITMappingInterface
    {
        public TMappingInterfaceContenxt context;

        /// <summary>
        /// 获取上下文
        /// </summary>
        /// <returns></returns>
        public TMappingInterfaceContenxt GetContext(TMappingInterface mInterface, TMappingBaseTable baseTable)
        {
            // One context object is kept per instance. Later calls overwrite its Interface and
            // BaseTable, so a context returned earlier shows the new values too.
            if (context == null)
            {
                context = new TMappingInterfaceContenxt(mInterface, baseTable);
            }
            else
            {
                context.Interface = mInterface;
                context.BaseTable = baseTable;
            }
            return context;
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="key"></param>
        /// <param name="pageSize"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public Task<TPaged<IDictionary<string, object>>> List(string key, int pageSize, int index)
        {
            // The range is 1-based and inclusive. pageSize 20 with index 0 gives 1–20, and index 2
            // gives 41–60.
            int start = pageSize * index + 1;
            int end = pageSize * (index + 1);
            Dictionary<string, object> param = new Dictionary<string, object>();
            // GetContext must have run first so that context is set.
            param["code"] = this.context.Interface.Code;
            param["mapping_table_code"] = this.context.BaseTable.MappingTableCode;
            param["start"] = start;
            param["end"] = end;
            param["key"] = key;
            // The hospital code is read from the shared His settings on every call.
            param["HOSPITAL_CODE"] = RenneZa.His.Common.His.his.HospitalCode;
            // The search form's values (copied into the context by the search work) go along,
            // without replacing the keys above.
            if (this.context.SearchParams != null)
            {
                foreach (var kv in this.context.SearchParams)
                {
                    if (!param.ContainsKey(kv.Key))
                    {
                        param[kv.Key] = kv.Value;
                    }
                }
            }
            // The base table's query service answers with the page's rows and the total count.
            string api = this.context.BaseTable.QueryApi;
            return Task.Run(() =>
            {
                var result = ServiceRequestV2.Post(api).Json().AddDataValues(param).Request().ResponseEntity;
                return new TPaged<IDictionary<string, object>>(result.TotalRecord(),
                    result.Dynamics()?.Select(row => (IDictionary<string, object>)row).ToList() ?? new List<IDictionary<string, object>>());
            });
        }

        /// <summary>
        /// 保存列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public Task<List<IDictionary<string, object>>> Save(List<IDictionary<string, object>> list)
        {
            // Each row goes to the base table's save service with the interface and table codes, as
            // List sends them; a failed request ends the save with its error.
            string api = this.context.BaseTable.SaveApi;
            string code = this.context.Interface.Code;
            string tableCode = this.context.BaseTable.MappingTableCode;
            return Task.Run(() =>
            {
                foreach (IDictionary<string, object> item in list)
                {
                    ServiceRequestV2.Post(api).Json().AddDataValues(new Dictionary<string, object>
                    {
                        { "code", code },
                        { "mapping_table_code", tableCode },
                        { "HOSPITAL_CODE", RenneZa.His.Common.His.his.HospitalCode },
                        { "data", item }
                    }).Request();
                }
                return list;
            });
        }

        /// <summary>
        /// 删除列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public Task<List<IDictionary<string, object>>> Delete(List<IDictionary<string, object>> list)
        {
            return Task.Run(() =>
            {
                return list;
            });
        }

        /// <summary>
        /// 上传列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public Task<List<IDictionary<string, object>>> Upload(List<TMappingModel> list)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 删除上传列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public Task<List<IDictionary<string, object>>> DeleteUpload(List<TMappingModel> list)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// 获取数据库的数据
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public IDictionary<string, object> GetDbData(TMappingModel item)
        {
            // ToDbData must return a Dictionary instance, or the cast throws InvalidCastException.
            // It uses the BaseTable from the most recent GetContext call.
            return item.ToDbData(context.BaseTable);
        }
    }
}
