/*
 * Shows a modal dialog with a QR code made from the text given to the constructor, and calls a
 * caller-supplied callback once per second while the dialog is open. The text is stored at
 * construction and rendered into the QRCodeScan image when the fragment loads. That same load step
 * starts a dispatcher timer whose ticks invoke TimeSpanAction, and closing stops and drops the
 * timer.
 */
using Renneza.Common.Util;
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice
{
    /// <summary>
    /// QRCodeScanFragment.xaml 的交互逻辑
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class QRCodeScanFragment : DialogFragmentModal
    {
        #region 成员

        /// <summary>
        /// 计时器
        /// </summary>
        private DispatcherTimer Timer;

        /// <summary>
        /// 时间函数
        /// </summary>
        public Action TimeSpanAction;


        /// <summary>
        /// 二维码内容
        /// </summary>
        string qrCode;

        #endregion 成员

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="qrCode"></param>
        public QRCodeScanFragment(string qrCode)
        {
            InitializeComponent();
            // The text is only stored here; the image is built later in OnFragmentLoaded.
            this.qrCode = qrCode;
        }

        #endregion 构造函数

        /// <summary>
        /// 窗口加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // Builds a 72 by 72 QR image from the stored text as a string, which SetImageSource
            // then applies to the image control.
            string qrCodeImg = ImageUtil.CreateQrCode(qrCode, 72, 72);
            ImageUtil.SetImageSource(QRCodeScan, qrCodeImg);
            Timer = new DispatcherTimer();
            Timer.Tick += new EventHandler(TimerTick);
            Timer.Interval = new TimeSpan(0, 0, 0, 1, 0);
            Timer.Start();
        }

        /// <summary>
        /// 定时执行时间函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerTick(object sender, EventArgs e)
        {
            // If no callback has been assigned, ticks do nothing; the callback may be set before
            // or after loading.
            TimeSpanAction?.Invoke();
        }

        /// <summary>
        /// 关闭时，释放计时器
        /// </summary>
        /// <param name="e"></param>
        public override void OnClosing(CancelEventArgs e)
        {
            if (Timer != null)
            {
                try
                {
                    // Stopping first ends further ticks, and any exception is swallowed so that
                    // base closing still runs.
                    Timer.Stop();
                    Timer = null;
                }
                catch (Exception)
                { }
            }
            base.OnClosing(e);
        }
    }
}
