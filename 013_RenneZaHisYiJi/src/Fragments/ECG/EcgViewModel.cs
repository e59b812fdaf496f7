/*
 * Backs an ECG (心电) check screen: LoadEcg fetches a patient's ECG checks and selects the first
 * one. Setting SelectedCheck calls ShowCheck, which shows the report text and, for reported or
 * approved checks, an image cached under the application's Ecg folder. When that cached file is
 * missing, the image is either downloaded from a URL or fetched as base64 gzip content from
 * EcgService. InitData fills the lookup maps for status and type codes. EcgResultImage must be
 * assigned before any check is selected.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Renneza.Common.Util;
using Renneza.Service.Client;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.Dao;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;

// ECG图像处理是个麻烦事。之前他们是保存在HIS服务器上的，现在都开始报案在VI服务器上。
// 既要兼容，还要保证效率。
namespace RenneZa.His.YiJi.Fragments.ECG
{
    /// <summary>
    /// 心电的ViewModel
    /// </summary>
    public class EcgViewModel : ListViewModel<object>
    {
        public Fragment Fragment;
        public object PacsResult;
        public bool MzZyFlag { get; set; } = false;

        /// <summary>
        /// Holds a dynamic row from CheckList. Assigning a non-null row starts ShowCheck without
        /// awaiting it, so the report and image refresh after the setter returns.
        /// </summary>
        public dynamic SelectedCheck
        {
            get => GetValue("SelectedCheck");
            set
            {
                SetValue(value, "SelectedCheck");
                if (value != null)
                {
                    ShowCheck(value);
                }
            }
        }

        /// <summary>
        /// 根据ViewModel属性构建UI数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitData()
        {
            // 报告结果从HIS返回来
            CheckStatusMap = new Dictionary<object, object>
            {
                { "0", "预约" }, { "1", "登记" }, { "2", "报到" }, { "3", "完成" },
                { "14", "已透录" }, { "28", "已取结果" },
                { "42", "已报告" }, { "56", "已审核" }
            };

            // The "14" entry matches the check-type argument that LoadEcg passes, so every row it
            // loads is an ECG check.
            CheckTypeMap = new Dictionary<object, object>
            {
                { "1", "X光" }, { "2", "CT" }, { "3", "超声" }, { "14", "心电" }
            };
        }

        /// <summary>
        /// 拉取该患者的心电检查列表
        /// </summary>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task LoadEcg(string patientCode)
        {
            // The spinner shows before the blank-code check, and the finally block still hides it
            // when that early return is taken.
            Loading?.Show();
            try
            {
                if (string.IsNullOrWhiteSpace(patientCode))
                {
                    return;
                }

                // The visit type sent depends on MzZyFlag: SysConstant.ZY when it is true,
                // SysConstant.MZ otherwise.
                var list = await LisPacsRisDao.ListPatientCheck(patientCode, MzZyFlag ? SysConstant.ZY : SysConstant.MZ, "14");
                // CheckList is replaced even when the query returns null or an empty list. In that
                // case the previous SelectedCheck stays as it was.
                CheckList = list;
                if (CheckList?.Count > 0)
                {
                    SelectedCheck = CheckList[0];
                }
            }
            catch
            {
                WdWinUtils.Alert(Messager, "查询检查列表失败！", IconType.Error, "提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public List<object> CheckList
        {
            get => (List<object>)GetValue("CheckList");
            set => SetValue(value, "CheckList");
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, so every failure is caught here and
        /// shown as an alert instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void ShowCheck(dynamic checkInfo)
        {
            if (checkInfo == null)
            {
                return;
            }
            // 清纪录结果，隐藏图片
            ReportResult = "";
            // Clearing the report and hiding the image first keeps the previous check's result off
            // screen while the new one loads.
            EcgResultImage.Visibility = Visibility.Collapsed;
            Loading?.Show();
            try
            {
                // 第一步，根据checkInfo获取图片地址和报告结果
                int checkStatus = NumberUtil.ToInt(checkInfo.CheckStatus);
                // 已经出报告的
                if (checkStatus == 42 || checkStatus == 56)
                {
                    // Only reported or approved checks reach here. Any other status leaves the
                    // report empty and the image hidden.
                    ReportResult = checkInfo.ReportResult;
                    // CheckNo becomes the path key used to look up the image metadata.
                    var path = checkInfo.CheckNo + "";
                    dynamic imageInfo = await ServiceRequestV2.Get("EcgImageService")
                        .Arg("path", path)
                        .RequestOne();
                    if (imageInfo == null)
                    {
                        return;
                    }
                    System.DateTime reportTime = DateTimeUtil.GetDateTime((object)imageInfo.ReportTime);
                    // The cache name is CheckNo followed by the report time's month and day. For
                    // example, CheckNo "100" and FileType ".jpg" give "100" plus MM-dd, then
                    // ".jpg" plus an empty suffix, so the file ends in a single ".jpg".
                    string fileName = (string)checkInfo.CheckNo + reportTime.ToString("MM-dd");
                    string localPath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Ecg\\" +
                                       fileName + ".jpg" + imageInfo.FileType.Replace(".jpg", "");
                    // An existing file at localPath is reused, so each report image is fetched at
                    // most once per file name.
                    if (!System.IO.File.Exists(localPath))
                    {
                        byte[] data;
                        string url = imageInfo.Url;
                        if (string.IsNullOrEmpty(url))
                        {
                            // With no URL, the image comes as a base64 string from EcgService. It
                            // is base64-decoded and then gzip-decompressed into the bytes that get
                            // saved.
                            var fileContent = await ServiceRequestV2.Get("EcgService")
                                .Arg("path", (string)checkInfo.CheckNo)
                                .RequestOne<string>("/his_yiji/ecg/retrieve_ecg_image");
                            data = GzipUtils.Decompress(System.Convert.FromBase64String(fileContent));
                        }
                        else
                        {
                            if (!url.StartsWith("http"))
                            {
                                // Relative URLs are resolved against the configured update server.
                                url = AppConfig.Config.UpdateUrl + "/" + url;
                            }
                            data = ImageUtil.ImageDownload(url, System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Ecg\\",
                                fileName + ".jpg" + imageInfo.FileType.Replace(".jpg", ""), true);
                        }
                        BitmapUtil.SaveAndDecompressBytes(data, localPath, imageInfo.FileType);
                    }

                    EcgResultImage.Visibility = Visibility.Visible;
                    // The image is made visible before its source is set, and it loads from the
                    // local file rather than from memory.
                    ImageUtil.SetImageSource(EcgResultImage, localPath);
                }
            }
            catch (System.Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error, "提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }


        public string ReportResult
        {
            get => GetString("ReportResult");
            set => SetValue(value, "ReportResult");
        }

        public Dictionary<object, object> CheckStatusMap
        {
            get => (Dictionary<object, object>)GetValue("CheckStatusMap");
            set => SetValue(value, "CheckStatusMap");
        }

        public Dictionary<object, object> CheckTypeMap
        {
            get => (Dictionary<object, object>)GetValue("CheckTypeMap");
            set => SetValue(value, "CheckTypeMap");
        }

        public bool IsBigSizeImage
        {
            // An unset value counts as true, so large-size images are the default.
            get => GetValue("IsBigSizeImage") == null || (bool)GetValue("IsBigSizeImage");
            set { SetValue(value, "IsBigSizeImage"); }
        }

        public Image EcgResultImage { get; internal set; }
    }
}
