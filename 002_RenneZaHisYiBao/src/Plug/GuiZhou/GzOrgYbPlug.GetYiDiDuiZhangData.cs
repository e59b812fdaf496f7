using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using log4net;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.Common.Util;
using System.Data;
using System.Windows;
using Renneza.Service.Client;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class  GzOrgYbPlug : YBBase
    {
#if false // repeat: context is built from GzOrgYbPlug.QueryZhuYuanCostDetail.cs
        protected YBContext context;
#endif
        #region 医保对账
        public override YBDuiZhangResult YBDuiZhangQuery(YBDuiZhangParam param)
        {
            // Only the GuiZhou area classification selects 2; every other area selects 0.
            InitBuss(Constants.AreaClassify.GuiZhou.Equals(param.AreaClassify) ? 2 : 0);
             
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict["aab301"] = param.InsureType;
            dict["clrq"] = param.QingSuanType;
            dict["yljgdm"] = RenneZa.His.Common.His.his.YBCenterCode;
            dict["qsksrq"] = param.StartDate.ToString(DateTimeUtil.DateFormatShort);
            dict["qsjzrq"] = param.EndDate.ToString(DateTimeUtil.DateFormatShort);
            dict["zfy"] = param.TotalAmount;
            dict["tczfe"] = param.FundPaymentAmount;
            dict["zhzfe"] = param.AccountPaymentAmount;
            dict["ljsl"] = param.TotalNumber;
            dict["isdz"] = param.IsHaveRefund?"1":"0";

            Dictionary<string, object> tmp = new Dictionary<string, object>();
            // The service expects the fields nested under appData, not at the top level.
            tmp["appData"] = dict;
            string gnbm = ChinaMobile_ClientService_Group_Code.yBSaveDuizhangData;
            string dataTag = "";
            YBException error = CallService(context, gnbm, ChinaMobile_ClientService_Code.yBSaveDuizhangData, tmp,ref dataTag, RenneZa.His.Common.His.his.YBCenterCode);
            if (error != null)
            {
                throw error;
            }
            YBDuiZhangResult result = new YBDuiZhangResult();
            JObject json = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(dataTag);
            JObject tmpJson = json.Value<JObject>("output");
            // Service errors are thrown above, so a returned result always has IsSucc set to true.
            result.IsSucc = true;
            result.YBHospitalCode = tmpJson.Value<string>("yljgdm");
            result.Reuslt = tmpJson.Value<string>("reason");
            result.ReusltDirections = tmpJson.Value<string>("data"); 
            return result;
        }
        #endregion

        #region 医保对账数据
        /// <summary>
        /// Requires qsksrq and qsjzrq in data; a missing key throws before any call is made.
        /// </summary>
        public override List<dynamic> GetYiDiDuiZhangData(IDictionary<string, dynamic> data)
        {
            List<dynamic> list = new List<dynamic>();
            StringBuilder sb = new StringBuilder();

            DateTime qsksrq = DateTimeUtil.GetDateTime(data["qsksrq"]);
            DateTime qsjzrq = DateTimeUtil.GetDateTime(data["qsjzrq"]);

            // Both dates are taken as whole days and the range is inclusive, so 1 to 3 of a month
            // gives 3 and the service is called once per day. An end date before the start date
            // gives no calls and an empty list.
            int dizhengtian = (qsjzrq - qsksrq).Days+1;
            for (int i = 0;i<dizhengtian;i++)
            {
                DateTime jiesuanriqi = qsksrq.AddDays(i);
                // The builder is reused, so it must be cleared or earlier days' requests would be
                // sent again.
                sb.Clear();
                sb.AppendLine("<input>");
                sb.AppendLine("<baseinfo>");
                sb.AppendLine("</baseinfo>");
                sb.Append("<rqsj>").Append(0).AppendLine("</rqsj>");
                // Start and end carry the same date so each request covers exactly one day.
                sb.Append("<kssjc>").Append(jiesuanriqi.ToString("yyyy-MM-dd")).AppendLine("</kssjc>");
                sb.Append("<jssjc>").Append(jiesuanriqi.ToString("yyyy-MM-dd")).AppendLine("</jssjc>");
                sb.AppendLine("<clrq/>");
                sb.AppendLine("<isdz/>");
                sb.AppendLine("</input>");
                YBException error = null;
                String output = null;
                string gnbm = ChinaMobile_ClientService_Group_Code.Jiuyi_his_operation;
                // A failing day throws, and the records already collected for earlier days are
                // discarded.
                error = CallServiceYD(context, gnbm, ChinaMobile_ClientService_Code.yBdizhengpici, sb.ToString(),ref output);
                if (error != null)
                {
                    throw error;
                }
                XElement xmlRequest = XElement.Parse(output);
                // A reply with no response element adds nothing for that day instead of failing.
                var recordElements = xmlRequest.Element("response")?.Elements() ?? Enumerable.Empty<XElement>(); 
                foreach (XElement element in recordElements)
                {
                    // Each child of response becomes one record with the same fixed set of fields.
                    dynamic one = new System.Dynamic.ExpandoObject();
                    one.bzyjlkh = GetXElementValue(element, "bzyjlkh");
                    one.yycf = GetXElementValue(element,"yycf");
                    one.yhzf = GetXElementValue(element,"yhzf");
                    one.snzf = GetXElementValue(element,"snzf");
                    one.bzylx = GetXElementValue(element,"bzylx");
                    one.bzydj = GetXElementValue(element,"bzydj");
                    one.bznlsz = GetXElementValue(element,"bznlsz");
                    one.dfjzzf = GetXElementValue(element,"dfjzzf");
                    one.ybbm = GetXElementValue(element,"ybbm");
                    one.zdbm = GetXElementValue(element,"zdbm");
                    one.bzysdqy = GetXElementValue(element,"bzysdqy");
                    one.dbsy = GetXElementValue(element,"dbsy");
                    one.xmbm = GetXElementValue(element,"xmbm");
                    one.ylfze = GetXElementValue(element,"ylfze");
                    one.fsxmmc = GetXElementValue(element,"fsxmmc");

                    list.Add(one);
                }

            }
            return list;
        }
        #endregion




    }
}
