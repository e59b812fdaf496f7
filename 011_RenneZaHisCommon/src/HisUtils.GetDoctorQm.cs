/*
 * Returns the local file path of a user's signature image, downloading it once as base64 from the
 * service and caching the saved path in DoctorQmImageMap, or null when the feature is off or any
 * step fails.
 */
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using System;
using System.Security.AccessControl;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using RenneZa.Controls;
using Renneza.Service.Client;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace RenneZa.His.Common
{
    public partial class HisUtils
    {
        public static async Task<string> getDoctorQm(string userId)
        {
            try
            {
                // When the setting is off, no lookup or request happens.
                if (!SysConstant.IsLisUseDoctorQm)
                {
                    return null;
                }

                if (!DoctorQmImageMap.ContainsKey(userId))
                {
                    string imageBase64 = await Renneza.Service.Client.ServiceRequestV2.Get("patientManage.getHISNoteBookMaDetail")
                       .Arg("userId", userId).RequestOne<string>("over_ret_data");

                    // A null or malformed response throws here and lands in the catch, so nothing
                    // is cached and the next call retries.
                    byte[] bitmapData = Convert.FromBase64String(imageBase64);
                    string localPath = SysConstant.SysFilePath() + @"PatientManage\医生签名\" + userId + ".png";
                    HisFileUtils.SaveImageToSysFile(bitmapData, localPath);
                    // The path is cached only after the file has been written.
                    DoctorQmImageMap[userId] = localPath;
                }
                return (string)DoctorQmImageMap[userId];
            }
            catch (Exception e)
            {
                RecordErrorInfo("获取医生签名为空", e);
            }

            return null;
        }
    }
}
