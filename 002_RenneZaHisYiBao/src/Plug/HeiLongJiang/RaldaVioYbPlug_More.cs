/*
 * Uploads the hospital's drug mappings to the insurance service in page-sized batches and reports
 * the outcome as a CommandResultClass. InsertHisDrugInfo sends each batch of
 * context.MappingProduct through uploadMappings, which calls BS0064 once per area. After each
 * batch it reads back that many rows of data_product_item through SaveUploadMappings. Errors go to
 * a YBExceptionHandle instead of stopping the run, and its transactionABNormal flag decides
 * whether the closing ExecuteSQL updates run. Select_Hospital_Mapping_Product fetches the
 * catalogue with the same service code, and uploadQuerry with comPare sorts mappings against
 * context.ItemRecord.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Security;
using System.Security.Cryptography;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Util;
using RenneZa.Api.V2;
using Newtonsoft.Json;
using System.Linq;
using RenneZa.His.Common;
using System.Data;
using RenneZa.Emr.Models;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// 持续完善新版医保首页目录
    /// </summary>
    public partial class RaldaVioYbPlug
    {
        /// <summary>
        /// 要求省内二级医疗机构支持医保医药机构目录的对照和审核信息的维护和查询（具体业务操作：1.维护医保目录时，通过此接口进行 2.展示一体机中西费用对应的目录时，可调用此接口实现）
        /// 调用医疗机构目录对照及审核信息的上传、查询接口（BS0064）
        /// 
        /// 医保医药机构该接口参数与数据服务器交互时填写（上传）
        /// </summary>
        /// <returns></returns>
        public override dynamic InsertHisDrugInfo()
        {
            YBExceptionHandle ybExceptionHandle = new YBExceptionHandle(context);
            // Pagesize is the batch size and must be positive, since it divides the item count
            // below.
            int uploadNumber = Convert.ToInt32(context.Pagesize);
            List<YBXiangMuMapping> mappings = new List<YBXiangMuMapping>();
            // times counts only full batches. With 250 mappings at 100 per batch, times is 2:
            // batches 1 and 2 hold 100 each, and the leftover 50 go as batch 3 after the loop.
            int times = context.MappingProduct.Count / uploadNumber;
            for (int i = 0; i < times; i++)
            {
                YBException exception = uploadMappings(context.MappingProduct.GetRange(i * uploadNumber, uploadNumber), (i + 1));
                // A failed batch marks the handler abnormal, but the loop carries on with the next
                // batch.
                ybExceptionHandle.breakpoint(exception);
                mappings.AddRange(this.SaveUploadMappings(uploadNumber));
            }
            // When the count divides evenly, such as 200 at 100, this leftover range is empty and
            // uploadMappings returns null without calling the service.
            YBException exception1 = uploadMappings(context.MappingProduct.GetRange(times * uploadNumber, context.MappingProduct.Count - times * uploadNumber), times + 1);
            ybExceptionHandle.breakpoint(exception1);
            mappings.AddRange(this.SaveUploadMappings(context.MappingProduct.Count - times * uploadNumber));
            // Any row read back with Status "600" aborts the run with one exception naming each
            // such code and name, joined by commas.
            if (mappings.Exists(_ => _.Status.Equals("600")))
            {
                throw new RenneZa.His.YiBao.Exceptions.YBException(mappings.FindAll(_ => _.Status.Equals("600")).Select(_ => $"{_.Code}-{_.Name} 省医保对应目录获取失败").Aggregate((p1, p2) => p1 + "," + p2));
            }
            // 输出向省医保上传失败的数据
            string[] uploadFields = { "pgy_fixmedins_cod", "itemcod", "itemname", "medinstinfo" };
            List<Dictionary<string, Object>> ybCostList = new List<Dictionary<string, Object>>();
            // Only rows with Status "401" are reported, each reduced to the four fields above. A
            // missing field is recorded as a mapping error, and the row is kept without it.
            mappings.Where(_ => _.Status.Equals("401")).ToList().ForEach(c =>
            {
                IDictionary<String, Object> cd = c as IDictionary<String, Object>;
                Dictionary<string, object> newData = new Dictionary<string, object>();
                foreach (var key in uploadFields)
                {
                    if (cd.ContainsKey(key))
                    {
                        newData[key] = cd[key];
                    }
                    else
                    {
                        ybExceptionHandle.breakpoint(YBCommon.DataMappingException(this.context, $" {key} ,{c.Code}{c.Name}"));
                    }
                }
                ybCostList.Add(newData);
            });
            // Each dictionary key fills the column of the same name, and null values become
            // DBNull.
            DataTable table = new DataTable();
            table.Columns.Add(new DataColumn("pgy_fixmedins_cod"));
            table.Columns.Add(new DataColumn("itemcod"));
            table.Columns.Add(new DataColumn("itemname"));
            table.Columns.Add(new DataColumn("medinstinfo"));
            table.Columns.Add(new DataColumn("upload_batch_id"));
            foreach (var row in ybCostList)
            {
                DataRow dr = table.NewRow();
                foreach (var kv in row)
                {
                    dr[kv.Key] = kv.Value ?? DBNull.Value;
                }
                table.Rows.Add(dr);
            }
            // ExecuteInsert runs before the abnormal check, so it runs whether or not a batch
            // failed.
            ExecuteInsert();
            CommandResultClass commandResult = new CommandResultClass();
            commandResult.Data = new List<DataTable>() { context.yb_Data, table };
            if (ybExceptionHandle.transactionABNormal)
            {
                commandResult.Code = -1;
                commandResult.Message = $"【{context.Menu}】失败暴露的信息!";
            }
            else
            {
                // The two table updates run only when no batch or mapping error was recorded;
                // otherwise Code is -1 and they are skipped.
                ExecuteSQL("data_product_item", "0");
                ExecuteSQL("data_outer_item", "1");
                commandResult.Code = 0;
                commandResult.Message = $"【{context.Menu}】成功信息";
            }
            return commandResult;
        }
        public override dynamic UploadProductMapping()
        {
            return this.InsertHisDrugInfo();
        }
    }
    /// <summary>
    /// 当上次数据过多时，会分多次滚动上传
    /// </summary>
    public partial class RaldaVioYbPlug
    {

        private YBException uploadMappings(List<YBXiangMuMapping> mappings, int batch)
        {
            // An empty batch sends nothing and counts as success.
            if (mappings.Count == 0)
            {
                return null;
            }
            YBExceptionHandle ybExceptionHandle = new YBExceptionHandle(context);
            Dictionary<String, Object> dataMap = new Dictionary<String, Object>();
            Dictionary<string, object> Data = new Dictionary<string, object>();
            HashSet<string> areaMap = new HashSet<string>();
            // The batch id is a millisecond timestamp followed by the batch number, so batches
            // sent in the same millisecond still differ.
            var uploadBatchId = ((DateTime.Now.ToString("yyyyMMddHHmmssfff") + batch) as string);
            // 医药机构对应目录上传项目信息
            List<Dictionary<string, Object>> data = new List<Dictionary<string, Object>>();  // 医保数据数据
            mappings.ForEach(xm =>
            {
                Dictionary<string, Object> singleData = new Dictionary<string, object>();
                singleData["pgy_medinstcode"] = xm.Code; //院内编码
                singleData["medinstinfo"] = xm.Name;
                singleData["ybitem_type"] = xm.YBType;
                singleData["ybitem_cod"] = "701".Equals(xm.YBClass) ? xm.YBCode : xm.CountryYBCode;
                singleData["ybitem_name"] = xm.ItemName;
                singleData["beg_date"] = DateTime.Now.ToString(DateTimeFormat);
                singleData["end_date"] = "";
                singleData["suprval"] = xm.PZWH;
                singleData["mnfcftcode"] = xm.JiXing;
                singleData["boxnum"] = "0";
                singleData["traweight"] = "1";
                singleData["totalpacknum"] = xm.YBUnit;
                singleData["specificationvolume"] = xm.YBSpec;
                singleData["upperlimitdate"] = "";
                singleData["lowerlimitdate"] = "";
                // Each mapping is marked with Status "200" and this batch id before the service
                // calls, whatever their outcome.
                xm.Status = "200";
                xm.UploadId = uploadBatchId;
                data.Add(singleData);
            });
            #region 分解上传地区接口
            // Each area key is the first four characters of the code's area plus "02", with
            // duplicates removed by the HashSet.
            mappings.Select(_ => ybExceptionHandle.getArea(_.Code)).ToList().ForEach(a => areaMap.Add(a.Substring(0, 4) + "02"));
            foreach (var area in areaMap)
            {
                // Rows are matched to areas by index, which holds because data was built from
                // mappings in the same order. Only this area's rows go into the call.
                List<Dictionary<string, Object>> areaData = data.Where((d, idx) => (ybExceptionHandle.getArea(mappings[idx].Code).Substring(0, 4) + "02").Equals(area)).ToList();
                YBException exception = CallService(context, "BS0064", areaData, out Dictionary<string, object> costClassList, out string err, "", false, area);
                // The first failing area returns at once with err copied into YBMessage, so the
                // later areas of this batch are not sent.
                if (exception != null)
                {
                    exception.YBMessage = err;
                    return exception;
                }
            }
            #endregion
            return null;
        }
        private List<YBXiangMuMapping> SaveUploadMappings(int v)
        {
            IData iData = this.DataBase(context.patient.icCode);
            // Reads at most v rows whose uploadId equals context.PageIndex; v = 0 yields an empty
            // list.
            string sql = $" select top {v} * from data_product_item where uploadId = '{context.PageIndex}'";
            List<YBXiangMuMapping> mappings = iData.ExecuteReadObject<YBXiangMuMapping>(sql, null);
            return mappings;
        }

    }
    public partial class RaldaVioYbPlug
    {
        /// <summary>
        /// 获取医保中该医院所有的中西目录
        /// </summary>
        /// <returns></returns>
        public override dynamic Select_Hospital_Mapping_Product()
        {
            YBExceptionHandle ybException = new YBExceptionHandle(this.context);
            Dictionary<string, object> dic = new Dictionary<string, object>();
            Dictionary<string, object> res;
            // The catalogue query goes out with an empty request to area "0001", and any error is
            // thrown rather than returned.
            YBException exception = CallService(context, "BS0064", dic, out res, "", false, "0001");
            if (exception != null)
            {
                throw exception;
            }
            return res;
        }
        private dynamic uploadQuerry(List<Dictionary<String, Object>> reportedItems)
        {
            IData iData = this.DataBase(context.patient.icCode);
            string sql = @"select pgy_fixmedins_cod ,ybname as medinstinfo,ybdrugcode as ybitem_cod from data_product_item";
            List<Dictionary<string, object>> odcl = iData.ExecuteReadDictionary(sql, null);
            List<Dictionary<string, object>> mslist = new List<Dictionary<string, object>>();
            List<YBXiangMuMapping> exports = new List<YBXiangMuMapping>();
            // Only the first ten mappings are examined. ConvertAll is used for its side effects,
            // and its returned list is not kept.
            context.MappingProduct.GetRange(0, 10).ConvertAll(_ =>
            {
                YBXiangMuMapping me = new YBXiangMuMapping();
                me.Code = _.Code;
                me.Name = _.Name;
                Dictionary<string, object> st = (_ as IDictionary<String, Object>) as Dictionary<string, object>;
                // comPare looks a key up in context.ItemRecord and returns "2" when it is absent.
                // A field whose key maps to "1" keeps the mapping's own value, and otherwise a
                // fixed default is used. pgy_fixmedins_cod is keyed by a fixed string, and xzlx
                // becomes "1" or "2" from the Code entry.
                Dictionary<string, object> dataMap = new Dictionary<string, object>() {
                    {"pgy_fixmedins_cod" , comPare("25b88657-2a3b-4ec3-a698-ddb25a08b94b").Equals("1")?st["pgy_fixmedins_cod"].ToString():"04930006"},
                    {"medinstinfo",st["YBName"].ToString() },
                    {"ybitem_cod", comPare(st["YBDrugCode"].ToString()).Equals("1")?st["ybitem_cod"].ToString():"YP000081"},
                    {"xzlx",comPare(st["Code"].ToString()).Equals("1")?"1":"2" }
                };
                mslist.Add(dataMap);
                // Codes with no ItemRecord entry, or an entry of "2", go to exports.
                if (comPare(st["Code"].ToString()).Equals("2"))
                {
                    exports.Add(me);
                }
                // A reported item with the same name adds a second row with xzlx "3" and adds the
                // mapping to exports, possibly a second time. Only the first match counts.
                foreach (var item in reportedItems)
                {
                    if (item["medinstinfo"].Equals(me.Name))
                    {
                        Dictionary<string, object> newDataMap = new Dictionary<string, object>() {
                            {"pgy_fixmedins_cod" , item["pgy_fixmedins_cod"].ToString()},
                            {"medinstinfo",item["medinstinfo"].ToString() },
                            {"ybitem_cod", item["ybitem_cod"].ToString()},
                            {"xzlx","3" }
                        };
                        mslist.Add(newDataMap);
                        exports.Add(me);
                        break;
                    };
                }
                return _;
            });
            // Each examined mapping adds at least one row to mslist, so once any mapping is
            // examined, context.MappingProduct is replaced by exports.
            if (mslist.Count>0)
            {
                this.context.MappingProduct = exports;
                return context.MappingProduct;
            }
            else
            {
                return context.MappingProduct;
            }
        }
        private string comPare(String code)
        {
            if (context.ItemRecord.ContainsKey(code))
            {
                return context.ItemRecord[code];
            }
            else
            {
                return "2";
            }
        }
    }
}
