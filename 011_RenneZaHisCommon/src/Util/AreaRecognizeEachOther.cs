/*
 * Forwards a patient's selected test packages to an external regional service, either as JSON over
 * a lazily opened TCP connection or as AES-encrypted JSON posted over HTTP. Every public entry
 * point first reads the same semicolon-separated system parameter and does nothing unless its
 * first field is "1". The HTTP path requests an access token and then calls a second service with
 * that token. The shared static connection settings and cipher settings are replaced from the
 * parameter on every CallService call, so Encrypt and Decrypt use whatever Key and IV were loaded
 * last.
 */
using RenneZa.Common.Tcp;
using RenneZa.Common.Util;
using RenneZa.His.Common.HisCache;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using RenneZa.DB.SQLite;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.IO;
using System.Net.Http.Headers;

namespace RenneZa.His.Common.Util
{
    public class AreaRecognizeEachOther
    {
        /// <summary>
        /// Shared TCP connection, created on first use and recreated when ConnectResult reports it
        /// is not connected; Stop closes it.
        /// </summary>
        static WdTcpClientUtil clientSocket;
        /// <summary>
        /// Defaults for the service code, validation code, AES key and IV, and base URL;
        /// CallService overwrites all five when the parameter has at least six fields, such as
        /// "1;url;code;valid;key;iv".
        /// </summary>
        static string code = "YOUR_CODE";
        static string validCode = "YOUR_VALID_CODE";
        static string Key = "YOUR_16_BYTE_KEY";
        static string IV = "YOUR_16_BYTE_IV_";
        static string strUrl = "https://service.example";

        /// <summary>
        /// Returns the generated apply number when the send is attempted, even if sending throws,
        /// and returns "" when the feature is disabled, no IDs are given, or no cached package
        /// matches them.
        /// </summary>
        public static string OpenForEach(List<long> groupPackageIds, string patientName, string idCode, string mzZyCode, string mzOrZy = "2")
        {
            string? cfg = HisModule.HisParam(102000, HisSysParam.SYS_PA_100298, "");
            if (string.IsNullOrWhiteSpace(cfg))
            {
                return "";
            }
            // Only the first field is compared, so both "1" and "1;url;..." enable the feature,
            // while "0;..." disables it.
            if (!cfg.Split(';')[0].Equals("1"))
            {
                return "";
            }
            string managno = "";
            if ((groupPackageIds?.Count ?? 0) == 0) return managno;
            var dic = new Dictionary<string, object>
            {
                {KeyWord.HOSPITALCODE,His.his.HospitalCode}
            };
            // Keeps only the hospital's cached packages whose ID appears in the requested list; a
            // null cache result leaves packageLst null and ends the call.
            var packageLst = HisLocalCacheUtil.LoadTableData(HisCacheFileName.HOSPITAL_PACKAGE, dic)?.Where(c =>
            {
                dynamic item = c;
                return groupPackageIds.Contains(item.ID);
            }).ToList();
            if (packageLst == null || packageLst.Count == 0) return managno;
            var lstItemCode = packageLst?.Select(c =>
            {
                dynamic item = c;
                // Missing itemCode values become null, and string.Join later treats them as empty
                // entries.
                return (string)item.itemCode?.ToString();
            }).ToList();
            if (lstItemCode == null || lstItemCode.Count == 0) return managno;
            // The IDs are joined in list order, so [3, 7] becomes "3,7", and the query matches
            // only a row whose group_package_id holds exactly that text.
            var groupids = string.Join(",", groupPackageIds);
            //判断数据类型 region 1 呼吸道病毒，2 急诊，3 儿科眼科，4 泛癌；group_package_id 分组id，packageID 套包id 或 程序代码 itemCode;
            string sqlCheck = $@"select region,packageId,itemCode from LOCAL_HOSPITAL_PACKAGE_CACHE where group_package_id ='{groupids}'";

            // Only the first returned row's region is read; the result is null when no row is
            // found.
            var result = NumberUtil.GetAsInteger(((dynamic)LocalDbCacheHelper.QueryDatas(sqlCheck, dic)?.FirstOrDefault())?.region);
            // The new id is the apply number returned to the caller and sent as hisApplyCode,
            // linking this request to later results.
            managno = SnowflakeTool.NextId().ToString();
            var packageCode = string.Join(",", lstItemCode);

            dynamic dynamics = new System.Dynamic.ExpandoObject();
            dynamics.patientName = patientName;
            dynamics.idCode = idCode;
            dynamics.platformCode = His.his.PlatformCode;
            dynamics.hospitalName = His.his.HospitalName;
            dynamics.doctorCode = His.his.DoctorIdString;
            dynamics.doctorName = His.his.UserName;
            dynamics.deptCode = His.his.DepartmentId;
            dynamics.deptName = His.his.DepartmentName;
            dynamics.mzZyCode = mzZyCode;
            dynamics.itemcode = packageCode;
            // The query window covers the 30 days before the current local time.
            dynamics.startTime = DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd HH:mm:ss");
            dynamics.endTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            dynamics.flag = "1";
            dynamics.hisTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            dynamics.hisApplyCode = managno;
            dynamics.hisType = mzOrZy;
            dynamics.region = result;

            try
            {
                // A connection is opened before the first send and again after a drop; an existing
                // live connection is reused across calls.
                if (clientSocket == null || !clientSocket.ConnectResult)
                {
                    clientSocket = new WdTcpClientUtil("203.0.113.10", 6061);
                    clientSocket.EncodingName = "GB2312";

                    clientSocket.ReadReceivedAction = (message) =>
                    {
                        Console.WriteLine("收到消息:" + message);
                    };
                    clientSocket.Start();
                }
                // The payload is sent as JSON in GB2312, matching the EncodingName set when the
                // client was created.
                clientSocket.SendString(Newtonsoft.Json.JsonConvert.SerializeObject(dynamics), "GB2312");
            }
            catch (Exception ex)
            {
                // Send or connect failures are only written to the console, so the caller still
                // receives managno.
                Console.WriteLine(ex.InnerException);
            }

            return managno;
        }


