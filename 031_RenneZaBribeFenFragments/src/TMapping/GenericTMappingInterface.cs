using BribeFen.Model;
using BribeFen.TMapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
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
            return null;
        }

        /// <summary>
        /// 保存列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public Task<List<IDictionary<string, object>>> Save(List<IDictionary<string, object>> list)
        {
            return Task.Run(() =>
            {
                foreach (IDictionary<string, object> item in list)
                {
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
            return (Dictionary<string, object>)item.ToDbData(context.BaseTable);
        }
    }
}
