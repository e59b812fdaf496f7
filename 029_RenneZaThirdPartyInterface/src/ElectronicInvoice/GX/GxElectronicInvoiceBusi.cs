/*
 * Talks to the Guangxi electronic bill service through DefaultWdGXFBClient, building a new client
 * from the credentials on HisInfo.his for each call. IsInitInvoiceComplete checks the service
 * login and loads the static fee-type mapping. GetBsItemCode reads that mapping while
 * ElectronicInvoiceProcess builds a '#'-delimited text payload of fee rows and sends it as bill
 * data. GetCurrInvoiceNo asks for the current bill number of the outpatient or inpatient series.
 * Failures show an alert and return false, except the bill-number query, which throws.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using System.Text;
using RenneZa.ThirdParty.Api.Busi.GXFinanceBill;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api.Busi.GXFinanceBill.Request;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using HisInfo = RenneZa.His.Common.His;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.GX
{
    /// <summary>
    /// 广西票据系统交互业务类。
    /// </summary>
    public class GxElectronicInvoiceBusi
    {
        /// <summary>
        /// his收费类型对应票据类型
        /// </summary>
        static List<ThirdFylxDz> dtHisFylxLst;
        public GxElectronicInvoiceBusi()
        {
        }
        /// <summary>
        /// Bill-series keys sent as Pjlx; only these two are used, chosen by fpType.
        /// </summary>
        static readonly string Pjlx_MZ = $"{"psReceiptNoMZ"}";
        static readonly string Pjlx_ZY = $"{"psReceiptNoZY"}";
        /// <summary>
        /// Any fpType other than SysConstant.MZ selects the inpatient key. A service error becomes
        /// an exception, not a false or empty result.
        /// </summary>
        public static string GetCurrInvoiceNo(short fpType)
        {
            var client =
            new DefaultWdGXFBClient(HisInfo.his.FpUser, HisInfo.his.FpPassword, HisInfo.his.FpTzh);
            var request = new BelviVexGXFBGetCurrentBillNoRequest()
            {
                Pjlx = fpType == (short)SysConstant.MZ ? Pjlx_MZ : Pjlx_ZY
            };
            var response = client.Execute(request);
            if (response.IsError)
                throw new Exception($"{"获取当前票据号失：请查看电子票据是否已经初始化！"}");
            return response.BillNo;
        }
        /// <summary>
        /// 电子票据流程处理
        /// </summary>
        /// <param name="invoiceNo">电子票据号</param>
        /// <param name="fpType">票据类型:1 门诊票 2 住院票</param>
        /// <returns>true:成功 false:失败</returns>
        public static bool ElectronicInvoiceProcess(string invoiceNo, short fpType)
        {
            var feeTmpStaTmpLst = new List<object>();
            // An empty fee list stops the process before any call to the service.
            if (feeTmpStaTmpLst == null || feeTmpStaTmpLst.Count == 0)
            {
                WdWinUtils.Alert($"给传入的票据费用列表为空,无法进行数据组装,请联系信息维护更新 {"countTxt"}", $"{"票据信息获取"}");
                return false;
            }
            var strb = new StringBuilder();
            // The payload is the field-name line, a body marker, user and type lines, one line per
            // fee row, and then the header and source markers.
            strb.Append($"{"bt|票据名称|合计|票据张数|xh|序号|sfxjbz|收费小结标志|sllx|收领类型|shrq|收入日期|sjlx|数据类型|yhm|用户名|fjsl|附加数量"}").AppendLine();
            strb.Append($"{"body"}").AppendLine();
            strb.Append($"{"#批量票据号#"}").Append(HisInfo.his.UserName).AppendLine();
            strb.Append($"{"#sllx#2"}").AppendLine();
            strb.Append($"{"#ssjg#001"}").AppendLine();
            foreach (dynamic row in feeTmpStaTmpLst)
            {
                //通过对照获取对应的His发票类型
                string bsItemCode = GetBsItemCode(row.his_pub_his_famcode_code.ToString());
                // Each row becomes one line; for example, code A01 with a total of 12.50 gives
                // bh#A01#bs#3#ysje#12.50#sjje#12.50, with the same total used for both amounts.
                strb.Append($"{"bh#"}").Append(bsItemCode).Append($"{"#"}");
                strb.Append($"{"bs#"}").Append($"{"3"}").Append($"{"#"}");
                strb.Append($"{"ysje#"}").Append(row.bill_pub_item_total_income).Append($"{"#"}");
                strb.Append($"{"sjje#"}").Append(row.bill_pub_item_total_income).AppendLine();
            }
            strb.Append($"{"header"}").AppendLine();
            strb.Append($"{"sjly"}");

            var client =
             new DefaultWdGXFBClient(HisInfo.his.FpUser, HisInfo.his.FpPassword, HisInfo.his.FpTzh);
            // The send time goes into Bz, and PjLx uses the same outpatient or inpatient choice as
            // GetCurrInvoiceNo.
            var request = new BelviVexGXFBTransInBillDataRequest()
            {
                ZrTxt = strb.ToString(),
                IsPrn = 2,
                PjLx = fpType == (short)SysConstant.MZ ? Pjlx_MZ : Pjlx_ZY,
                Bz = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };
            var resp = client.Execute(request);

            //因为电子票据接口处理成功与否不影响我们业务流程去执行,所以弹出后继续处理
            if (resp.IsError)
            {
                WdWinUtils.Alert($"调用电子票据接口保存费用统计的相应发票数据失败,请查看{"C:\\glbVariable.GetZqzydPath()"}下的txt日志", $"{"票据信息获取"}");
                return false;
            }
            return true;
        }
        /// <summary>
        /// 判断是否已经初始化票据库
        /// </summary>
        public static async Task<bool> IsInitInvoiceComplete()
        {
            var client = new DefaultWdGXFBClient(HisInfo.his.FpUser, HisInfo.his.FpPassword, HisInfo.his.FpTzh);
            var request = new BelviVexGXFBCheckIsLoginRequest()
            {
                User = HisInfo.his.FpUser,
                Password = HisInfo.his.FpPassword,
                Tzh = HisInfo.his.FpTzh
            };
            var resp = client.Execute(request);
            if (resp.IsError)
            {
                WdWinUtils.Alert($"调用电子票据接口查看是否已经初始化时失败,请查看{"C:\\glbVariable.GetZqzydPath()"}下的txt日志", $"{"票据信息获取"}");
                return false;
            }
            //查询His票据匹配码
            if (dtHisFylxLst == null || dtHisFylxLst.Count == 0)
            {
                dtHisFylxLst = ElectronicInvoiceDao.GetFareTypeMatchCode($"{"3"}");
            }
            if (dtHisFylxLst == null || dtHisFylxLst.Count == 0)
            {
                WdWinUtils.Alert($"请配置票据收入类型对照->配置(周琪周义点对点匹配)", $"{"票据信息获取"}");
                return false;
            }
            // Reaching this line means the login check passed and the mapping has at least one
            // entry.
            return await Task.Run(() => true);
        }
        /// <summary>
        /// 根据配置的匹配关系获取他发票类型
        /// </summary>
        /// <param name="hisFylx">His收费类型</param>
        private static string GetBsItemCode(string hisFylx)
        {
            // Matching compares the string form of HisFylxbm with the given code. When nothing
            // matches, the first mapping entry is used.
            var feeDz =
            dtHisFylxLst.Find(t => string.Equals(t.HisFylxbm.ToString(), hisFylx));
            //默认等于全部
            if (feeDz == null)
                feeDz = dtHisFylxLst[0];
            return feeDz.DssFylxbm.ToString();
        }
    }
}
