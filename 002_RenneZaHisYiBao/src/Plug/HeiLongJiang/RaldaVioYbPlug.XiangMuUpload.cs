/*
 * Keeps the hospital's drug and item mapping catalogue in step with the provincial insurance
 * service. On the first page only, BEdicareXiangMuUpload downloads the hospital's current
 * catalogue. It then re-reads the local data_product_item table, sends it through UploadIypp in
 * page-sized slices and returns the download with three result holders in one list.
 * BEDicareXamuStatusSearch turns context.MappingProduct into BS1001 request rows and stamps each
 * mapping as sent. It then calls the service once per derived area until one fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// 要求省内二级医疗机构支持医保医药机构目录的对照和审核信息的维护和查询（具体业务操作：1.维护医保目录时，通过此接口进行 2.展示一体机中西费用对应的目录时，可调用此接口实现）
        /// 调用医疗机构目录对照及审核信息的上传、查询接口（BS0064）
        /// 
        /// 医保医药机构该接口参数与数据服务器交互时填写（上传）
        /// </summary>
        /// <returns></returns>
        public override dynamic BEdicareXiangMuUpload()
        {
            // 向药品医保项目对应库中插入数据，插入的数据状态为 1（新增）
            // 下载省级医保中的医疗机构对应项目目录表中的数据，并对获取的数据重插入，并保存为 2，存在的数据判断状态是否为3取消项目
            // 医药机构对应目录报错信息
            ResultError_Yiyaojigou resultError = new ResultError_Yiyaojigou();
            // 医药机构对应目录目录审核信息
            List<ResultAuditinfo_Yiyaojigou> resultAuditinfo_Yiyaojigous = new List<ResultAuditinfo_Yiyaojigou>();
            // 医药机构对应目录项目信息
            List<ResultItemmatch_Yiyaojigou> resultItemmatch_Yiyaojigous = new List<ResultItemmatch_Yiyaojigou>();
            // 医疗机构对应目录接口退参部分
            List<Yiyaojigou> yiyaojigous = new List<Yiyaojigou>();
            // Pages after the first skip both the download and the re-upload and return the empty
            // holders, with resultError set to null.
            if (this.context.PageIndex==1)
            {
                // The response is read as res["output"]["intf_7420"], a list of objects converted
                // to Yiyaojigou; any other shape makes the casts throw.
                Dictionary<string, object> res = (Dictionary<string, object>)ZFHOME_SW_YY_HOSP_ITEMMATCH_0310(0);
                // 下载医保中该院医药机构对应项目 后期 考虑是否要添加数据对比机制 对于相同的数据我们是应该以本地为主还是以医保中心为主
                yiyaojigous = ((List<Yiyaojigou>)((List<object>)((Dictionary<String, Object>)res["output"])["intf_7420"]).ToDictionary<Yiyaojigou>());
                IData iData = this.DataBase(context.patient.icCode);
                // 已是数据库数据，与医保中心记录进行对比，存在相同记录与医保中心全部记录表看，如无，则将数据库中数据更改为 3（取消、删除）
                int item_len = iData.ExecuteReadValue<int>("select Count(*) from data_product_item", null);
                if (item_len>0)
                {
                    // A table with fewer rows than Pagesize goes up in a single UploadIypp call; a
                    // table of at least Pagesize rows goes up in slices.
                    if (item_len<context.Pagesize)
                    {
                        // 查询得到的数据 小于上传代码 当总数大于 pagessize 时调用 sql和返回数据
                        string sql_item = $" select * from data_product_item";
                        List<YBXiangMuMapping> mappings = iData.ExecuteReadObject<YBXiangMuMapping>(sql_item, null);
                        mappings.ForEach(_ =>
                        {
                            // Every row sent is flagged with UploadId "1" and Updated "2" before
                            // the upload.
                            _.UploadId = "1";
                            _.Updated = "2";
                        });
                        // 上传
                        UploadIypp(mappings);
                    }else
                    {
                        // The page count is rounded up, so 250 rows at page size 100 gives
                        // 3.
                        int times = (item_len + context.Pagesize - 1) / context.Pagesize;
                        for (int i = 0; i < times; i++)
                        {
                            string sql_item = $" select * from data_product_item";
                            // Each slice re-runs the full select and keeps the rows from
                            // i*Pagesize up to but not including (i+1)*Pagesize. With Pagesize 100
                            // and 250 rows, i = 2 holds rows 200 to 249.
                            List<YBXiangMuMapping> mappings = iData.ExecuteReadObject<YBXiangMuMapping>(sql_item, null).Skip(i * (int)context.Pagesize).Take((int)context.Pagesize).ToList();
                            mappings.ForEach(_ =>
                            {
                                _.UploadId = "1";
                                _.Updated = "2";
                            });
                            // 上传
                            UploadIypp(mappings);
                        }
                    }
                }
                else
                {
                    // 输出队列报错列表
                    resultError = null;
                }
            }
            else
            {
                // 输出队列报错列表
                resultError = null;
            }
            return new List<dynamic> { resultError, resultAuditinfo_Yiyaojigous, resultItemmatch_Yiyaojigous, yiyaojigous };
        }

        public override dynamic BEDicareXamuStatusSearch()
        {
            YBExceptionHandle ybExceptionHandle = new YBExceptionHandle(context);
            Dictionary<String, Object> dataMap = new Dictionary<String, Object>();
            Dictionary<string, object> Data = new Dictionary<string, object>();
            HashSet<string> areaMap = new HashSet<string>();
            // The batch id is the current time to the second and is shared by every mapping in
            // this call.
            var uploadBatchId = ((DateTime.Now.ToString("yyyyMMddHHmmss")) as string);
            // 医药机构对应目录上传项目信息
            List<Dictionary<string, Object>> data = new List<Dictionary<string, Object>>();  // 医保数据数据
            List<YBXiangMuMapping> mappings = this.context.MappingProduct;
            mappings.ForEach(xm =>
            {
                Dictionary<string, Object> singleData = new Dictionary<string, object>();
                singleData["pgy_medinstcode"] = xm.Code; //院内编码
                singleData["medinstinfo"] = xm.Name;
                singleData["ybitem_type"] = xm.YBType;
                // ybitem_cod takes YBCode when YBClass is "701" and CountryYBCode otherwise.
                singleData["ybitem_cod"] = "701".Equals(xm.YBClass) ? xm.YBCode : xm.CountryYBCode;
                singleData["ybitem_name"] = "药品";
                singleData["beg_date"] = DateTime.Now.ToString(DateTimeFormat);
                singleData["end_date"] = "";
                singleData["suprval"] = xm.PZWH;
                singleData["mnfcftcode"] = xm.JiXing;
                singleData["boxnum"] = "";
                singleData["traweight"] = "102";
                singleData["totalpacknum"] = xm.YBUnit;
                singleData["specificationvolume"] = xm.YBSpec;
                singleData["upperlimitdate"] = "";
                singleData["lowerlimitdate"] = "";
                // Status and UploadId are set on the shared mapping objects before any call, so
                // they stay set even when a service call below fails.
                xm.Status = "200";
                xm.UploadId = uploadBatchId;
                data.Add(singleData);
            });
            #region 分解上传地区接口
            // Each area key is the first four characters of the code's area plus "01". The HashSet
            // keeps one entry per distinct prefix, so many codes can share one call.
            mappings.Select(_ => ybExceptionHandle.getArea(_.Code)).ToList().ForEach(a => areaMap.Add(a.Substring(0, 4) + "01"));
            YBException exception=null;
            foreach (var area in areaMap)
            {
                // Each area receives the whole data list, not only its own codes. The first
                // failure copies err into YBMessage and stops the loop; null is returned when
                // every area succeeds.
                exception = CallService(context, "BS1001", data, out Dictionary<string, object> costClassList, out string err, "", false, area);
                if (exception != null)
                {
                    exception.YBMessage = err;
                    break;
                }
            }
            #endregion
            return exception;
        }
    }
}
