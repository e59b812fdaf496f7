/*
 * Turns medical-insurance settlement rows, keyed by ValueNo, into two OtherInfo entries numbered
 * 14 and 15 for outpatient (Mz) and inpatient (Zy) invoices. Each entry's value is a
 * semicolon-separated run of "label¥=amount" segments. Each amount comes from the first row with a
 * matching ValueNo, passed through NumberUtil.ToDecimal and formatted to two decimals. A missing
 * row or a null list gives "0.00". The two methods differ only in the row type they read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;

using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    /// <summary>
    /// 黑龙江省电子发票插件
    /// </summary>
    public partial class HljElectronicInvoicePlug : InvoiceBase 
    {
        #region "私有方法"

        /// <summary>
        /// Returns exactly two entries for any input, so the list is never empty. For example, if
        /// ybJsxx holds one row with ValueNo 2 and NumberUtil.ToDecimal reads its ValueCode as
        /// 12.5, the first string has "个人账户金额¥=12.50;" and every other amount is "0.00".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        private List<OtherInfo> GetMzOtherInfo(List<YbMzJsxx02> ybJsxx)
        {
            List<OtherInfo> list = new List<OtherInfo>();

            // One builder produces both detail strings, so the Clear before the second string is
            // needed. Without it, entry 15 would begin with the text of entry 14.
            StringBuilder v12 = new StringBuilder();

            // The null-conditional operator makes every lookup yield null when ybJsxx is null, so
            // no row access throws. If a ValueNo appears twice, only its first row is used.
            YbMzJsxx02 v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 1);  //总医保内现金
            v12.Append("现金金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 2);  //个人账户金额
            v12.Append("个人账户金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00")  : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 3);  //基金支付金额
            v12.Append("统筹金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 4);  //大病支付
            v12.Append("大额救助¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 5);  //公务员补助
            v12.Append("公务员补助金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 9);  //医疗统筹内自费
            v12.Append("现金支付=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            // This is the last segment of the first string, so it has no trailing semicolon.
            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 10); //全自费（医药机构使用）=>自费金额
            v12.Append("自费金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00");

            OtherInfo v2 = new OtherInfo();
            // InfoNo 14 and 15 tell the two detail strings apart. Their names follow the same
            // split: "结算详情" and "结算详情2".
            v2.InfoNo = 14;
            v2.InfoName = "结算详情";
            v2.InfoValue = v12.ToString();
            list.Add(v2);

            // Resets the shared builder so the second string starts empty.
            v12.Clear();
            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 11); //补助支付金额¥
            v12.Append("补助支付金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 12); //离休干部医疗补助金额¥
            v12.Append("离休公务员医疗补助金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 16);  //医疗救助(民政救助)¥
            v12.Append("医疗救助(民政救助)¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            // These two segments are fixed at 0.00 and read no settlement row, whatever the input
            // holds.
            v12.Append("医院优惠¥=0.00").Append(";");

            v12.Append("药品范围¥=0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 20); //共济医疗保险¥
            v12.Append("共济保险¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            // This is the final segment of the second string and also has no trailing semicolon.
            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 21); //工程医疗保险¥
            v12.Append("工伤保险¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00");

            OtherInfo v3 = new OtherInfo();
            v3.InfoNo = 15;
            v3.InfoName = "结算详情2";
            v3.InfoValue = v12.ToString();
            list.Add(v3);

            return list;
        }

        /// <summary>
        /// The inpatient counterpart reads YbZyJsxx02 rows but uses the same ValueNo keys, labels,
        /// segment order and InfoNo values as GetMzOtherInfo. Keeping both in step keeps outpatient
        /// and inpatient invoices formatted alike.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<OtherInfo> GetZyOtherInfo(List<YbZyJsxx02> ybJsxx)
        {
            List<OtherInfo> list = new List<OtherInfo>();

            StringBuilder v12 = new StringBuilder();

            // The lookups follow the same rules as the outpatient method: a null list or missing
            // row gives "0.00", and for a repeated ValueNo only the first row counts.
            YbZyJsxx02 v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 1); //总医保内现金
            v12.Append("现金金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 2); //个人账户金额
            v12.Append("个人账户金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 3); //基金支付金额
            v12.Append("统筹金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 4); //大病支付
            v12.Append("大额救助¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 5); //公务员补助
            v12.Append("公务员补助金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 9); //医疗统筹内自费
            v12.Append("现金支付=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 10); //全自费（医药机构使用）=>自费金额
            v12.Append("自费金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00");

            OtherInfo v2 = new OtherInfo();
            v2.InfoNo = 14;
            v2.InfoName = "结算详情";
            v2.InfoValue = v12.ToString();
            list.Add(v2);

            // The builder must be cleared here too, before entry 15 is built, for the same reason
            // as in the outpatient method.
            v12.Clear();
            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 11); //补助支付金额¥
            v12.Append("补助支付金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 12); //离休干部医疗补助金额¥
            v12.Append("离休公务员医疗补助金额¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 16); //医疗救助(民政救助)¥
            v12.Append("医疗救助(民政救助)¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            // Hospital discount and drug range are again written as fixed 0.00 values.
            v12.Append("医院优惠¥=0.00").Append(";");

            v12.Append("药品范围¥=0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 20); //共济医疗保险¥
            v12.Append("共济保险¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00").Append(";");

            v1 = ybJsxx?.FirstOrDefault(n => n.ValueNo == 21); //工程医疗保险¥
            v12.Append("工伤保险¥=").Append(v1 != null ? NumberUtil.ToDecimal(v1.ValueCode).ToString("0.00") : "0.00");

            OtherInfo v3 = new OtherInfo();
            v3.InfoNo = 15;
            v3.InfoName = "结算详情2";
            v3.InfoValue = v12.ToString();
            list.Add(v3);

            // Entry 14 comes before entry 15 in the returned list, matching the outpatient method.
            return list;
        }

        #endregion
    }
}
