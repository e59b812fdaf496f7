using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using RenneZa.Common.Util;
using RenneZa.His.Common.Util;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// Column names of the HIS cost rows the reconciliation compares (YBDuiZhangLocalBaseLine); each
    /// holds its own name (this build's choice, like FieldKey).
    /// </summary>
    internal sealed class SqlAssem
    {
        public static readonly SqlAssem Instance = new SqlAssem();

        public string YB_IS_YBDATA => nameof(YB_IS_YBDATA);
        public string ORDERNO => nameof(ORDERNO);
        public string PERSONCOST => nameof(PERSONCOST);
        public string CLINICCOST => nameof(CLINICCOST);
        public string AMOUNT => nameof(AMOUNT);
    }

    /// <summary>Reads one field of a row that is a dictionary (JSON/Expando rows) or a plain object.</summary>
    internal static class RowFieldExtensions
    {
        public static object GetField(this object row, string name)
        {
            if (row == null) return null;
            if (row is IDictionary<string, object> dict)
                return dict.TryGetValue(name, out var v) ? v : null;
            PropertyInfo p = row.GetType().GetProperty(name);
            return p?.GetValue(row);
        }

        public static string GetString(this object row, string name) => row.GetField(name)?.ToString();

        public static decimal GetDecimal(this object row, string name) => NumberUtil.ToDecimal(row.GetField(name));

        public static string ToStr(this object value) => value?.ToString() ?? "";

        /// <summary>
        /// A value as element text of a hand-built XML request: null gives "", a date is written in
        /// the given format, and the XML special characters are escaped.
        /// </summary>
        public static string ParseToXmlString(this object value, string format = null)
        {
            if (value == null) return "";
            string text = value is DateTime date && format != null ? date.ToString(format) : value.ToString();
            return System.Security.SecurityElement.Escape(text);
        }
    }

    /// <summary>Service of the hospital-level query (InitHospLv): infno and the text it is logged under (this build's choice).</summary>
    internal static class GuiZhouServiceMapping
    {
        public static readonly KeyValuePair<string, string> HOSP_LV_QUERY = new KeyValuePair<string, string>("HOSP_LV_QUERY", "医院等级查询");
    }

    /// <summary>
    /// Operations of the read-card page's 慈善救助 (CXZJ/GZ7204/GZ7205) buttons and the services they call;
    /// each holds its own name (this build's choice: the page's buttons pass them as command parameters).
    /// </summary>
    internal static class LocalOrgWorkInfo
    {
        public const string QueryPatientInfoSearch = "QueryPatientInfoSearch";
        public const string QuerySearch = "QuerySearch";
        public const string UpdateUser = "UpdateUser";
        public const string CommunityHdr310Url = "CommunityHdr310Url";
        public const string OrgQueryOrgListUrl = "OrgQueryOrgListUrl";
    }

    internal static class GuiZhouHelper
    {
        public const string ORG_XZDJ = "ORG_XZDJ";
        public const string ORG_GZ7204 = "ORG_GZ7204";
        public const string ORG_GZ7205 = "ORG_GZ7205";
        public const string ORG_GZ7204REDEAL = "ORG_GZ7204REDEAL";
    }

    /// <summary>
    /// Status of a mobile (QR) payment record: a refunded payment is 9, the value the LiaoNing plug-in
    /// (VelsaToYbPlug) stores after its refund too.
    /// </summary>
    internal enum YbMobilePaymentStatus
    {
        PAY_REFUNDED = 9,
    }

    /// <summary>Hospital settings read by the Guizhou plug-in.</summary>
    internal static class SysConfigUtil
    {
        /// <summary>Comma-separated fields of a cost row sent with the upload status (empty: none).</summary>
        public static string HospOrgYbUploadProps => HisConfiguration.GetConfig("HospOrgYbUploadProps", "");
    }

    /// <summary>
    /// Function codes (ftn / gnbm) and service codes of the centre's query and reconciliation calls
    /// (GzOrgYbPlug_YhCx, .21); each holds its own name, which reads as the wire name (this build's choice).
    /// </summary>
    internal static class YBApiFtnConst
    {
        public const string cs_qsymcxget = "cs_qsymcxget";
    }

    internal static class ChinaMobile_ClientService_Group_Code
    {
        public const string yBSaveDuizhangData = "yBSaveDuizhangData";
        public const string Jiuyi_his_operation = "Jiuyi_his_operation";
    }

    internal static class ChinaMobile_ClientService_Code
    {
        public const string yBSaveDuizhangData = "yBSaveDuizhangData";
        public const string yBdizhengpici = "yBdizhengpici";
    }

    /// <summary>Area classes of a reconciliation query (YBDuiZhangParam.AreaClassify).</summary>
    internal static class Constants
    {
        internal static class AreaClassify
        {
            /// <summary>The province's own centre: "1", the value YBDuiZhangLocalBaseLine also reads as mode 2.</summary>
            public const string GuiZhou = "1";
        }
    }

    public partial class GzOrgYbPlug
    {
        /// <summary>
        /// Wraps the business fields of a cross-region (XML) call in the data/input envelope
        /// CallServiceYD sends; GetOutputXmlOne reads the same envelope of the reply back.
        /// </summary>
        /// <summary>The caller's YbVer value of the city centre, for which GetQingSuanRec initialises in mode 2 (this build's choice).</summary>
        private const string CSYB = "CSYB";

        internal static string BuildDataInputsInputXml(string fields)
        {
            return "<data><input>" + fields + "</input></data>";
        }

        /// <summary>The reply's output element (or the root when the reply has none).</summary>
        internal static XElement GetOutputXmlOne(string outputXml)
        {
            XElement root = XElement.Parse(outputXml);
            return root.Descendants("output").FirstOrDefault() ?? root;
        }

        /// <summary>
        /// 转院备案: sends the filing the dialog filled (parameter.Data) to the centre (2501, the
        /// transfer-filing service, as Mgr2501VM's tab names it); a refusal goes to parameter.Callback.
        /// </summary>
        private void OnZhuanYuanBeiAn(YBCommandParameter parameter)
        {
            var callbackObject = new YBCallbackObject { IsOk = true };
            try
            {
                var input = new Dictionary<string, object> { ["data"] = parameter.Data };
                string result = null;
                YBException ex = CallService(context, "2501", "转院备案", input, ref result);
                if (ex != null)
                {
                    throw ex;
                }
            }
            catch (YBException ex)
            {
                callbackObject.Event = YBCallbackEvent.EndCommand;
                callbackObject.Exception = ex;
                callbackObject.IsOk = false;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                callbackObject.Event = YBCallbackEvent.EndCommand;
                callbackObject.Exception = new YBException(ex.Message, context);
                callbackObject.IsOk = false;
                callbackObject.Source = this;
            }
            finally
            {
                parameter.Callback?.Invoke(callbackObject);
            }
        }

        private sealed partial class DelegateCache
        {
            internal static readonly DelegateCache Instance = new DelegateCache();
        }

        /// <summary>
        /// Collects, for the upload-status update, each cost row's id with its upload flag
        /// (items) and the row's configured fields (ybCostList).
        /// </summary>
        private sealed class CostUploadContext
        {
            public CostDetailContext ParentContext;
            public Dictionary<string, string> items;
            public List<Dictionary<string, object>> ybCostList;
            public string[] uploadFields;

            internal void AddCostRow(object cost)
            {
                string id = cost.GetString("SfMxBs");
                if (string.IsNullOrEmpty(id)) return;
                items[id] = "1";
                var row = new Dictionary<string, object> { ["SfMxBs"] = id };
                foreach (string f in uploadFields.Where(f => !string.IsNullOrWhiteSpace(f)))
                {
                    row[f] = cost.GetField(f);
                }
                ybCostList.Add(row);
            }
        }

        /// <summary>
        /// The catalogue queries CallMuLuApi tells apart by args.MuLuApi, one per list of CallMuLuArgs
        /// (list_11301 ... list11306).
        /// </summary>
        private static class Api
        {
            public const string Org2001SpecialBackCode = "11301";
            public const string Org2002SpecialBackCode = "11302";
            public const string Org2003SpecialBackCode = "11303";
            public const string Org2004SpecialBackCode = "11304";
            public const string Org2005SpecialBackCode = "11305";
            public const string Org2006SpecialBackCode = "11306";
        }

        /// <summary>
        /// Node set-up of work 3101: its nodes keep the data their own definition loads.
        /// </summary>
        private void FilterDataHandler3101(global::BribeFen.TDataDriver.DataNode node)
        {
        }


        /// <summary>
        /// Context keys the settlement-list print reads: the patient's name and id as the cost-upload page sets
        /// them, and whether the PDF is kept.
        /// </summary>
        private static class AttachOptions
        {
            public const string PatientName = "PatientName";
            public const string PatientCode = "PatientId";
            public const string IsDownload = "IsDownload";
        }
    }
}

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug
    {
        // Input names of the disease-type download (DiseaseTypeDownload, .31), this build's choices: the
        // modification time the discharge (.9) sends as "mtime", the organisation code under "orgCode"
        // as the plug's other centre inputs, and the input group "input" as every CallService input.
        private const string keyYYLB = "mtime";
        private const string keyJGBM = "orgCode";
        private const string keyParams = "input";
    }

    /// <summary>Service names of the centre's 2.0 methods (each its own name).</summary>
    internal static class F2_0_Method
    {
        public const string F01_Zxbzxx = "F01_Zxbzxx";
    }
}
