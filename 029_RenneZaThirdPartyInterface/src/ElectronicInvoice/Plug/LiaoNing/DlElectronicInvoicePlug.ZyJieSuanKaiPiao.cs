/*
 * Builds a printed invoice for an inpatient settlement. It loads the settlement header and line
 * items and rejects a business serial number that already has rows in sfxx. It then draws the next
 * serial number sxh and builds detail rows through GetListDetai. It writes one sfxx header per
 * charge item, with that item's summed amount, and the details in one transaction. It returns an
 * InvoiceTable numbered with sxh. Reversal only builds a record with status "0" from the stored
 * invoice, without touching the database, and printing hands the settlement to CallPjglAsync.
 */
using System;
using System.Collections.Generic;
using Renneza.Service.Client;
using System.Linq;
using System.Linq.Expressions;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using SqlSugar;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    /// <summary>
    /// 辽宁大连电子发票插件接口库
    /// </summary>
    public partial class DlElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// 电子发票结算打票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public override InvoiceTable ZyJieSuanKaiPiao(InvoiceInfo invoice)
        {
            var busNo = "";
            //获取打票结算数据
            var resultJsData = ElectronicInvoiceDao.GetZyElectronicInvoiceData(invoice.JieSuanID);
            // A null result stops the call before any serial number is drawn or anything is
            // written.
            if (resultJsData == null)
            {
                throw new Exception("获取结算数据失败！");
            }

            // The header comes from the "JS" section as one dynamic row and the items from the
            // "JSMX" section as a list; either one missing raises the same error.
            dynamic jsData = resultJsData.One<dynamic>("JS", true);
            List<dynamic> jsMxData = resultJsData.List<dynamic>("JSMX", true);
            if (jsData == null || jsMxData == null)
            {
                throw new Exception("获取结算数据失败！");
            }
            //获取业务流水号
            busNo = jsData.ZYS_GRBS;
            //执行查询
            if (db.Queryable<sfxx>().Any(s => s.YWLSH.Equals(busNo)))
            {
                // Any existing sfxx row with this YWLSH blocks the call, so one settlement is not
                // written to the local tables twice.
                throw new Exception("业务流水号存在");
            }
            // The same sxh goes on every detail row and every header row, and is returned as both
            // the batch code and the invoice number.
            int sxh = NumberUtil.ToInt(ServiceRequestV2.Get("商业电脑发票流水号").Arg("key", "SKEY").RequestOne<string>("NEXT").Result);
            // Values below 6000000 are raised to it: a returned 1234 becomes 6000000, while
            // 6000123 is kept.
            if (sxh < 6000000)
            {
                sxh = 6000000;
            }
            //组装明细数据
            List<sfxx_mx> mtmList = GetListDetai(jsMxData, 2, sxh);
            //按项目累计合并金额
            var temp = mtmList
                    .GroupBy(x => x.XM1)
                    .Select(x => new
                    {
                        //以分组的元素构造成员
                        XM1 = x.Key,
                        JE = x.Sum(y => y.JE),
                    }).ToList();

            // Each distinct XM1 gets one header with its summed JE; details of 10 and 5 under item
            // A and 3 under item B give two rows with JXJE 15 and 3.
            List<sfxx> hisList = new List<sfxx>();
            foreach (var dynamicInvoice in temp)
            {
                sfxx his = new sfxx();
                his.SXH = sxh;
                his.YWLSH = busNo;
                his.SFXM = dynamicInvoice.XM1;
                // Date fields come from the server clock, read on each pass, while the returned
                // CreateTime uses the local clock.
                DateTime temptime = HisUtils.GetServerTime().Result;
                his.YY = temptime.Year;
                his.MM = temptime.Month;
                his.RI = temptime.Day;

                his.BM = "";


                his.DWMC = jsData.LXR;
                his.YHMC = "";
                his.YHZH = "";

                his.JXJE = NumberUtil.ToDecimal(dynamicInvoice.JE);
                // SSJE takes the settlement-level QHCS, so every header row of one settlement
                // carries the same value.
                his.SSJE = NumberUtil.ToDecimal(jsData.QHCS);

                his.JFBZ = "0";//0手工录入费用 1医保平台费用
                his.JFFS = "";
                his.SKR = jsData.WJD;
                his.KPR = RenneZa.His.Common.His.his.UserName;
                his.BZ = Renneza.Service.Client.Data.DataUtil.DynamicValueByKey(jsData, "BZ");
                his.DWBM = this.placeCode;

                his.CZBS = "2";//打印
                his.JFRQ = temptime.ToString("yyyy-MM-dd");
                hisList.Add(his);
            }
            try
            {
                // Headers and details share one transaction, so a failure in either insert rolls
                // back both and rethrows with the original message appended.
                db.BeginTran();
                //入库结算表
                db.Insertable(hisList).ExecuteCommand();
                //入库明细表
                db.Insertable(mtmList).ExecuteCommand();
                db.CommitTran();
            }
            catch (Exception e)
            {
                //保存异常 回滚事物
                db.RollbackTran();
                throw new Exception("四川电子票据插入本地库异常：" + e.Message);
            }

            //发票返回对象
            return new InvoiceTable()
            {
                JsID = invoice.JieSuanID,                  //结算ID
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,         //医院编码
                BatchCode = sxh.ToString(),                         //发票批次号
                No = sxh.ToString(),                                //发票号码
                CheckCode = "",                            //发票校验码
                CreateTime = DateTime.Now.ToString("yyyy-MM-dd"),                    //发票创建日期
                QRCodePath = "",                           //发票二维码存储路径
                QRCode = "",                               //发票二维码
                PictureUrl = "",                           //发票图片URL地址
                PictureNetUrl = "",                        //开票返回长连接URL
                CreateUser = RenneZa.His.Common.His.his.UserId.ToString(),                             //创建人
                Status = "2",                                    //发票状态打印
            };

        }

        /// <summary>
        /// 电子发票结算冲红
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public override InvoiceTable ZyJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            //发票返回对象
            return new InvoiceTable()
            {
                JsID = invoice.JieSuanID,                  //结算ID
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,         //医院编码
                BatchCode = invoice.InvoiceTable.BatchCode,                         //发票批次号
                No = invoice.InvoiceTable.No,                                //发票号码
                CheckCode = invoice.InvoiceTable.CheckCode,                            //发票校验码
                CreateTime = DateTime.Now.ToString("yyyy-MM-dd"),                    //发票创建日期
                QRCodePath = "",                           //发票二维码存储路径
                QRCode = "",                               //发票二维码
                PictureUrl = "",                           //发票图片URL地址
                PictureNetUrl = "",                        //开票返回长连接URL
                CreateUser = RenneZa.His.Common.His.his.UserId.ToString(),    //创建人
                Status = "0",                              //发票状态冲红
            };
        }


        /// <summary>
        /// 打印电子票据预览
        /// </summary>
        /// <param name="invoice"></param>
        /// <param name="isShowPreview"></param>
        public override void ZyPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {
            // The settlement ID, the current FpUser and a fixed receipt title are passed to
            // CallPjglAsync; isShowPreview is not read here.
            CallPjglAsync(placeCode, invoice.JieSuanID, RenneZa.His.Common.His.his.FpUser, "", "", "", "门急诊费用收据");
        }


    }
}
