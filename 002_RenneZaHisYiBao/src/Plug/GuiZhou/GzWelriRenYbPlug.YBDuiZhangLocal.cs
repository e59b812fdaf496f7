namespace RenneZa.His.YiBao.Plug.GuiZhou {
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;
    using RenneZa.Common.Util;
    using RenneZa.His.YiBao.Exceptions;
    using RenneZa.His.YiBao.Interface;
    using RenneZa.His.YiBao.Model;
    using RenneZa.His.YiBao.Service;

    public sealed partial class GzWelriRenYbPlug : YBBase {

#if false // repeat: isNonlocal is built from GzWelriRenYbPlug.FieldMaps.cs
        private static bool isNonlocal;
#endif
#if false // repeat: ID is built from GzWelriRenYbPlug.FieldMaps.cs
        public static readonly int ID;
#endif
#if false // repeat: context is built from GzWelriRenYbPlug.cs
        private YBContext context;
#endif
#if false // repeat: astr_jysr_xml is built from GzWelriRenYbPlug.cs
        private static string astr_jysr_xml;
#endif
#if false // repeat: inputFormat is built from GzWelriRenYbPlug.cs
        private static readonly string inputFormat;
#endif
#if false // repeat: baseLineService is built from GzWelriRenYbPlug.cs
        private static RenneZa.His.YiBao.Service.YBService baseLineService;
#endif


        public List<object> YBDuiZhangLocal(YBDuiZhangParam param, List<dynamic> hisCostDetail) {
            var it = AppDomain.CurrentDomain.BaseDirectory + "baseline/duizhang";
            string path;

            if (!Directory.Exists(it)) {
                Directory.CreateDirectory(it);
            }

            // Inclusive day count: a range from the 1st to the 3rd gives 3 - 1 + 1 = 3 days. If
            // EndDate is before StartDate the loop never runs and an empty list is returned.
            var ss = (param.EndDate - param.StartDate).Days + 1;
            var ret = new List<dynamic>();

            for (var i = 0; i < ss; i++) {

                var currDate = param.StartDate.AddDays(i).ToString("yyyyMMdd");
                var file = "YHCPI" + currDate + ".csv";

                List<string> hssyjst;

                decimal fykze;
                decimal jjzf;
                decimal zhxf;
                int zc;

                hssyjst = new List<string>();
                fykze = 0M;
                jjzf = 0M;
                zhxf = 0M;
                zc = 0;

                if (param.IsYbData) {

                    // Rows without a "treat_flag" key are never picked up in either mode. A day
                    // with no matching rows is skipped entirely, so no file is written and no
                    // request is sent for it.
                    var list = hisCostDetail.Where(o => (o as IDictionary<string, object>).ContainsKey("treat_flag") && Convert.ToBoolean(o.treat_flag) && Convert.ToDateTime(o.fee_date).ToString("yyyyMMdd") == currDate).ToList();
                    if (list == null || list.Count() == 0) {
                        continue;
                    }

                    // These totals go into the request header. Every row must hold convertible
                    // amounts, otherwise Convert.ToDecimal throws and the whole run stops.
                    fykze = list.Select(o => (decimal)Convert.ToDecimal(o.fy_total_amount)).Sum(o => o);
                    jjzf = list.Select(o => (decimal)Convert.ToDecimal(o.fy_total_ybje)).Sum(o => o);
                    zhxf = list.Select(o => (decimal)Convert.ToDecimal(o.fy_self_amount)).Sum(o => o);
                    zc = list.Count();

                    hssyjst = list.Select(o => {
                        var hissetail = o as IDictionary<string, object>;

                        StringBuilder sb = new StringBuilder();

                        sb.Append(currDate).Append("\t");
                        sb.Append("COSD14").Append("\t");
                        // The transaction key is group_cert_no and setl_seq_numb joined with
                        // nothing between them.
                        sb.Append(hissetail["group_cert_no"].ToString() + hissetail["setl_seq_numb"].ToString()).Append("\t");
                        sb.Append("1").Append("\t");
                        sb.Append(hissetail["data_ver"]).Append("\t");

                        sb.Append(hissetail["card_type"]).Append("\t");
                        sb.Append(hissetail["group_cert_no"]).Append("\t");
                        sb.Append("A").Append(hissetail["group_cert_no"]).Append("\t");
                        sb.Append(hissetail["p_name"]).Append("\t");
                        sb.Append(hissetail["fy_total_cash_amount"]).Append("\t");
                        sb.Append(hissetail["fy_total_cash_amount"]).Append("\t");
                        sb.Append(hissetail["insur_cent_id"]).Append("\t");
                        sb.Append(hissetail["med_type"]).Append("\t");
                        sb.Append(hissetail["group_type"]).Append("\t");
                        sb.Append("0" ).Append("\t");
                        sb.Append("0").Append("\t");
                        sb.Append("0").Append("\t");
                        sb.Append("0").Append("\t");
                        sb.Append("0").Append("\t");

                        sb.Append(hissetail["fy_total_amount"]).Append("\t");
                        sb.Append(hissetail["fy_self_amount"]).Append("\t");
                        sb.Append(hissetail["fy_total_amount"]).Append("\t");
                        sb.Append(0).Append("\t");
                        sb.Append(hissetail["fy_total_ybje"]).Append("\t");
                        sb.Append("1").Append("\t");
                        sb.Append(hissetail["setl_id"]).Append("\t");
                        sb.Append(hissetail["p_name"]).Append("\t");
                        sb.Append(hissetail["group_type_name"]);

                        return sb.ToString();

                    }).ToList();

                } else {

                    // Self-paid mode takes the rows whose treat_flag is false.
                    var xxf = hisCostDetail.Where(o => (o as IDictionary<string, object>).ContainsKey("treat_flag") && !Convert.ToBoolean(o.treat_flag) && Convert.ToDateTime(o.fee_date).ToString("yyyyMMdd") == currDate).ToList();
                    if (xxf == null || xxf.Count() == 0) {
                        continue;
                    }

                    fykze = xxf.Select(o => (decimal)Convert.ToDecimal(o.fy_total_amount)).Sum(o => o);
                    jjzf = xxf.Select(o => (decimal)Convert.ToDecimal(o.fy_total_ybje)).Sum(o => o);
                    zhxf = xxf.Select(o => (decimal)Convert.ToDecimal(o.fy_self_amount)).Sum(o => o);
                    zc = xxf.Count();

                    hssyjst = xxf.Select(o => {
                        var hissetail = o as IDictionary<string, object>;

                        // The array order is the column order of the file line. The amounts are
                        // negated as text by putting "-" in front of each value's ToString output.
                        var strarr = new string[] {
                            currDate,//date
                            "COSD14",//type

                            "",//2
                            "",//3
                            "",//4
                            hissetail["idcard"].ToString(),//5
                            hissetail["hosp_patno"].ToString(),//6
                            "Q" + hissetail["hosp_patno"].ToString(),//7
                            hissetail["p_name"].ToString(),//8
                            "-" + hissetail["fy_total_amount"].ToString(),//9

                            "0.00",//yiban
                            hissetail["billdept"].ToString(),//11

                            "11",//12
                            "0",//13
                            "0",//14

                            "0",//15
                            "-1",//16
                            "-" + hissetail["fy_total_amount"].ToString(),//17

                            "-" + hissetail["fy_total_cash_amount"].ToString(),//18
                            "-" + hissetail["fy_self_amount"].ToString(),//19
                            "-" + hissetail["fy_total_amount"].ToString(),//20

                            "0.00",//21
                            "-" + hissetail["fy_total_ybje"].ToString(),//22

                            "0",//23
                            "0",//24
                            "",//25
                            "自费"//26
                        };

                        // Columns are separated by tabs, so a value that contains a tab shifts
                        // every column after it.
                        return string.Join("\t", strarr);

                    }).ToList();
                }

                path = it + "/" + file;

                // The file is deleted first because AppendAllLines would otherwise add to a file
                // left by an earlier run for the same day.
                if (File.Exists(path)) {
                    File.Delete(path);
                }

                // Written without a byte-order mark.
                File.AppendAllLines(path, hssyjst, new UTF8Encoding(false));

                StringBuilder header = new StringBuilder(500);

                // Both header lines carry the same date, first with the end-of-day time and then
                // with the start-of-day time.
                header.Append("交易日期：").Append(param.StartDate.AddDays(i).ToString(DateTimeUtil.DateFormatShort)).Append(" 23：59：59").AppendLine();
                header.Append("交易日期：").Append(param.StartDate.AddDays(i).ToString(DateTimeUtil.DateFormatShort)).Append(" 00：00：00").AppendLine();

                header.Append("金额：").Append(fykze).Append("元").AppendLine();
                header.Append("基金支付：").Append(jjzf).Append("元").AppendLine();
                header.Append("帐户消费：").Append(zhxf).Append("元").AppendLine();
                header.Append("总笔数：").Append(zc).Append("笔").AppendLine();

                header.Append("输出路径：").Append(it).Append("；").AppendLine();
                header.Append("输出文件名：").Append(file).Append("；").AppendLine();
                header.Append("是否出院结算：").Append(param.IsHaveRefund ? "1" : "0").Append("；").AppendLine();


                // Equals(object, object) matches only a value equal to the string "1"; an int 1
                // would select the other label.
                if (isNonlocal && context.ContainsKey("reg_region_type") ) {
                    var visitType = Equals(context["reg_region_type"], "1") ? "异地门诊" : "普通门诊";
                    header.Append("事务类型：").Append(visitType).Append("；").AppendLine();
                }


                // This is a static field shared by all instances, and each day's iteration
                // overwrites it.
                astr_jysr_xml = string.Format(inputFormat, header.ToString());

                string xml = "";
                RenneZa.His.YiBao.Exceptions.YBException ex = null;

                // An error on any day throws at once. Files for earlier days stay on disk, and the
                // results already collected are lost.
                ex = CallSvr(context, "0901", "银海对帐", astr_jysr_xml, ref xml, false);
                if (ex != null) {
                    throw ex;
                }

                var xele = XElement.Parse(xml.ToString());
                var outFilePath = GetXElementValue(xele, "outFilePath", "");

                // A day with no result file adds nothing to the returned list.
                if (outFilePath != null && File.Exists(outFilePath))//有可能有些天没有提供对账文件
                {
                    var lines = File.ReadAllLines(outFilePath, Encoding.UTF8);

                    if (lines != null && lines.Count() != 0) {

                        foreach (var line in lines) {
                            // Each result line needs at least seven tab-separated fields,
                            // otherwise indexing throws.
                            var arr = line.Split(new char[] { '\t' });

                            dynamic dem = new ExpandoObject();

                            dem.jyls = arr[0];
                            dem.swlx = arr[1];
                            dem.sbjylsh = arr[2];
                            dem.setl_optins = arr[3];
                            // The fifth field is stored twice: once mapped through
                            // GetDuiZhangResult and once raw.
                            dem.jsjl = GetDuiZhangResult(arr[4]);
                            dem.yllb = arr[4];
                            dem.ybjylsh = arr[5];
                            dem.jssj = arr[6];

                            ret.Add(dem);

                        }

                    }
                }
            }

            // Only results whose code maps to "银医结算" are returned.
            var enu = ret.Where(o => o.jsjl == "银医结算");

            if (enu == null) {
                return null;
            }

            return enu.ToList();
        }

        /// <summary>
        /// Maps a result code to its label: "1", "2" and "10" give "银医结算", "0" gives "结算成功", "9"
        /// and "11" give "无该对象", and anything else gives "未结算".
        /// </summary>
        private string GetDuiZhangResult(string code) {

            if (string.Equals(code, "1")) {
                return "银医结算";
            } else if (string.Equals(code, "0") || string.Equals(code, "1")) {

                return "结算成功";

            } else if (string.Equals(code, "2") || string.Equals(code, "10")) {

                return "银医结算";

            } else if (string.Equals(code, "9") || string.Equals(code, "11")) {

                return "无该对象";

            } else {
                return "未结算";
            }
        }

        public void ReversalBaseLine(IDictionary<string, object> dictParam) {

            // The service is created on first use and then kept in a static field for all later
            // calls on every instance.
            if (baseLineService == null) {
                baseLineService = YBService.New(GzOrgYbPlug.ID, true);
            }

            var it = new Dictionary<string, dynamic>();
            var body = new Dictionary<string, dynamic>();

            // dictParam must contain "jyls" and "grbh", otherwise the indexer throws
            // KeyNotFoundException.
            body["bah"] = dictParam["jyls"];//医保结算流水号
            body["grbh"] = dictParam["grbh"];//个人编号
            body["szzrtjbz"] = "1";//撤销标志

            it["body"] = body;

            YBException ex = null;
            string ret = null;
            var medicare_service = "BIZC057";

            // A service error is rethrown to the caller.
            ex = GzOrgYbPlug.CallService(baseLineService.Context, medicare_service, "看病就医类待开发业务", it, ref ret, "", false, "", false);
            if (ex != null) {
                throw ex;
            }
        }
    }
}
