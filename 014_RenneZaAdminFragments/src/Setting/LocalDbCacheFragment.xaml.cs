/*
 * Local database cache settings page. After the fragment loads, the view model reads the
 * offline-mode flag and running state, sets matching labels and wires three commands. Toggling
 * offline mode flips and saves the stored configuration value. Cache cleaning and remote download
 * each pick an action from the command parameter string. Each action shows the Loading indicator
 * while it works, and the toggle and cache actions do nothing while an offline cache run is in
 * progress.
 */
using System;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;

namespace RenneZa.Admin.Fragments.Setting
{
    /// <summary>
    /// 本地数据库缓存
    /// </summary>
    public partial class LocalDbCacheFragment : Fragment
    {
        public LocalDbCacheFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);

            // Setup runs here, after the base load handling, rather than in the constructor.
            Model.InitDatas();
        }
    }

    public  class LocalDbCacheViewModel: ViewModelModule
    {
        public bool IsAllowOutLine
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public string OptType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string LocalUseOutLine {
            get { return GetString(); }
            set { SetValue(value); }
        }


        public System.Windows.Input.ICommand CommandOutLineSetting
        {
            get { return (System.Windows.Input.ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public System.Windows.Input.ICommand CommandCleanCache
        {
            get { return (System.Windows.Input.ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public System.Windows.Input.ICommand CommandDownRemote
        {
            get { return (System.Windows.Input.ICommand)GetValue(); }
            set { SetValue(value); }
        }

        
        /// <summary>
        /// 离线缓存过程中
        /// </summary>
        public bool IsOutLineRuning
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        public string FileDate
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        internal void InitDatas()
        {
            Title = "本地数据库缓存";
            // This is copied once and not refreshed anywhere in this class, so the guards in
            // OutLineSetting and CleanCacheData see the state as it was at load time.
            IsOutLineRuning = HisLocalCacheUtil.IsOutLineRuning;
            // The value is false when the configuration entry is missing.
            IsAllowOutLine = HisConfiguration.GetBoolConfig(CacheConstant.IsAllowLocalOutLine, false);
            // This must follow the assignment above, so the labels match the flag just read.
            OutLineInfoSetting();
            CommandOutLineSetting = new ActionCommand(OutLineSetting);
            CommandCleanCache = new ActionCommand(CleanCacheData);
            CommandDownRemote = new ActionCommand(DownRemoteFile);
        }


        /// <summary>
        /// 离线模式设置
        /// </summary>
        /// <param name="obj"></param>
        private void OutLineSetting(object obj)
        {
            if (IsOutLineRuning)
                return;
            // The flag is re-read from configuration before flipping, so the toggle follows the
            // stored value rather than the bound property. If the stored value is false, true is
            // saved and the labels switch to the running texts.
            IsAllowOutLine = HisConfiguration.GetBoolConfig(CacheConstant.IsAllowLocalOutLine, false);
            IsAllowOutLine = !IsAllowOutLine;
            HisConfiguration.SetConfig(CacheConstant.IsAllowLocalOutLine, IsAllowOutLine);
            OutLineInfoSetting();
        }

        /// <summary>
        /// OptType is the button text for the next action, so when offline mode is on it offers to
        /// stop.
        /// </summary>
        private void OutLineInfoSetting() {
            if (IsAllowOutLine)
            {
                OptType = "停止启动";
                LocalUseOutLine = "本机使用离线缓存模式";
            }
            else {
                OptType = "开启启动";
                LocalUseOutLine = "本机未使用离线缓存模式";
            }
        }

        /// <summary>
        /// 清除本地数据
        /// </summary>
        /// <param name="obj"></param>
        private async void CleanCacheData(object obj)
        {
            try
            {
                // The indicator is shown before the guard, so the early returns below still reach
                // the finally block that hides it.
                Loading?.Show("处理中，请稍等...");
                if (IsOutLineRuning)
                    return;
                // A null parameter gives a null operation, which falls through to the final branch
                // and is passed to CheckDateAndDown.
                string operation = obj?.ToString();
                if ("GZIP移除本地缓存压缩包".Equals(operation))
                {
                    if (!WdWinUtils.WinConfirm("确认是否进行操作？"))
                        return;
                    // After confirmation, filecache.zip is downloaded into SettingPath. The user
                    // is then told to restart the system.
                    bool downloaded = RenneZa.His.Common.Util.HisFileUtils.ServiceFileDownload(SysConstant.SettingPath, "filecache.zip", true);
                    //提示
                    if (downloaded)
                    {
                        WdWinUtils.Alert("操作成功，请重新启动系统！");
                    }
                    else
                    {
                        WdWinUtils.Alert("操作失败！");
                    }
                }
                else if ("清除影像本地缓存".Equals(operation))
                {
                    // LoadCacheDatas is called with false, and the count it returns is reported to
                    // the user.
                    int downloadCount = await HisLocalCacheUtil.LoadCacheDatas(false);
                    WdWinUtils.Alert($"操作成功，下载数量：{downloadCount}条");
                }
                else
                {
                    // Only this operation asks for confirmation. Every other string goes straight
                    // to CheckDateAndDown as its parameter.
                    if ("重置静态数据启动".Equals(operation) && !WdWinUtils.WinConfirm("确认是否进行操作？"))
                        return;
                    int downloadCount = await HisLocalCacheUtil.CheckDateAndDown(operation);
                    WdWinUtils.Alert($"操作成功，下载数量：{downloadCount}条");
                }
            }
            catch (Exception ex)
            {
                // Any failure in the branches above is shown as an alert with the exception
                // message.
                WdWinUtils.Alert(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 下载远程文件
        /// </summary>
        /// <param name="obj"></param>
        private void DownRemoteFile(object obj)
        {
            // A parameter that matches none of the three names only shows and hides the indicator.
            Loading?.Show("处理中，请稍等...");
            ///Filmplugs影像插件安装包,Videoplugs,视频插件安装包,Taizhang文件台账安装包
            if ("Taizhang文件台账安装包".Equals(obj.ToString()))
                AdminUtil.DownRemoteFile();
            else if ("Filmplugs影像插件安装包".Equals(obj.ToString()))
                AdminUtil.DownFilmPlugs();
            else if ("Videoplugs视频插件安装包".Equals(obj.ToString()))
                AdminUtil.DownVideoPlugs();         
            Loading?.Hide();
        }
    }
}