        public static string ResultForEach()
        {

            return "";
        }

        public static void Stop()
        {
            // Uses the same enable check as the other entry points, so nothing is stopped while
            // the feature is disabled.
            string? cfg = HisModule.HisParam(102000, HisSysParam.SYS_PA_100298, "");
            if (string.IsNullOrWhiteSpace(cfg))
            {
                return;
            }
            if (!cfg.Split(';')[0].Equals("1"))
            {
                return;
            }
            clientSocket?.Stop();
        }

        /// <summary>
        /// 上传申请单号
        /// </summary>
        public static void UploadApplyInfo(List<long> groupPackageIds, string patientName, string idCode, string mzZyCode, string hisApplyCode, string mzOrZy = "2")
        {
            try
            {
                string? cfg = HisModule.HisParam(102000, HisSysParam.SYS_PA_100298, "");
                if (string.IsNullOrWhiteSpace(cfg))
                {
                    return;
                }
                if (!cfg.Split(';')[0].Equals("1"))
                {
                    return;
                }

                // Unlike OpenForEach, the caller supplies the apply number here, and the call
                // stops at once when it is blank.
                if (string.IsNullOrWhiteSpace(hisApplyCode)) return;

                if ((groupPackageIds?.Count ?? 0) == 0) return;
                var dic = new Dictionary<string, object>
                {
                    {KeyWord.HOSPITALCODE,His.his.HospitalCode}
                };
                var packageLst = HisLocalCacheUtil.LoadTableData(HisCacheFileName.HOSPITAL_PACKAGE, dic)?.Where(c =>
                {
                    dynamic item = c;
                    return groupPackageIds.Contains(item.ID);
                }).ToList();
                if (packageLst == null || packageLst.Count == 0) return;
                var lstItemCode = packageLst?.Select(c =>
                {
                    dynamic item = c;
                    // Item codes are read from the 程序代码 property rather than itemCode.
                    return (string)item.程序代码?.ToString();
                }).ToList();
                if (lstItemCode == null || lstItemCode.Count == 0) return;

                var managNo = SnowflakeTool.NextId().ToString();

                var packageCode = String.Join(",", lstItemCode);
                var dynamics = new Dictionary<string, object>();

                dynamics["hisTime"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                dynamics["platformCode"] = His.his.PlatformCode;
                dynamics["hospitalName"] = His.his.HospitalName;
                dynamics["doctorCode"] = His.his.DoctorIdString;
                dynamics["deptName"] = His.his.DepartmentName;
                dynamics["patientName"] = patientName;
                dynamics["mzZyCode"] = mzZyCode;
                dynamics["idCode"] = idCode;
                dynamics["itemcode"] = packageCode;
                dynamics["hisApplyCode"] = hisApplyCode;
                dynamics["hisType"] = mzOrZy;
                dynamics["deptCode"] = His.his.DepartmentId;
                dynamics["doctorName"] = His.his.UserName;

                //获取token 调用公共的接口
                var retJObject = AreaRecognizeEachOther.CallService("76", "token", new Dictionary<string, object>() { });
                if (retJObject == null) return;
                var token = retJObject.Value<JObject>("data").Value<string>("accessToken");
                // Without a token, the second call is skipped.
                if (string.IsNullOrWhiteSpace(token)) return;

                // The token is passed, so CallService sends it in the accessToken header instead
                // of validCode.
                retJObject = AreaRecognizeEachOther.CallService("280902", "medicalConnect", dynamics, token);

            }
            catch (Exception ex)
            {
            }

        }

        public static JObject CallService(string infno, string infoName, IDictionary<string, object> input, string accessToken = "")
        {
            try
            {
                // Reloading the parameter on each call applies configuration changes without a
                // restart and updates the static Key and IV that Encrypt and Decrypt read.
                string[] jzParam = HisModule.HisParam(102000, HisSysParam.SYS_PA_100298, "").Split(';');

                if (jzParam.Length > 5)
                {
                    strUrl = jzParam[1];
                    code = jzParam[2];
                    validCode = jzParam[3];
                    Key = jzParam[4];
                    IV = jzParam[5];
                }

                string input1 = Newtonsoft.Json.JsonConvert.SerializeObject(input);
                // The body is the Base64 AES ciphertext of the JSON input, not plain JSON, even
                // though the content type says JSON.
                string param = Encrypt(input1);
                
                string reqUrl = strUrl + "/services/unify/BaseAppService/serviceRegister/" + infno;

                HttpContent content3 = new ByteArrayContent(Encoding.UTF8.GetBytes(param));
                content3.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                content3.Headers.Add("code", code);
                // The token request, or any call made without a token, authenticates with the
                // encrypted validCode; every other call uses the bearer token.
                if ("76".Equals(infno) || string.IsNullOrWhiteSpace(accessToken))
                {
                    content3.Headers.Add("validCode", Encrypt(validCode));
                }
                else
                {
                    content3.Headers.Add("accessToken", accessToken);
                }

                // The IV is sent in clear text with each request.
                content3.Headers.Add("iv", IV);

                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(120);
                    Task<HttpResponseMessage> task3 = httpClient.PostAsync(new Uri(reqUrl), content3);

                    // Reading .Result blocks the calling thread until the response arrives or the
                    // 120-second timeout throws.
                    HttpResponseMessage response = task3.Result;
                    string decryptData = response.Content.ReadAsStringAsync().Result;

                    // The response body is expected to be Base64 ciphertext made with the same Key
                    // and IV; any other body makes Decrypt throw.
                    string result = Decrypt(decryptData);

                    var resultJson = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(result);

                    return resultJson;

                }
            }
            catch (Exception ex)
            {
                // Exceptions are rethrown unchanged, so callers handle failures themselves.
                throw;
            }

        }

