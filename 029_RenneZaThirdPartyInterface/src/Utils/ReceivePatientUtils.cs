/*
 * Sends patient referral and regional open-data requests to the hospital platform by calling named
 * stored procedures through a web-service proxy. Each input string is Base64-encoded with UTF-8
 * before it is sent. The same parameter array carries the inputs, and after the call its last
 * slots are read as the return code, success flag and XML reply. Success needs the flag true and
 * the code equal to 1. Anything else becomes an exception whose message is the decoded Result
 * element of the XML reply.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.Utils
{
    public class ReceivePatientUtils
    {
        public async Task<bool> UpdateHealthStatus(dynamic zhuanZhenInfo)
        {
            // The hospital ID comes from a system parameter and falls back to an empty string when
            // unset; it only selects the proxy target.
            string HospitalID = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100143, "", false) ?? "";
            string ProcName = "T_HealthUpload_Packs.PROC_ZHUANZHEN_UPLOAD";
            string hospitalMark = EncodeBase64(RenneZa.His.Common.His.his.PlatformCode);
            // Members of the dynamic referral record are bound at run time, so a member whose
            // value is not a string fails when this call is made.
            string BirthAdress = ReceivePatientUtils.EncodeBase64(zhuanZhenInfo.BIRTHADRESS);
            string ToHospitalCode = ReceivePatientUtils.EncodeBase64(zhuanZhenInfo.TOHOSPITALCODE);
            string ToHospitalName = ReceivePatientUtils.EncodeBase64(zhuanZhenInfo.TOHOSPITALNAME);
            string ToLeafCode = ReceivePatientUtils.EncodeBase64(zhuanZhenInfo.TOLEAFCODE);
            // Slots 8, 9 and 10 start as 0, false and "" and are read back after the call as
            // return code, success flag and XML reply.
            object[] param = new object[] { hospitalMark, BirthAdress, ToHospitalCode, ToHospitalName, ToLeafCode, BirthAdress, "", "", 0, false, "" };
            RenneZa.His.Client.Sql.WebServiceProxy proxy = new RenneZa.His.Client.Sql.WebServiceProxy(HospitalID, ProcName);
            await proxy.ExecuteQuery(ProcName, param);
            // These casts expect the proxy to have left an int and a bool in the output slots.
            int retCode = (int)param[8];
            bool IsSuccess = (bool)param[9];
            string XmlRet = param[10]?.ToString();
            if (IsSuccess && retCode == 1)
            {
                return true;
            }

            // A reply that is not XML makes XElement.Parse throw before the message is built.
            throw new Exception(DecodingBase64(XElement.Parse(XmlRet).Element("Result").Value));
        }

        /// <summary>
        /// Opens the research module's view of a region for a doctor on the regional platform: the
        /// request's areaId, doctorId, method and fieldDate go through the same stored-procedure
        /// service as UpdateHealthStatus, Base64-encoded, with return code, success flag and XML
        /// reply in the last three slots. It waits for the reply, so a refusal reaches the caller
        /// as an exception before it reports the data sent.
        /// </summary>
        public bool OpenDataHandle(dynamic request)
        {
            string HospitalID = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100143, "", false) ?? "";
            string ProcName = "T_HealthUpload_Packs.PROC_OPENDATA_HANDLE";
            object[] param = new object[] { EncodeBase64(RenneZa.His.Common.His.his.PlatformCode), EncodeBase64(request.areaId?.ToString()),
                EncodeBase64(request.doctorId?.ToString()), EncodeBase64(request.method?.ToString()), EncodeBase64(request.fieldDate?.ToString()), 0, false, "" };
            // Blocks on the asynchronous call until the reply arrives.
            new RenneZa.His.Client.Sql.WebServiceProxy(HospitalID, ProcName).ExecuteQuery(ProcName, param).GetAwaiter().GetResult();
            // In this array the outputs sit in slots 5, 6 and 7.
            if ((bool)param[6] && (int)param[5] == 1)
            {
                return true;
            }
            throw new Exception(DecodingBase64(XElement.Parse(param[7]?.ToString()).Element("Result").Value));
        }

        public static string EncodeBase64(string source, Encoding encode = null)
        {
            // Null or empty input gives "", so a missing areaId is sent as an empty string.
            if (string.IsNullOrEmpty(source)) { return ""; }
            if (encode == null)
            {
                encode = Encoding.UTF8;
            }
            var bytes = encode.GetBytes(source);
            try
            {
                // For example, "abc" becomes "YWJj".
                return Convert.ToBase64String(bytes);
            }
            catch
            {
                return source;
            }

        }

        public static string DecodingBase64(string source)
        {
            if (string.IsNullOrEmpty(source)) { return ""; }
            // Input that is not valid Base64 makes FromBase64String throw a FormatException.
            byte[] c = Convert.FromBase64String(source);
            var s = Encoding.Default.GetString(c);
            return s;
        }
    }
}
