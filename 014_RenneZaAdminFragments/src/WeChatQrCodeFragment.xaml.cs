/*
 * Shows the WeChat and QQ QR code images, loaded from the configured UpdateUrl once the fragment
 * has loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace RenneZa.Admin.Fragments
{
    /// <summary>
    /// WeChatQrCodeFragment.xaml 的交互逻辑
    /// </summary>
    public partial class WeChatQrCodeFragment : Common.Fragments.Fragment
    {
        public WeChatQrCodeFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            if (!His.Common.HisCache.HisLocalCacheUtil.HOSPITAL_CODE.Equals(His.Common.His.his.HospitalCode))
            {
                // The image is named after the first four characters of the hospital code; for
                // example, code 12345678 loads UpdateUrl + weixin_qrcode/1234.jpg, and a code
                // shorter than four characters makes Substring throw.
                var img = new BitmapImage(new Uri(Common.Model.AppConfig.Config.UpdateUrl + "weixin_qrcode/" + His.Common.His.his.HospitalCode.Substring(0, 4) + ".jpg"));
                WeChatImage.Source = img;
            }
            else
            {
                Messager.Info("没有可用的公众号可关注");
            }

            // Loaded in both branches of the hospital check above.
            var img1 = new BitmapImage(new Uri(Common.Model.AppConfig.Config.UpdateUrl + "qq_qrcode/qq.jpg"));
            QQImage.Source = img1;
        }
    }
}