        // 加密方法
        public static string Encrypt(string plainText)
        {
            // AES in CBC mode with PKCS7 padding; the UTF-8 bytes of Key must make a valid AES key
            // length (16, 24 or 32 bytes) and those of IV exactly 16 bytes, or the setters throw.
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = Encoding.UTF8.GetBytes(Key);
                aesAlg.IV = Encoding.UTF8.GetBytes(IV);
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.Padding = PaddingMode.PKCS7;

                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }
                        // Reading the buffer after the writer is disposed is required: disposing
                        // flushes the CryptoStream, which writes the final padded block, and a
                        // closed MemoryStream still allows ToArray.
                        return Convert.ToBase64String(msEncrypt.ToArray());
                    }
                }
            }
        }

        // 解密方法
        public static string Decrypt(string cipherText)
        {
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = Encoding.UTF8.GetBytes(Key);
                aesAlg.IV = Encoding.UTF8.GetBytes(IV);
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.Padding = PaddingMode.PKCS7;

                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Input that is not valid Base64 throws here, and ciphertext made with a different
                // key or IV usually fails at the padding check while being read.
                using (MemoryStream msDecrypt = new MemoryStream(Convert.FromBase64String(cipherText)))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // The StreamReader detects the text encoding or uses UTF-8 by default,
                            // matching the UTF-8 bytes written by the StreamWriter in Encrypt.
                            return srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
        }
    }
}
