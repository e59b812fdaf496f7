using System.Collections.Generic;
using System.Windows;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    public partial class IFlytekPlug
    {
        // The assistant's request bodies are put together by the API server from the visit's flow
        // number (CustomService routes, as the regional-collaboration upload gets its data). They
        // are read on the callers' worker threads, so waiting here holds up no window.

        /// <summary>
        /// The follow-up upload's route on the assistant (UplodaData appends the access token and
        /// posts it against strUrl). No setting holds it: the route is this build's own choice.
        /// </summary>
        private static string stepUrl { set; get; } = "/third_api/followup/upload?token=";

        /// <summary>
        /// The assistant's third-party route prefix, before the route names of API (OrganizeApplyUpload
        /// posts it against strUrl, as UplodaData does stepUrl). No setting holds it: this build's own choice.
        /// </summary>
        private static string STRURL { set; get; } = "/third_api";

        /// <summary>
        /// The routes of the inpatient order-application upload (OrganizeApplyUpload): the API server's
        /// CustomService route that gives the order's record for the flow number and the ids, as
        /// GetPatient/GetPrescription get theirs, and the assistant's upload route after STRURL.
        /// No setting holds them: this build's own choice.
        /// </summary>
        private static class API
        {
            internal const string getZYGrowupInfo = "CustomService/IFlytek_GetZYGrowupInfo";
            internal const string UPLOAD_CONTENTYZSQ = "/content/yzsq/upload";
        }

        private static object GetPatient(string flowNo)
        {
            return ServiceRequestV2.Post("CustomService/IFlytek_GetPatient").Arg("FlowCode", flowNo)
                .RequestOne<object>("").GetAwaiter().GetResult();
        }

        private static object GetMedicalVisit(string flowNo)
        {
            return ServiceRequestV2.Post("CustomService/IFlytek_GetMedicalVisit").Arg("FlowCode", flowNo)
                .RequestOne<object>("").GetAwaiter().GetResult();
        }

        /// <summary>
        /// The prescription ids go as one comma-separated list; IsInvalid "1" asks for the
        /// cancellation body.
        /// </summary>
        private static object GetPrescription(string flowNo, List<string> prescriptionIdList, bool isInvalid)
        {
            return ServiceRequestV2.Post("CustomService/IFlytek_GetPrescription").Arg("FlowCode", flowNo)
                .Arg("PrescriptionIds", string.Join(",", prescriptionIdList))
                .Arg("IsInvalid", isInvalid ? "1" : "0")
                .RequestOne<object>("").GetAwaiter().GetResult();
        }

        /// <summary>
        /// One request header.
        /// </summary>
        private static Dictionary<string, string> Dictionary4(string key, string value)
        {
            return new Dictionary<string, string> { { key, value } };
        }

        /// <summary>
        /// Shows the platform's reply text.
        /// </summary>
        private static void promptBox(ResponseEntityV2 result, string text)
        {
            MessageBox.Show(text, "接口提示", MessageBoxButton.OK, result.Status ? MessageBoxImage.Information : MessageBoxImage.Error);
        }
    }
}
