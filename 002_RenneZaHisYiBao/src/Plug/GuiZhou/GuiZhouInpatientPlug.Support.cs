using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// Names the cross-region inpatient pieces (GuiZhouInpatientPlug) use that no part defines, written from their
    /// callers. Values shown by other pieces are taken from them; the rest hold their own name (this build's choice).
    /// </summary>
    public partial class GuiZhouInpatientPlug
    {
        /// <summary>Constants of the cross-region (YD) requests.</summary>
        private static class YBconstant
        {
            /// <summary>Times and dates as the cross-region requests of GzOrgYbMzYdPlug send them.</summary>
            public const string YD_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
            public const string YD_DATE_FORMAT = "yyyy-MM-dd";

            /// <summary>The registering agency: the plug-in's area code from its settings.</summary>
            public static string AREA_CODE => GzOrgYbPlug.AREA_CODE;

            /// <summary>Key of the patient's id in CallServiceYD's extra dictionary, as .5's calls pass it.</summary>
            public const string IS_OP_KEY = "YiBaoPatientId";

            /// <summary>Diagnosis kinds of PatientDiagnosisRec.Type (the words the case page compares).</summary>
            public const string WEST_ZHENGDUAN = "西医";
            public const string CHINESE_ZHENGDUAN = "中医";
            public const string CHINESE_BINGYIN = "中医病因";
        }

        /// <summary>Element names of the registration reply, as the request's own elements are written.</summary>
        private static class YBOutputPropertyName
        {
            public const string MEDICAL_ORDER = "medical_order";
            public const string MDTRT_ID = "mdtrt_id";
            public const string NATY_CODE = "naty_code";
            public const string PSN_NO = "psn_no";
            public const string PSN_NAME = "psn_name";
            public const string GEND = "gend";
            public const string BEGNTIME = "begntime";
            public const string ACCT_NO = "acct_no";
            public const string OptNs_NAME = "optns_name";
        }

        /// <summary>Cross-region services called by name.</summary>
        private static class YdServiceApi
        {
            public const string 移动版_业务撤销 = "移动版_业务撤销";
            public const string 移动版_业务更新 = "移动版_业务更新";
        }

        /// <summary>Context keys of the discharge.</summary>
        private static class PatientProperty
        {
            /// <summary>The personal settlement type: the key GzOrgYbPlug's discharge keeps it under and reads its choices by.</summary>
            public const string ChuYuanJieSuanType = "$gerenjiesuantype";
        }

        /// <summary>The settlement type the discharge dialog starts with: the first type, as the provident-fund plug's dialog starts.</summary>
        private const string DanWeiJieSuanType = "01";

        /// <summary>Elements of the 1609A reply: OUTPUT "-1" is a refusal, ERROR its reason.</summary>
        private const string OUTPUT = "OUTPUT";
        private const string ERROR = "ERROR";

        /// <summary>
        /// Pieces of the 1609 single-disease request (.6): tag brackets, the flag values ("1" a main diagnosis and an
        /// accepted reply, "0" not) and each element's opening and closing tag, named as the element.
        /// </summary>
        private static class XmlNode
        {
            public const string Left = "<";
            public const string Right = ">";
            public const string LeftSlash = "</";
            public const string Yes = "1";
            public const string False = "0";
            public const string DiagType = "<DiagType>";
            public const string DiagType_END = "</DiagType>";
            public const string DiagName = "<DiagName>";
            public const string DiagName_END = "</DiagName>";
            public const string DiagCode = "<DiagCode>";
            public const string DiagCode_END = "</DiagCode>";
            public const string AdmCondition = "<AdmCondition>";
            public const string AdmCondition_END = "</AdmCondition>";
            public const string MaindiagFlag = "<MaindiagFlag>";
            public const string MaindiagFlag_END = "</MaindiagFlag>";
            public const string SurType = "<SurType>";
            public const string SurType_END = "</SurType>";
            public const string SurCode = "<SurCode>";
            public const string SurCode_END = "</SurCode>";
            public const string SurName = "<SurName>";
            public const string SurName_END = "</SurName>";
            public const string SurDateTime = "<SurDateTime>";
            public const string SurDateTime_END = "</SurDateTime>";
            public const string SurDoctCode = "<SurDoctCode>";
            public const string SurDoctCode_END = "</SurDoctCode>";
            public const string SurDoctName = "<SurDoctName>";
            public const string SurDoctName_END = "</SurDoctName>";
            public const string diseCode = "<diseCode>";
            public const string diseCode_END = "</diseCode>";
            public const string opcaDiseaseCode = "<opcaDiseaseCode>";
            public const string opcaDiseaseCode_END = "</opcaDiseaseCode>";
        }

        /// <summary>The 1609 request's envelope, as the plug-in's other cross-region inputs are wrapped (BuildDataInputsInputXml).</summary>
        private static class TempletXmls
        {
            public const string SettlementPublicTool = "<data><input>{0}</input></data>";
        }

        /// <summary>Cross-region services of the 1609 upload.</summary>
        private static class XmlServiceTyes
        {
            public const string YD309 = "YD309";
        }

        private const string SendOrderidWithToken = "SendOrderidWithToken";

        /// <summary>Keys of the case upload's YBProperties.</summary>
        private static class GzYbExtendFields
        {
            public const string MedicalLogonPWD = "MedicalLogonPWD";
        }

        /// <summary>
        /// The patient's own group as an output group: same id, name and properties.
        /// </summary>
        private static YBOutputPropertyGroup ToOutputGroup(YBPatientGroup group)
        {
            var result = new YBOutputPropertyGroup { Id = group.Id, Name = group.Name };
            group.Properties?.ForEach(p => result.Add(p.Code, p.Name, p.Value, p.IsShow, p.ShowName, p.ValueCode));
            return result;
        }

        /// <summary>Collects the items that have no insurance catalogue code, one line each.</summary>
        private sealed class CostErrorCollector
        {
            public StringBuilder sbErr;

            internal void AppendCostError(YBZhuYuanCostDetailItem cost)
            {
                sbErr.Append(cost.HisItemName).Append("(").Append(cost.HisItemCode).Append(")").AppendLine();
            }
        }

        /// <summary>One cost of the cross-region upload, matched against the pre-settlement (2361) reply.</summary>
        private sealed class CostDetailContext
        {
            public YBZhuYuanCostDetailItem DetailItem;

            /// <summary>A reply row belongs to the cost when its itemseqno (sent by Request2361) is the cost's serial number.</summary>
            internal bool MatchesToken(JToken token)
            {
                return Equals(token.Value<string>("itemseqno"), DetailItem.ItemSerialNumber);
            }
        }

        /// <summary>Finds the sent cost a reply record stands for.</summary>
        private sealed class UploadedCostItemMatcher
        {
            public YBUploadedCostDetailItem ybItem;

            internal bool MatchesYbCost(YBZhuYuanCostDetailItem cost)
            {
                return Equals(cost.ItemSerialNumber, ybItem.YBCostId);
            }
        }
    }

    internal static class GuiZhouInpatientTextExtensions
    {
        /// <summary>The reply's text as a number (006's NumberUtil.ToDecimal: 0 for a blank or unreadable text).</summary>
        public static decimal ToDecimal(this string value)
        {
            return NumberUtil.ToDecimal(value);
        }
    }
}
