/*
 * Issues an electronic invoice for a settlement by writing it into the sfxx and sfxx_mx tables.
 * Case info and line data are loaded for the settlement ID, and the case number is rejected if
 * sfxx already holds it as YWLSH. A sequence number is then taken from the HisService call. Detail
 * rows are built, and one sfxx header is added per distinct XM1. Headers and details are inserted
 * in a single transaction, and an InvoiceTable is returned that carries the sequence number.
 */
using Newtonsoft.Json;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    public partial class DlElectronicInvoicePlug: InvoiceBase
    {
        public override InvoiceTable MzJieSuanKaiPiao(InvoiceInfo invoice)
        {
            string busNo;
            // A missing result, or a missing CaseInfo or Data section, ends the call with the same
            // exception before anything is written.
            var result = ElectronicInvoiceDao.GetMzElectronicInvoiceData(invoice.JieSuanID);
            if (result == null)
            {
                throw new Exception("电子发票数据获取失败！");
            }
            var caseInfo = result.One<dynamic>("CaseInfo");
            var list = result.List<dynamic>("Data");
            if (caseInfo == null || list == null)
            {
                throw new Exception("电子发票数据获取失败！");
            }
            busNo = (string)caseInfo.Jzh?.ToString();
            // Any existing sfxx row with this case number as YWLSH counts as already invoiced.
            bool ifHave = db.Queryable<sfxx>().Any(e => string.Equals(e.YWLSH, busNo));
            if (ifHave)
            {
                throw new Exception("已经开过电子发票！");
            }
            // The remote reply is a string converted to an int; this one number becomes SXH on
            // every header and is passed to the detail builder.
            int sxh = NumberUtil.ToInt(Renneza.Service.Client.ServiceRequestV2.Get("HisService").RequestOne<string>("GetDlElectronicInvoiceNo").Result);
            // Values below the floor are raised to it: 5999999 becomes 6000000, while 6000123 is
            // kept.
            if (sxh < 6000000)
            {
                sxh = 6000000;
            }
            //生成详细信息
            List<sfxx_mx> detailList = GetListDetai(list, 1, sxh);
            // Details are grouped by XM1 and summed as DJ times SL; two "A" rows (2×3 and 1×4)
            // give JE 10.
            var xmJeInfoArr = detailList.GroupBy(e => e.XM1).Select(e => new { XM1 = e.Key, JE = e.Sum(n => n.DJ * n.SL) }).ToList();
            List<sfxx> mainList = new List<sfxx>();
            foreach (var item in xmJeInfoArr)
            {
                sfxx main = new sfxx();
                main.SXH = sxh;
                main.YWLSH = busNo;
                main.SFXM = item.XM1;
                DateTime djsj = (DateTime)DateTimeUtil.GetDateTime(caseInfo.DjSj);
                main.YY = djsj.Year;
                main.MM = djsj.Month;
                main.RI = djsj.Day;
                main.BM = "";
                main.DWMC = (string)caseInfo.JzDwmc;
                main.YHMC = "";
                main.YHZH = "";
                // JXJE is the group total, while SSJE repeats the full NewInvoiceFee on every
                // header.
                main.JXJE = NumberUtil.ToDecimal(item.JE);
                main.SSJE = (decimal?)NumberUtil.ToDecimal(caseInfo.NewInvoiceFee);
                main.JFBZ = "120";
                main.JFFS = "";
                main.SKR = (string)caseInfo.OperStaff;
                main.KPR = RenneZa.His.Common.His.his.UserName;
                main.BZ = (string)GetMzExtendInfos(caseInfo);
                main.DWBM = this.placeCode;
                main.CZBS = "120";
                main.JFRQ = djsj.ToString("yyyy-MM-dd HH:mm:ss");
                mainList.Add(main);
            }
            try
            {
                // Headers and details commit together; on failure both are rolled back and the
                // error is rethrown with its message appended.
                db.BeginTran();
                db.Insertable(mainList).ExecuteCommand();
                db.Insertable(detailList).ExecuteCommand();
                db.CommitTran();
            }
            catch (Exception ex)
            {
                db.RollbackTran();
                throw new Exception("开发票失败!" + ex.Message);
            }
            // CreateTime is the current time, not the DjSj registration time that is used for the
            // headers.
            return new Model.InvoiceTable
            {
                JsID = invoice.JieSuanID,
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                BatchCode = sxh.ToString(),
                No = sxh.ToString(),
                CheckCode = "",
                CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                QRCodePath = "",
                QRCode = "",
                PictureUrl = "",
                PictureNetUrl = "",
                CreateUser = His.Common.His.his.UserId.ToString(),
                Status = "6"
            };
        }
    }
}
