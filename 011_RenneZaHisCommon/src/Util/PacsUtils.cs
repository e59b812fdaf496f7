/*
 * Fetches examination image archives over HTTP from the PACS server set in PacsConstant, caches
 * them in a year and date folder tree, and unpacks them into a per-patient viewer folder or a
 * per-examination folder. It can also find which patient folder holds an examination and delete a
 * cached archive with its unpacked folder. Paths are built from the first four characters of a
 * yyyy-MM-dd date plus the full date. DownloadZipFile reuses a cached archive or downloads it,
 * then hands it to UnzipFile. RevertData, DownloadZipFile and UnzipFile clear the shared
 * IsZipOperating flag on every path they end by.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using log4net;
namespace RenneZa.His.Common.Util
{
    public class PacsUtils
    {
        /// <summary>
        /// 检查影像压缩状态
        /// </summary>
        public static bool IsZipOperating = false;

        private static readonly ILog log = LogManager.GetLogger("PacsUtils");

        public static Process FilmProcess;
        /// <summary>
        /// 影像路径
        /// </summary>
        /// <param name="applyDate">检查申请日期格式yyyy-MM-dd</param>
        /// <returns></returns>
        public static string ZipSavePath(string applyDate)
        {
            // The first four characters of applyDate name the year folder, so a yyyy-MM-dd date
            // gives ZipSavePath\yyyy\yyyy-MM-dd, and a date shorter than four characters throws.
            string zipSavePath = Path.Combine(PacsConstant.ZipSavePath, applyDate.Substring(0, 4), applyDate).Replace("/", @"\");
            // Because the folder is created here, every caller gets back a directory that exists,
            // DeleteZipFile included.
            if (!Directory.Exists(zipSavePath)) Directory.CreateDirectory(zipSavePath);
            return zipSavePath;
        }
        /// <summary>
        /// 病人影像数据目录 (the folder the PACS viewer reads under PacsFilmOnlyView, one per patient)
        /// </summary>
        /// <param name="patientCode">病人编码</param>
        public static string GetPatID(string patientCode)
        {
            // The folder is only named here, not created, so it may not exist yet.
            return Path.Combine(PacsConstant.PacsFilmOnlyView, patientCode);
        }

        /// <summary>
        /// PACS服务准备好检查数据后：从影像服务下载该检查的压缩包，解压到病人影像目录
        /// </summary>
        /// <param name="patientName">病人姓名</param>
        /// <param name="applyNo">检查申请号</param>
        /// <param name="patientCode">病人编码</param>
        public static void RevertData(string patientName, string applyNo, string patientCode)
        {
            string zipFileName = applyNo + ".zip";
            try
            {
                // The archive is named by the application number and fetched from the patient code
                // folder on the server.
                string url = $"http://{PacsConstant.ServerIpAddr}:{PacsConstant.WebServerPort}/{patientCode}/{zipFileName}";
                log.Debug($"==>HisPac PacsUtils RevertData {patientName} url:{url}");
                // The archive is saved in the root of ZipSavePath rather than the dated subfolder
                // that ZipSavePath() builds, and it is unpacked only when the download reports
                // success, with an empty third argument.
                if (HisFileUtils.ServiceFileDownload(PacsConstant.ZipSavePath, zipFileName, false, url))
                {
                    HisFileUtils.ZipFileUnzip(PacsConstant.ZipSavePath, zipFileName, "", GetPatID(patientCode));
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged at Debug level and never reach the caller.
                log.Debug($"还原影像数据失败: {applyNo} {ex.Message}");
            }
            finally
            {
                // Runs after success, failure and exception alike.
                IsZipOperating = false;
            }
        }

        /// <summary>
        /// 检查数据所在的PACS病人编号：病人目录里有该检查的数据时为病人编码，否则为存有该检查数据的病人目录名
        /// </summary>
        /// <param name="applyNo">检查申请号</param>
        /// <param name="patientCode">病人编码</param>
        public static string GetPatIDByApplyNo(string applyNo, string patientCode)
        {
            string tgl = applyNo + ".tgl";
            var root = new DirectoryInfo(PacsConstant.PacsFilmOnlyView);
            // The patient's own folder is checked first so that the recursive search can usually
            // be skipped; when the viewer root is missing there is nothing to search, so the
            // patient code is returned.
            if (File.Exists(Path.Combine(GetPatID(patientCode), tgl)) || !root.Exists)
            {
                return patientCode;
            }
            // Otherwise the whole tree is searched for applyNo.tgl and the name of the first
            // folder holding it is returned, with the patient code as the fallback when nothing
            // matches.
            return root.GetFiles(tgl, SearchOption.AllDirectories).FirstOrDefault()?.Directory.Name ?? patientCode;
        }

        public static string UnzipToPath(string applyId, string applyDate)
        {
            // Names the per-examination unzip target PacsSavePath\yyyy\yyyy-MM-dd\applyId; it is
            // not created here, UnzipFile creates it.
            return Path.Combine(PacsConstant.PacsSavePath, applyDate.Substring(0, 4), applyDate, applyId).Replace("/", @"\");
        }
        /// <summary>
        /// 影像
        /// </summary>
        /// <param name="hospitalCode">医院编码</param>
        /// <param name="applyId">检查唯一ID</param>
        /// <param name="applyDate">检查申请日期格式yyyy-MM-dd</param>
        public static void DeleteZipFile(string hospitalCode, string applyId, string applyDate)
        {
            try
            {
                string zipPath = Path.Combine(applyDate.Substring(0, 4), hospitalCode, applyDate).Replace("/", "\\");
                // Calling ZipSavePath also creates the dated folder if it is absent.
                string zipSavePath = ZipSavePath(applyDate);
                string zipFileName = applyId + ".zip";
                // File.Delete does nothing for a missing file, while the recursive
                // Directory.Delete throws for a missing folder, and that exception is caught
                // below.
                File.Delete($@"{zipSavePath}\{zipFileName}");
                Directory.Delete(UnzipToPath(applyId, applyDate), true);
            }
            catch (Exception ex)
            {
                IsZipOperating = false;
            }
        }
        /// <summary>
        /// 影像
        /// </summary>
        /// <param name="hospitalCode">医院编码</param>
        /// <param name="zipName">压缩文件名称（不包含扩展名）</param>
        /// <param name="applyDate">检查申请日期格式yyyy-MM-dd</param>
        public static void DownloadZipFile(string hospitalCode, string zipName, string applyDate, bool isFilm = false, string url = "")
        {
            try
            {
                string year = applyDate.Substring(0, 4);
                // With isFilm set, the year folder becomes film\yyyy, so film archives sit under
                // their own branch on the server.
                if (isFilm) year = Path.Combine("film", year);
                string zipPath = Path.Combine(year, hospitalCode, applyDate).Replace("/", "\\");
                string zipSavePath = ZipSavePath(applyDate);
                string zipFileName = zipName + ".zip";
                FileInfo fi = new FileInfo($@"{zipSavePath}\{zipFileName}");
                var bl = true;
                // A cached archive smaller than 10 bytes counts as missing and is fetched again; a
                // larger one is reused without any request.
                if (!fi.Exists || fi.Length < 10)
                {
                    // A url passed by the caller replaces the one built from the server address
                    // and zipPath.
                    if (string.IsNullOrWhiteSpace(url))
                        url = $"http://{PacsConstant.ServerIpAddr}:{PacsConstant.WebServerPort}/{zipPath}/{zipFileName}";
                    log.Debug($"==>HisPac PacsUtils DownloadZipFile url:{url}");
                    bl = HisFileUtils.ServiceFileDownload(zipSavePath, zipFileName, false, url);
                    log.Debug($"Download complate");
                    // The flag is cleared here on a failed download because UnzipFile, which would
                    // otherwise clear it, is skipped.
                    if (!bl) IsZipOperating = false;
                }
                // bl is still true when the cached archive was reused, so it goes straight to
                // unzipping.
                if (bl)
                {
                    UnzipFile(zipName, applyDate, zipSavePath, zipFileName, isFilm);

                }

            }
            catch (Exception ex)
            {
                log.Debug($"下载文件失败: {ex.Message}");
                IsZipOperating = false;
            }
        }

        /// <summary>
        /// 影像
        /// </summary>
        /// <param name="applyId">检查唯一ID</param>
        /// <param name="applyDate">检查申请日期格式yyyy-MM-dd</param>
        public static void UnzipFile(string applyId, string applyDate, string savePath, string zipFileName, bool isFilm = false)
        {
            string unZipPath = "";
            try
            {
                //解压影像
                unZipPath = UnzipToPath(applyId, applyDate);
                if (!Directory.Exists(unZipPath)) Directory.CreateDirectory(unZipPath);
                // The third argument differs between film and image archives and includes
                // applyDate, whereas RevertData passes an empty string.
                HisFileUtils.ZipFileUnzip(savePath, zipFileName, $"file-{(isFilm ? "film" : "image")}-zip-{applyDate}", unZipPath);
                PacsUtils.IsZipOperating = false;
            }
            catch (Exception ex)
            {
                // Only the two paths are logged, not the exception itself.
                log.Debug($"解压文件失败: 压缩文件路径:{savePath}\\{zipFileName} 解压路径:{unZipPath}");
                PacsUtils.IsZipOperating = false;
            }
        }
    }
}
