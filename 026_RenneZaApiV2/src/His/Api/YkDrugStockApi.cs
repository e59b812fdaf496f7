/*
 * Static helpers that each build one ServiceRequestV2 call to a named "YkDrugStock" service route
 * and await it, adding to the members inherited from YkDrugStockAutoApi. Write operations (reset,
 * re-summing, expiry date, bar code, send description, price adjustment, container number) return
 * nothing to the caller. Reads pass their filters through Arg, while writes pass fields through
 * Add or AddDataValues, some after Json(). Most reads turn the response into a list of untyped
 * objects with Dynamics(). The methods keep no state and need no call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common;
using RenneZa.His.Models.Db;
using RenneZa.Common.Util;

namespace RenneZa.Api.V2.His.Api
{
    public class YkDrugStockApi : YkDrugStockAutoApi
    {
        /// <summary>
        /// Posts the caller's key/value pairs unchanged to the "ResetF0" route, so the dictionary
        /// keys must already match the field names that route reads.
        /// </summary>
        public static async Task Reset(Dictionary<string, object> data)
        {
            await ServiceRequestV2.Post("His.YkDrugStock.ResetF0").Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        public static async Task SumReset(string drugStockId)
        {
            await ServiceRequestV2.Post("His.YkDrugStock.SumReset").Add("drugStockId", drugStockId)
                .RequestAsync();
        }

        /// <summary>
        /// The service's rows are re-sorted here by SumMonth in ascending order, so callers get a
        /// month-ordered list whatever order the server sent; rows with equal SumMonth keep their
        /// relative order because OrderBy is a stable sort.
        /// </summary>
        public static async Task<List<YkStockMonthSum>> SummaryData(string drugStockId, int sumType)
        {
            var result = (await ServiceRequestV2.Get("His.YkDrugStock.SummaryData")
                .Arg("drugStockId", drugStockId)
                .Arg("sumType", sumType)
                .RequestList<YkStockMonthSum>()).OrderBy(a => a.SumMonth).ToList();
            return result;
        }

        /// <summary>
        /// Sends the whole YkDrugStock entity through AddDataValues, even though the route name
        /// points at a single field.
        /// </summary>
        public static async Task UpdateExpiryDate(YkDrugStock data)
        {
            await ServiceRequestV2.Put("His.YkDrugStock.UpdateExpiryDate").Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        public static async Task UpdateBarCodeNo(YkDrugStock data)
        {
            await ServiceRequestV2.Put("His.YkDrugStock.UpdateBarCodeNo").Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// 修改库存的发药说明 (SendDescription)
        /// </summary>
        public static async Task UpdateDesText(long id, string text)
        {
            // Sends only the id and the new text, leaving the rest of the stock row out of the
            // request.
            await ServiceRequestV2.Put("His.YkDrugStock.UpdateSendDescription").Json()
                .Add("id", id)
                .Add("sendDescription", text)
                .RequestAsync();
        }

        /// <summary>
        /// 按库存Id调价 (the server re-prices that stock row)
        /// </summary>
        public static async Task YkStockAdjustPriceByIdAsync(string id)
        {
            await ServiceRequestV2.Post("His.YkDrugStock.AdjustPriceById")
                .Add("id", id)
                .RequestAsync();
        }

        /// <summary>
        /// Unlike the methods below, the date range arrives already as long values and is only
        /// turned into strings here, so callers must do any DateTime conversion themselves.
        /// </summary>
        public static async Task<List<object>> ListJinXiaoCun(string hospCode, long dateStart, long dateEnd, string drugName, string drugCode, string drugStockId)
        {
            return (await ServiceRequestV2.Get("His.YkDrugStock.ListJinXiaoCun")
                .Arg("hospCode", hospCode)
                .Arg("dateStart", dateStart.ToString())
                .Arg("dateEnd", dateEnd.ToString())
                .Arg("drugName", drugName)
                .Arg("drugCode", drugCode)
                .Arg("drugStockId", drugStockId)
                .RequestAsync()).Dynamics();
        }

        public static async Task<List<object>> ListFaYaoForFenXi(string hospCode, string drugStockId, DateTime begin, DateTime end)
        {
            // Both bounds go through DateTimeUtil.DateTimeToLongTimeStamp before becoming strings,
            // so the DateTime values are sent as numeric timestamps rather than formatted dates.
            return (await ServiceRequestV2.Get("His.YkDrugStock.ListFaYaoForFenXi")
                .Arg("hospCode", hospCode)
                .Arg("drugStockId", drugStockId)
                .Arg("begin", DateTimeUtil.DateTimeToLongTimeStamp(begin).ToString())
                .Arg("end", DateTimeUtil.DateTimeToLongTimeStamp(end).ToString())
                .RequestAsync()).Dynamics();
        }
        /// <summary>
        /// Takes the same parameters and conversions as ListFaYaoForFenXi and differs only in the
        /// route it calls.
        /// </summary>
        public static async Task<List<object>> ListFrozenForFenXi(string hospCode, string drugStockId, DateTime begin, DateTime end)
        {
            return (await ServiceRequestV2.Get("His.YkDrugStock.ListFrozenForFenXi")
                .Arg("hospCode", hospCode)
                .Arg("drugStockId", drugStockId)
                .Arg("begin", DateTimeUtil.DateTimeToLongTimeStamp(begin).ToString())
                .Arg("end", DateTimeUtil.DateTimeToLongTimeStamp(end).ToString())
                .RequestAsync()).Dynamics();
        }

        /// <summary>
        /// Returns the raw ResponseEntityV2 rather than a Dynamics() list, so the caller must
        /// unpack the response; every filter argument is passed as given, including nulls.
        /// </summary>
        public static async Task<ResponseEntityV2> ListDrugJinXiao(string hospCode, DateTime begin, DateTime end, string drugId, string drugName, string drugSpecs, string drugBatch, string drugStockId, string storeId, string drugClass)
        {
            return await ServiceRequestV2.Get("His.YkDrugStock.ListDrugJinXiao")
                .Arg("hospCode", hospCode)
                .Arg("begin", DateTimeUtil.DateTimeToLongTimeStamp(begin).ToString())
                .Arg("end", DateTimeUtil.DateTimeToLongTimeStamp(end).ToString())
                .Arg("drugName", drugName)
                .Arg("drugId", drugId)
                .Arg("drugSpecs", drugSpecs)
                .Arg("drugBatch", drugBatch)
                .Arg("drugStockId", drugStockId)
                .Arg("storeId", storeId)
                 .Arg("drugClass", drugClass)
                .RequestAsync();
        }

        public static async Task UpdateContainerNumber(long drugStockId, string containerNumber)
        {
            // Uses a "Ref."-prefixed route and sends its two fields through Add without Json(),
            // unlike the other update methods in this class.
            await ServiceRequestV2.Post("Ref.His.YkDrugStock.UpdateContainerNumber")
                .Add("drugStockId", drugStockId)
                .Add("containerNumber", containerNumber)
                .RequestAsync();
        }
    }
}
