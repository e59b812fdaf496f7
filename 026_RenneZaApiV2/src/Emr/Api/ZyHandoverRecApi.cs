/*
 * Wraps the ZyHandoverRecService endpoints: a paged list query, saving and signing records through
 * /save (each returning the reply's id), and a department summary over a time range. Two helpers
 * convert DateTime to and from Java-style milliseconds since 1970.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class ZyHandoverRecApi : Auto.ZyHandoverRecAutoApi
    {
        /// <summary>
        /// 查询交接记录表
        /// </summary>
        /// <returns>The list.</returns>
        public static async Task<Renneza.Service.Client.Data.Paged<RenneZa.Emr.Models.Db.ZyHandoverRec>>  List(Dictionary<string,object> queryData,int size,int page)
        {
            var req = new ReqV2();
            // queryData entries go into the JSON body alongside size and page.
            req.Api(SvcName.ZyHandoverRecService + "/list").Json()
                .AddDataValues(queryData)
                .Add("size",size)
                .Add("page", page);
            var rets = await req.ListPage<RenneZa.Emr.Models.Db.ZyHandoverRec>();
            return rets;
        }

        public static async Task<string> Save(RenneZa.Emr.Models.Db.ZyHandoverRec data)
        {
            var ret = await ServiceRequestV2.Post(SvcName.ZyHandoverRecService + "/save")
                    .Json()
                    .AddDataValues(data)
                    .RequestAsync();
            var id = ret.One<string>(MetaName.Id, true);
            return id;
        }

        public static async Task<string> Sign(string id,string signType,string signUser)
        {
            // Uses /save again but sends only the id and one property named by signType, set to
            // signUser.
            var ret = await ServiceRequestV2.Post(SvcName.ZyHandoverRecService + "/save")
                .Json()
                .Add("id",id)
                .Add(signType, signUser)
                .RequestAsync();
            var id2 = ret.One<string>(MetaName.Id, true);
            return id2;
        }

        public static async Task<dynamic> GetSummary(string hospCode,string deptId,DateTime begin,DateTime end)
        {
            // begin and end travel as epoch milliseconds produced by ToJavaTimeMillis.
            return (await ServiceRequestV2.Post(SvcName.ZyHandoverRecService + "/summary")
                .Add("hospCode", hospCode)
                .Add("begin",ToJavaTimeMillis(begin))
                .Add("end", ToJavaTimeMillis(end))
                .Add("deptId", deptId)
                .RequestAsync()).One();
        }
        public static DateTime ParseJavaTimeMillis(long timeMillis)
        {
            var dtStart = new DateTime(1970, 1, 1);
            // One millisecond is 10,000 ticks; ToLocalTime treats the unspecified-kind sum as UTC,
            // so 0 gives the epoch in local time.
            var lTime = new DateTime(dtStart.Ticks + timeMillis * 10000);
            return lTime.ToLocalTime();
        }

        public static long ToJavaTimeMillis(DateTime dt)
        {
            var dtTicks = dt.Ticks;
            // The epoch is shifted to local time and dt's Kind is ignored; e.g. at UTC+8,
            // 1970-01-01 08:00:01 yields 1000, and leftover ticks are truncated.
            var dtStart = new DateTime(1970, 1, 1).ToLocalTime();
            return (dtTicks - dtStart.Ticks) / 10000;
        }
    }
}
