using System;
using System.Collections.Generic;
using RenneZa.Common.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug
    {
        /// <summary>
        /// The columns of the inpatient cost list (.12's PrintZhuYuanCostDetail): every member its rows
        /// carry, in the order the rows set them; the local-only ones are left out of the list's export
        /// when the user excludes fields.
        /// </summary>
        private static class UpLoadOption
        {
            public static readonly List<string> OptionColumns = new List<string>(
                ("prescriptionTypeName,itemName,speci,drugForm,executeCount,price,feeDate,amount,reimPart,lowerPartAmount,"
                + "upPartAmount,cashPayAmount,registrationFee,medicalHistoryFee,referralProcessingFee,nursingCost,itemNo,itemCode,"
                + "specialPatientSign,specialPatientAmount,personAccountPayAmount,socialInsuranceMonthlyPayCash,unusualSign,"
                + "unusualRemarks,unusualDetailId,remark,extInfo,afterPart,localId,state,errorMsg,netId,costId,orgItemId,deptCode,"
                + "deptName,indicationsFlag").Split(','));

            public static readonly List<string> DisColumns = new List<string>(
                "afterPart,localId,state,errorMsg,netId,costId,orgItemId,deptCode,deptName,indicationsFlag".Split(','));
        }

        /// <summary>
        /// The address the cost list's print goes to (the order service's setting), shown under the list.
        /// </summary>
        private static string PrintUrl => DingDanServiceClient.Instance.DingDanServiceUrl;
    }

    /// <summary>
    /// The order service that exports the inpatient bill list for printing (.12's "ExportWzPrintRecord").
    /// It is an outside service: its address is the program's setting DingDanServiceUrl (appSettings);
    /// the export is posted there as JSON and its reply read as it stands.
    /// </summary>
    public class DingDanServiceClient : AppSettingModel
    {
        private static readonly DingDanServiceClient _instance = new DingDanServiceClient();

        public static DingDanServiceClient Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 订单服务地址
        /// </summary>
        public string DingDanServiceUrl
        {
            get { return GetString(EncryptionLevel.None); }
        }

        /// <summary>
        /// The service address as a whole URL; a blank or malformed setting fails here, before any request.
        /// </summary>
        public string ParseAsUrl()
        {
            var url = DingDanServiceUrl?.Trim();
            if (string.IsNullOrEmpty(url))
            {
                throw new Exception("订单服务地址未配置（DingDanServiceUrl）");
            }
            return new Uri(url, UriKind.Absolute).AbsoluteUri;
        }
    }
}
