/*
 * Sends instrument data and image files to the service and reports the outcome as a string.
 * SaveReceivePacked posts an EquipmentData object and returns the service's reason or an exception
 * message. SaveHospitalImage checks the path and FILE_UPLOAD_PWD, then uploads the file in a retry
 * loop. Both methods are static and share only the path constants. FILE_UPLOAD_PWD must be
 * assigned before any image upload, because the upload is refused while it is blank.
 */
using System;
using Renneza.Service.Client;
using log4net;
using RenneZa.Lis.Agreement.Model;
using System.IO;
using System.Drawing.Imaging;

namespace RenneZa.Lis.Agreement
{
    public class SaveReceiveData
    {
        #region 常量
        private static readonly ILog log = LogManager.GetLogger("SaveReceiveData");
        /// <summary>
        /// 保存数据到服务端的接口默认地址
        /// </summary>
        private static readonly string SAVE_PACKET = "RenneZaLis/Receive/Data";
        /// <summary>
        /// 文件上传的url
        /// </summary>
        private static readonly string FILE_UPLOAD = "Services/RenneZaLis/Common/Upload/File";
        /// <summary>
        /// 文件上传的密钥
        /// </summary>
        public static string FILE_UPLOAD_PWD = "";
        #endregion

        #region 函数

        /// <summary>
        /// 保存设备发来的数据
        /// </summary>
        public static string SaveReceivePacked(EquipmentData equpiData)
        {
            // The returned value is empty when no result comes back, and otherwise holds the
            // service's reason or the exception message. Callers cannot tell these two sources
            // apart from the string alone.
            string ErrorMsg = "";
            try
            {
                dynamic result = ServiceRequestV2
                    .Post(SAVE_PACKET)
                    .Json()
                    .AddDataValues(equpiData)
                    .Request()
                    .ResponseEntity
                    .One();
                // Only a result that is present contributes its reason; otherwise the returned
                // message stays empty.
                if (result != null)
                {
                    ErrorMsg = result.reason;
                }
            }
            catch(Exception ex)
            {
                // A failure in building, sending or reading the request, including a result
                // without a reason member, is turned into its message instead of propagating, so
                // this method does not throw.
                ErrorMsg = ex.Message;
            }
            return ErrorMsg;
        }

        /// <summary>
        /// 保存设备中的图片
        /// </summary>
        /// <param name="strImagePath">图片存储路径文件夹</param>
        /// <param name="count">尝试上传次数</param>
        public static string SaveHospitalImage(string strImagePath, string hospitalCode, int count = 2,string basePath="")
        {
            if (string.IsNullOrWhiteSpace(strImagePath))
            {
                log.Error("图片存储路径不存在");
                return "";
            }
            if (string.IsNullOrWhiteSpace(basePath)) {
                 basePath = AppDomain.CurrentDomain.BaseDirectory;
            }
            // Path.Combine ignores basePath when strImagePath is rooted, so an absolute path is
            // used unchanged. Despite the parameter doc, the combined path must name an existing
            // file, not a folder.
            var strFilePath = Path.Combine(basePath, strImagePath);
            if (!System.IO.File.Exists(strFilePath))
            {
                log.Error("图片存储路径不存在");
                return "";
            }
            if (string.IsNullOrWhiteSpace(FILE_UPLOAD_PWD))
            {
                log.Error("文件上传密钥未设置");
                return "";
            }
            string reason = "";

            // The request is built once and reused for every attempt, with the key and hospital
            // code sent as extra fields beside the file.
            ServiceRequestV2 serviceRequest = ServiceRequestV2.Post(FILE_UPLOAD).IgnoreTimeCheck().File().AddFile("file", strFilePath)
                   .Add("fileKey", FILE_UPLOAD_PWD, false)
                   .Add("HospitalCode", hospitalCode, false);
            // The loop tries up to count times and stops at the first non-empty reason. With count
            // = 2, if the first try throws, the exception is logged and the second try runs; if
            // that try returns "ok", "ok" is returned. A count of zero or less makes no attempt
            // and returns an empty string.
            for (int i = 0; i < count; i++)
            {
                try
                {
                    var data = serviceRequest.Request(FileConstant.FILE_REQUEST_URL);
                    reason = ((dynamic)data.ResponseEntity.One()).reason;
                    if (!string.IsNullOrEmpty(reason))
                        break;
                }
                catch (Exception ex)
                {
                    log.Error("图片上传异常：", ex);
                }
            }
            
            // This holds the reason from the last completed attempt, so it is empty when every
            // attempt threw or returned no reason.
            return reason;
        }
        #endregion
    }
}
