/*
 * Shows one PACS image at a time from a list, picked by the RangeValue position, and can open the
 * whole set in a browser-based viewer. The view hands its Image control to PacsImageModel. The
 * list constructor sets ImageDatas before RangeValue because setting RangeValue loads the matching
 * image at once. Each load downloads the file into a temp folder under the application base and
 * points the Image at it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using Renneza.Common.Util;

namespace RenneZa.His.YiJi.Fragments.PACS
{
    /// <summary>
    /// PacsImageView.xaml 的交互逻辑
    /// </summary>
    public partial class PacsImageView : FragmentList
    {
        public PacsImageView()
        {
            InitializeComponent();
            Model.PacsResultImage = PacsResultImage;
        }

        public PacsImageView(List<object> imageDatas):this()
        {       
            Model.CommandSeeInBrowse     = new ActionCommand(Model.ImageShowInBrowse, 500);
            Model.ImageDatas             = imageDatas;
            Model.RangeValue             = 1;        
        }
    }
    public class PacsImageModel : ListViewModel<object>
    {
        internal List<dynamic> ImageDatas { get; set; }
        /// <summary>
        /// -1 means nothing is shown yet, so the first non-zero RangeValue always loads an image.
        /// </summary>
        private int imageIndex = -1;
        public int RangeValue
        {
            get { return GetInt("RangeValue"); }
            set
            {
                this.SetValue(value, "RangeValue");               
                LoadImageAndShow();              
            }
        }
        public ICommand CommandSeeInBrowse
        {
            get { return (ICommand)this.GetValue("CommandSeeInBrowse"); }
            set { this.SetValue(value, "CommandSeeInBrowse"); }
        }
        public static string UpdateUrl = "";
        internal void LoadImageAndShow()
        {
            try
            {
                Loading?.Show(null);
                var value = RangeValue;
                // A value of zero loads nothing, and the finally block still hides the loading
                // indicator.
                if (value==0)
                {
                    return;
                }
                var number = ImageDatas.Count;
                // The 0–1000 range is split evenly among the images. With 4 images span is 250, so
                // a value of 600 gives index 2, and 1000 gives 4, which is clamped to the last
                // index, 3. An empty list makes this division throw, and the catch shows the error
                // as a warning.
                var span = 1000 / number;
                var index = value / span;
                if (index >= number) index = number - 1;
                // Moving within the same image's band skips the download.
                if (index == imageIndex) return;
                imageIndex = index;
                var item = ImageDatas[imageIndex];
                string restId = item.ImageId;
                string imageName = item.ImageName;
                var tempPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "temp";
                ImageUtil.ImageDownload(restId, tempPath, imageName,false);

                var file = System.IO.Path.Combine(tempPath, imageName);
                PacsResultImage.Visibility = Visibility.Visible;
                ImageUtil.SetImageSource(PacsResultImage, file);
            }
            catch (Exception ex)
            {
                // The Image is made visible even when loading fails.
                PacsResultImage.Visibility = Visibility.Visible;
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        public Image PacsResultImage { get; internal set; }
        public int BarValue
        {
            get { return GetInt("BarValue"); }
            set { this.SetValue(value, "BarValue"); }
        }
        internal void ImageShowInBrowse(object obj)
        {
            string url1 = "";
            var number = ImageDatas.Count;
            // Needs at least one image, since the first one supplies the shared URL prefix.
            var image0 = ImageDatas[0];
            string imageName0 = image0.ImageName;
            string imageId0 = image0.ImageId;
            // Removing the first image's name from its id leaves the common prefix, which is
            // passed as the image base in the query.
            url1 = imageId0.Replace(imageName0, "");
            StringBuilder sb = new StringBuilder(100);
            sb.Append(string.Format("http://203.0.113.78/splStudyViewer/splStudyViewerS1.aspx?imageCount={0}" , number)) ;
            sb.Append("&Image=&imageUrl="+url1+ "&ImageFormat=imageData={\"data\":[");
            sb.Append(imageName0 + "\",\\");
            for(int i = 1; i < ImageDatas.Count; i++)
            {
                var image = ImageDatas[i];
                string imageName = image.ImageName;
                sb.Append(imageName + "\",\\");
            }
            // Drops the trailing backslash added after the last name.
            sb.Length--;

            WdCommUtil.OpenChromeBrowserUrl(AppConfig.Config.UpdateUrl+  "/fragment/XCRT/"+sb?.ToString());// 调用图片查看器
        }
    }
}
