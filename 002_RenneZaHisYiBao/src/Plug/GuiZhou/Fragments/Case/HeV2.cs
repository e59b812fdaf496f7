using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// The HIS API server's calls for a Guizhou insured visit: the visit's insurance record, its
    /// upload status and its out-of-town mark.
    /// </summary>
    internal class HeV2
    {
        public static readonly HeV2 Instance = new HeV2();

        public async Task<GzYbPatient> GetPatientGzYb(object patientId, object visitId)
        {
            var response = await ServiceRequestV2.Get("/his/plug/gzyb/patient")
                .Arg("patientId", patientId).Arg("visitId", visitId).RequestAsync();
            return response.One<GzYbPatient>() ?? new GzYbPatient();
        }

        /// <summary>
        /// Moves the visit from status <paramref name="from"/> to <paramref name="to"/> and sets its
        /// upload status.
        /// </summary>
        public async Task SaveVisitStatus(string from, string to, object patientId, object visitId, int uploadStatus)
        {
            await ServiceRequestV2.Post("/his/plug/gzyb/visit/status").Json().AddDataValues(new Dictionary<string, object>
            {
                { "from", from }, { "to", to }, { "patientId", patientId }, { "visitId", visitId }, { "uploadStatus", uploadStatus }
            }).RequestAsync();
        }

        public async Task setPatientOutTownMark(object patientId, object visitId, int markType, object visitData)
        {
            await ServiceRequestV2.Post("/his/plug/gzyb/visit/outtown").Json().AddDataValues(new Dictionary<string, object>
            {
                { "patientId", patientId }, { "visitId", visitId }, { "markType", markType }, { "data", visitData }
            }).RequestAsync();
        }
    }

    /// <summary>
    /// A visit's insurance record: the insured's area, the centre's messages, disability, birth and
    /// admission.
    /// </summary>
    internal class GzYbPatient
    {
        public HpAreaCodeType YlType { get; set; } = new HpAreaCodeType();
        public List<GzYbMsg> MsgList { get; set; } = new List<GzYbMsg>();
        public bool IsDisability { get; set; }
        public string PatientBirth { get; set; }
        public string AdmissionTime { get; set; }
    }

    internal class GzYbMsg
    {
        public FristMsgType MsgType { get; set; }
        public string MsgDesc { get; set; }
    }

    /// <summary>
    /// Kinds of the centre's messages on a visit; San (the third) tells where the insured belongs.
    /// </summary>
    internal enum FristMsgType
    {
        San = 3,
    }

    /// <summary>
    /// An area code (GB/T 2260, six digits) and the code of its city, the first four digits
    /// followed by "00".
    /// </summary>
    internal class HpAreaCodeType
    {
        public string AreaCode { get; set; }

        public string PrefixedAreaCode
        {
            get { return (AreaCode ?? "").Length >= 4 ? AreaCode.Substring(0, 4) + "00" : (AreaCode ?? ""); }
        }
    }

    internal static class WdMarkup
    {
        public static HpAreaCodeType ToHpAreaCodeType(string areaCode)
        {
            return new HpAreaCodeType { AreaCode = areaCode };
        }
    }
}
