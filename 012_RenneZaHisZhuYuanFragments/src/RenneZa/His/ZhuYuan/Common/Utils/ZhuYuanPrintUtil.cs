/*
 * Builds dictionaries of named values for report templates and passes them to
 * ReportHelper.PrintAsync, using the configured small page size. PrintYuJiaoJin fills a deposit
 * receipt from its arguments and the module's payment-kind parameter, then prints the module's
 * "basis" report. PrintFaPiao fills an inpatient invoice from its arguments and hospital-wide
 * values, and fetches a settlement id when none is passed. It sets insurance fields to blank for
 * patients YBCommUtil does not treat as insured. It picks the template by appending a parameter
 * suffix to the "faPiao" report path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao.Util;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Common.Utils
{
    /// <summary>
    /// 住院打印工具类
    /// </summary>
    public class ZhuYuanPrintUtil
    {
        /// <summary>
        /// 打印预交金单据
        /// </summary>
        /// <param name="patientName">病人姓名</param>
        /// <param name="personcode">人员ID</param>
        /// <param name="deptname">科室名称</param>
        /// <param name="sickcode">病历号</param>
        /// <param name="money">保证金额</param>
        /// <param name="zyh">住院号</param>
        /// <param name="zycode">住院唯一码</param>
        /// <param name="address">地址</param>
        /// <param name="fpcode">发票号</param>
        /// <param name="paykind">支付方式</param>
        /// <param name="recdate">收款日期</param>
        /// <param name="bed">床号</param>
        /// <param name="operatorName">操作人</param>
        /// <param name="patientIdNo">身份证</param>
        /// <param name="ruYuanDate">入院日期</param>
        /// <param name="isShow">是否显示</param>
        public static async Task PrintYuJiaoJin(string patientName, string personcode, string deptname, string sickcode,
            string money, string zyh, string zycode, string address, string fpcode, string paykind, string recdate, string bed, bool isPrint, string yjjId,
            string operatorName, string patientIdNo, System.DateTime ruYuanDate, bool isShow = false, System.Action<object> onPrintEnd = null)
        {
            // Keys are the field names the report reads. Dictionary.Add throws on a duplicate key,
            // so each key must be added only once.
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("sickname", patientName);
            data.Add("personcode", personcode);
            data.Add("address", address);
            if (deptname != null)
            {
                // A hyphen after the first character keeps only the text between the first and
                // second hyphens. For example, "01-内科" gives "内科" and "A-B-C" gives "B". A hyphen
                // at index 0 is not split.
                if (deptname.IndexOf('-') > 0)
                {
                    data.Add("deptname", deptname.Split('-')[1]);
                }
                else
                {
                    data.Add("deptname", deptname);
                }
            }
            else
            {
                // A null department still gets the key, with an empty string.
                data.Add("deptname", "");
            }
            data.Add("sickcode", sickcode);
            data.Add("money", money);
            data.Add("zyh", zyh);
            data.Add("fpcode", fpcode);
            data.Add("paykind", paykind);
            data.Add("paykindText", HisModule.HisParam(YuJiaoJinMgrFragment.MODULE_ID, HisSysParam.SYS_PA_100025));
            data.Add("recdate", recdate);
            data.Add("bed", bed);
            data.Add("operator", operatorName);
            data.Add("patientIdNo", patientIdNo);
            data.Add("ruYuanDate", ruYuanDate);
            // The layout field is always empty for this receipt.
            data["layout"] = "";
            // The template is the module's "basis" report; SYS_PA_100025 is the payment-kind text above.
            string reportPath = HisModule.HisReport(YuJiaoJinMgrFragment.MODULE_ID, "basis");
            // isShow and onPrintEnd go to the printer call unchanged.
            await ReportHelper.PrintAsync(reportPath, data, isShow, onPrintEnd, HisConfiguration.GetConfig("page_size_small"));
        }

        /// <summary>
        /// 增加一张新发票
        /// </summary>
        /// <param name="zyh">住院号</param>
        public static async Task PrintFaPiao(string zyh, string zycode, string begindate, string enddate, string sickname, string sex,
           string personcode, string idcode, string bedcode, string medicaltype, string daynum, string dept, bool isv, string printname, string note, int brlx, string zybm, string gzdw, string[] whybxx, string jslsh)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("zyh", zyh);
            data.Add("zycode", zycode);
            data.Add("begindate", begindate);
            data.Add("enddate", enddate);
            // int.Parse throws for null, empty or non-numeric text. A zero or negative count
            // prints blank; for example, "0" gives "".
            if (int.Parse(daynum) > 0)
            {
                data.Add("daynum", daynum);
            }
            else
            {
                data.Add("daynum", "");
            }
            data.Add("sickname", sickname);
            data.Add("sex", sex);
            data.Add("dept", dept);
            data.Add("bedcode", bedcode);
            data.Add("personcode", personcode);
            data.Add("medicaltype", medicaltype);
            data.Add("hosLevel", RenneZa.His.Common.His.his.HospitalLevel);
            data.Add("wsjcode", RenneZa.His.Common.His.his.WsjCode);
            data.Add("hospitalcode", RenneZa.His.Common.His.his.HospitalCode);
            data.Add("printname", printname)  ;
            data.Add("note", note)  ;
            data.Add("gzdw", gzdw);
            data.Add("zybm", zybm);
            if (string.IsNullOrEmpty(jslsh))
            {
               // The settlement id is looked up by hospital code and zyh. It is turned into text
               // by concatenation, so 12345 becomes "12345".
               long lsh = await RenneZa.Api.V2.His.Api.PatientCostApi.GetSettlementId(RenneZa.His.Common.His.his.HospitalCode, zyh);
                jslsh = lsh + "";
            }
            data.Add("jslsh", jslsh );
            data.Add("brlx", brlx);
            // A null parameter becomes empty text. The trimmed value is appended to the invoice
            // report path, so an empty setting keeps the plain "faPiao" template.
            string qqxrylx = (HisModule.HisParam(PatientCostQueryFgm.MODULE_ID, HisSysParam.SYS_PA_100099) ?? "").Trim();
            // Only non-insured patients get these insurance keys, each set to an empty string. For
            // insured patients the keys are not added in this method.
            if (!YBCommUtil.IsYbPatient(brlx) )
            {
                data.Add("gyfg", "");
                data.Add("whybfy", "");
                data.Add("whybzfje", "");
                data.Add("whybtcbz", "");
                data.Add("ywzjdxbzfy", "");
                data.Add("sypcxdcfy", "");
                data.Add("qqxzlx", "");
                data.Add("ybxx1", "");
                data.Add("ybxx2", "");
                data.Add("ybxx3", "");
                data.Add("ybxx4", "");
                data.Add("ybxx5", "");
            }
            // "hb" is blank on every invoice, and is assigned through the indexer.
            data["hb"] = "";
            // isv fills the same argument that PrintYuJiaoJin fills with isShow. No end callback
            // is passed.
            await RenneZa.His.Common.Helper.ReportHelper.PrintAsync(HisModule.HisReport(PatientCostQueryFgm.MODULE_ID, "faPiao")+qqxrylx,data, isv, null, HisConfiguration.GetConfig("page_size_small"));
        }
    }
}
