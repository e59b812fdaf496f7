using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using System.Xml.Linq;
using RenneZa.Common.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
#if false // repeat: context is built from GzOrgYbPlug.QueryZhuYuanCostDetail.cs
        protected YBContext context;
#endif



        public override void YiDiReversal(dynamic param) {
            var yibaomenzhenghao = param.yibaomenzhenghao;
            string localPrefix = "1";
            string strOutbody = "1";
            // reversalType is "2" only when yibaomenzhenghao equals "1"; any other value,
            // including null, keeps "1".
            if (localPrefix.Equals(yibaomenzhenghao))
            {
                strOutbody = "2";
            }

            var extra = new Dictionary<string, object>();
            extra["reversalType"] = strOutbody;
            extra["serialNumber"] = param.serialNumber;
            extra["businessCode"] = param.businessCode;
            // Appending "" turns the dynamic areaCode into a string, so a null areaCode becomes
            // "".
            var areaCode = param.areaCode + "";

            #region 贵州省异地医疗结算交易
            YBException exption = null;
            string errorinfo = null;
            string func = @"YDLCJSCZ";//接口ID
            // The reversal fields travel in the extra dictionary as the last argument; no request
            // body is passed.
            exption = CallServiceYD(context, func, "", "", ref errorinfo, areaCode, false, "", false, extra);
            if (exption != null)
            {
                throw exption;
            }
            #endregion
        }



        #region 异地医保结算清算模式
        /// <summary>
        /// Registration is refused first; settlement and cancellation go as XML requests, and every
        /// other type falls through to a JSON clearing request.
        /// </summary>
        public override YBQingSuanResult YBQingSuan(YBQingSuanParam param)
        {

            //根据描述确定方式
            if(param.QingSuanType.Equals("登记"))
            {
                //登记
                throw new YBException("贵州省医保系统不可做登记操作，请直接做结算操作！",context);
            }

            // Only cancellation types reach this branch, because registration has already thrown
            // above.
            if (param.QingSuanType.Equals("登记") || param.QingSuanType.Equals("结算撤销") || param.QingSuanType.Equals("撤销"))
            {
                //call a webService
                var wordSN = SnowflakeTool.NextId();
                // A new Snowflake id is the local clearing serial and is returned as
                // ClrYbSerialNumber.
                var ClrSN = wordSN.ToString();

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("<data>");
                sb.AppendLine("");
                sb.AppendLine("    <output>");
                sb.Append("        <ZDZXLSH>").Append(ClrSN).AppendLine("</ZDZXLSH>");
                sb.Append("        <YWLX>").Append(Common.His.his.PointOrgCode).AppendLine("</YWLX>");
                sb.Append("        <JBRXM>").Append(param.TotalNum).AppendLine("</JBRXM>");
                sb.Append("        <RYBM>").Append(param.TotalCost.ToString("F2")).AppendLine("</RYBM>");//费用
                // Sum of fund and account payments with two decimals, e.g. 80.00 + 20.5 gives
                // "100.50".
                sb.Append("        <HXPZH>").Append((param.FundPaymentCost + param.AccountPaymentCost).ToString("F2")).AppendLine("</HXPZH>");
                sb.Append("        <RYKSRQ>").Append(param.BegnDate.ToString("yyyy-MM-dd HH:mm:ss")).AppendLine("</RYKSRQ>");
                sb.Append("        <RYJSRQ>").Append(param.EndDate.ToString("yyyy-MM-dd HH:mm:ss")).AppendLine("</RYJSRQ>");
                sb.Append("        <JBRXM>").Append(Common.His.his.UserName).AppendLine("</JBRXM>");
                // Cancellations add a YBLSH element that settlement requests never carry.
                if (param.QingSuanType.Equals("结算撤销") || param.QingSuanType.Equals("撤销"))
                {
                    sb.Append("        <YBLSH>").Append(param.QingSuanType).AppendLine("</YBLSH>");
                }
                sb.AppendLine("    </output>");
                sb.AppendLine("");
                sb.AppendLine("</data>");

                YBException exception = null;
                string outbody = null;
                string func = "ydyljsqs";//接口ID
                exception = CallServiceYD(context, func, "2102", sb.ToString(), ref outbody, "", false, "", false);

                // The reply is parsed only after a successful call.
                if (exception != null)
                {
                    throw exception;
                }

                //解析返回的xml
                var retXml = XElement.Parse(outbody);
                var result = retXml.Element("output")?.Elements();
                string Oupt = "";
                // Each child of output overwrites Oupt, so the last child's YBLSH wins; with no
                // children Oupt stays "".
                foreach (var t in result)
                {
                    Oupt = GetXElementValue(t, "YBLSH", "");
                }

                return new YBQingSuanResult
                {
                    ClrYbSerialNumber = ClrSN,
                    ClrNumber = Oupt

                };

            }
            else if (param.QingSuanType.Equals("结算"))
            {
                //call a webService
                var wordSN = SnowflakeTool.NextId();
                var ClrSN = wordSN.ToString();

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("<data>");
                sb.AppendLine("");
                sb.AppendLine("    <output>");
                sb.Append("        <ZDZXLSH>").Append(ClrSN).AppendLine("</ZDZXLSH>");
                sb.Append("        <YWLX>").Append(Common.His.his.PointOrgCode).AppendLine("</YWLX>");
                sb.Append("        <JBRXM>").Append(param.TotalNum).AppendLine("</JBRXM>");
                sb.Append("        <RYBM>").Append(param.TotalCost.ToString("F2")).AppendLine("</RYBM>");//费用
                sb.Append("        <HXPZH>").Append((param.FundPaymentCost + param.AccountPaymentCost).ToString("F2")).AppendLine("</HXPZH>");
                sb.Append("        <RYKSRQ>").Append(param.BegnDate.ToString("yyyy-MM-dd HH:mm:ss")).AppendLine("</RYKSRQ>");
                sb.Append("        <RYJSRQ>").Append(param.EndDate.ToString("yyyy-MM-dd HH:mm:ss")).AppendLine("</RYJSRQ>");
                sb.Append("        <JBRXM>").Append(Common.His.his.UserName).AppendLine("</JBRXM>");
                sb.AppendLine("    </output>");
                sb.AppendLine("");
                sb.AppendLine("</data>");

                YBException exception = null;
                string outbody = null;
                string func = "ydyljscz";//接口ID
                // Settlement uses interface ydyljscz, while cancellation uses ydyljsqs.
                exception = CallServiceYD(context, func, "2102", sb.ToString(), ref outbody, "", false, "", false);

                if (exception != null)
                {
                    throw exception;
                }



                //解析返回的xml
                var retXml = XElement.Parse(outbody);
                var result = retXml.Element("output")?.Elements();
                string Oupt = "";
                foreach (var t in result)
                {
                    // Settlement takes ClrNumber from RYBM, not from YBLSH as cancellation does.
                    Oupt = GetXElementValue(t, "RYBM", "");
                }

                return new YBQingSuanResult
                {
                    ClrYbSerialNumber = ClrSN,
                    ClrNumber = Oupt

                };

            }

            var data = new Dictionary<string, object>();
            var input = new Dictionary<string, object>();
            input["qingSuanType"] = param.QingSuanType;
            input["applyDate"] = param.ClrApplyDate.ToString("yyyy-MM-dd");
            // applyDate uses dashes, but beginDate and endDate use compact yyyyMMdd, e.g.
            // "20240131".
            input["beginDate"] = param.BegnDate.ToString("yyyyMMdd");
            input["endDate"] = param.EndDate.ToString("yyyyMMdd");
            input["remark"] = "";
            input["centerCode"] = Common.His.his.YBCenterCode;
            input["orgCode"] = Common.His.his.PointOrgCode;
            input["totalNum"] = param.TotalNum;
            data["data"] = input;

            YBException qsException = null;
            string qsOutbody = null;
            string qsFunc = "qingsuan";//接口ID
            // AreaClassify "1" selects 2; any other value, null included, selects 0.
            InitBuss("1".Equals(param.AreaClassify) ? 2 : 0, null);
            qsException = CallService(context, qsFunc, "2102", data, ref qsOutbody, "", false, "", false);
            if (qsException != null)
            {
                throw qsException;
            }

            //解析json
            string clrSerialNumber = JsonConvert.DeserializeObject<JObject>(qsOutbody).Value<string>("clrSerialNumber");
            return new YBQingSuanResult()
            {
                ClrYbSerialNumber = clrSerialNumber
            };

           
        }
        #endregion


    }
}
