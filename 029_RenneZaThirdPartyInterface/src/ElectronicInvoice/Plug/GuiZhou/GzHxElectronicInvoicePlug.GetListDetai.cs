/*
 * Helpers for this invoice plug: they turn a dynamic list of charge items into numbered invoice
 * detail lines, with negated quantity and amount for a reversal, and build the payment channel
 * list from insurance and self-paid amounts. Two further helpers return a fixed pay channel code
 * and trim a string to a length limit, and the class reports its login type settings as a fixed
 * array.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.Common;
using RenneZa.His.Models.Model.Third.GzHx.Req;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    public partial class GzHxElectronicInvoicePlug : InvoiceBase
    {
        #region 内部调用

        /// <summary>
        /// 开票商品明细
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        List<InvoicingDetail> GetListDetai(dynamic detailList, int mzOrZy, bool isBack = false)
        {
            List<InvoicingDetail> r = new List<InvoicingDetail>();
            // Line numbers are 1-based and follow the order of detailList, so the third item gets
            // xh "3".
            int i = 1;
            foreach (var item in detailList)
            {
                var detail = new InvoicingDetail
                {
                    spmc = item.ItemName,
                    xh = i.ToString(),
                };
                // A reversal points each line back to the line of the same number in the earlier
                // invoice and negates by prefixing "-" to the text, so Qty 2 and Amt "10.50"
                // become "-2" and "-10.50".
                if (isBack)
                {
                    detail.yfpxh = detail.xh;
                    detail.spsl = "-" + item.Qty.ToString();
                    detail.spje = "-" + item.Amt;
                }
                else
                {
                    detail.yfpxh = "";
                    detail.spsl = item.Qty.ToString();
                    detail.spje = item.Amt;
                }
                // The tax fields below are the same for every line: no tax included, rate and tax
                // amount "0", with the preferential-policy flag set to 1 and the policy text
                // filled to match.
                detail.spdj = item.Price.ToString();
                detail.hsjbz = "0";// 是否含税 1 是 0  否
                detail.sl = "0";// 税率
                detail.jldw = item.jldw;
                detail.ggxh = item.Specification?.ToString();
                detail.spbm = "78788";
                detail.zxbm = "";
                detail.fphxz = "0";
                detail.yhzcbs = "1";//是否享受优惠政策  0 否  1 是
                detail.zzstsgl = "免税";// 【【【【【优惠政策为 0 时必须为 空值 ""，优惠政策为 1 时 不为空】】】】】即【【【享受优惠政策时 通常此处填写：即征即退 和 免税】】】】】】
                detail.lslbs = "1";
                detail.kce = "";
                detail.se = "0";// 税额
                r.Add(detail);
                i++;
            }
            return r;
        }

        /// <summary>
        /// 支付渠道
        /// 11医保卡支付(医保刷卡),2现金支付
        /// </summary>
        /// <param name="reimbursementAmt"></param>
        /// <param name="ownPay"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        List<PayChannelDetail> GetPayChannelDetail(decimal reimbursementAmt, decimal ownPay)
        {


            List<PayChannelDetail> r = new List<PayChannelDetail>();
            // A zero amount adds no channel, so the list holds at most two entries, insurance
            // before cash; 30 and 70 give both, while 0 and 0 give an empty list.
            if (reimbursementAmt != 0)
            {
                var detail = new PayChannelDetail();
                detail.PayChannelCodeEnum = MEBPayChannelEnum.YiBaoZhiFu;
                detail.PayChannelValue = reimbursementAmt;
                r.Add(detail);
            }
            if (ownPay != 0)
            {
                var detail = new PayChannelDetail();
                detail.PayChannelCodeEnum = MEBPayChannelEnum.XianJin;
                detail.PayChannelValue = ownPay;
                r.Add(detail);
            }

            return r;
        }

        /// <summary>
        /// his支付代码-->电子发票支付代码
        /// </summary>
        /// <param name="hisPayCode"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string GetPayChannel(string hisPayCode)
        {
            
            // hisPayCode is ignored, so every caller gets "2" whatever code it passes.
            return "2"; //接口文档机构编码默认为2
        }

        /// <summary>
        /// value must not be null; a 60-character string with the default len of 50 comes back as
        /// its first 50 characters, and shorter strings are returned unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string SubSpecification(string value,int len=50)
        {
            if (value.Length <= len)
            {
                return value;
            }
            else
            {
                return value.Substring(0, len);
            }
        }
        #endregion
        /// <summary>
        /// Returns a fixed four-element array that is the same on every call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string[] LoginType()
        {
            return new string[] { "工行登录", "", "0", "" };
        }
    }
}
