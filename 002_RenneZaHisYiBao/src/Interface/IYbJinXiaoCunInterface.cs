/*
 * Declares two async operations: one returns a Paged set of records for a filter dictionary, and
 * the other uploads a record list and returns how many uploads succeeded.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.His.YiBao.Model;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Interface
{
    /// <summary>
    /// UploadXiaoShou defaults to onlyUploadBindingTRC true, no uploadPreCall callback and
    /// errContinu false; ListPatientXiaoShouDetail takes its filters as a string-keyed dictionary
    /// along with a page size and a page number.
    /// </summary>
    public interface IYBJinXiaoCunInterface
    {
        /// <summary>
        /// 查询计划明细
        /// </summary>
        /// <returns></returns>
        Task<Paged<Object>> ListPatientXiaoShouDetail(Dictionary<string,object> data, int size, int page);

        /// <summary>
        /// 上传销售记录
        /// </summary>
        /// <param name="recList"></param>
        /// <param name="onlyUploadBindingTRC">只上传已经绑定药品目录的药品</param>
        /// <returns>上传成功的记录数</returns>
        Task<int> UploadXiaoShou(string mzOrZy, string registerId, List<object> recList, bool onlyUploadBindingTRC = true, Action<int, Object> uploadPreCall = null, bool errContinu = false);
    }
}
