using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using RenneZa.Admin.Fragments.Setting;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using Renneza.Service.Client.Network;

namespace RenneZa.Admin
{
    /// <summary>
    /// 系统管理工具：登录窗与主窗口的维护命令、插件下载、远程协助端口
    /// </summary>
    public static class AdminUtil
    {
        /// <summary>
        /// 服务线路信息：线路名称与院区
        /// </summary>
        public static string AreaSvrInfo(string areaName)
        {
            string line = NetUtils.GetLineName() ?? "";
            return string.IsNullOrWhiteSpace(areaName) ? line : $"{line}[{areaName}]";
        }

        /// <summary>
        /// 从指定端口起找第一个本机未被监听的TCP端口
        /// </summary>
        public static int FindVncPort(int port)
        {
            var used = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Select(e => e.Port).ToList();
            while (used.Contains(port))
            {
                port++;
            }
            return port;
        }

        /// <summary>
        /// 结束本程序的所有进程（当前进程最后结束）
        /// </summary>
        public static void KillAllExe()
        {
            Process current = Process.GetCurrentProcess();
            foreach (Process p in Process.GetProcessesByName(current.ProcessName))
            {
                if (p.Id == current.Id) continue;
                try
                {
                    p.Kill();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            current.Kill();
        }

        /// <summary>
        /// 清理程序目录下的临时文件
        /// </summary>
        public static void OnDeleteTempCommand()
        {
            if (!WdWinUtils.WinConfirm("确定清理临时文件？")) return;
            int count = DeleteFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp"));
            WdWinUtils.Alert($"清理完成，共删除{count}个文件");
        }

        /// <summary>
        /// 清理程序日志
        /// </summary>
        public static void OnDeleteLogCommand()
        {
            if (!WdWinUtils.WinConfirm("确定清理日志文件？")) return;
            int count = DeleteFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs"));
            WdWinUtils.Alert($"清理完成，共删除{count}个文件");
        }

        /// <summary>
        /// Deletes every file under dir; a file in use (today's log, for one) is skipped.
        /// </summary>
        private static int DeleteFiles(string dir)
        {
            if (!Directory.Exists(dir)) return 0;
            int count = 0;
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
            {
                try
                {
                    File.Delete(file);
                    count++;
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            return count;
        }

        /// <summary>
        /// 注册报表控件（报表引擎与设计器的COM组件）
        /// </summary>
        public static void OnRegReportCommand()
        {
            string err = "";
            foreach (string dll in new[] { "gregn6.dll", "grdes6.dll" })
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll);
                if (!File.Exists(path))
                {
                    err += dll + " 不存在；";
                    continue;
                }
                try
                {
                    using (Process p = Process.Start(new ProcessStartInfo("regsvr32", $"/s \"{path}\"") { Verb = "runas", UseShellExecute = true }))
                    {
                        p.WaitForExit();
                        if (p.ExitCode != 0) err += dll + " 注册失败；";
                    }
                }
                catch (Exception e)
                {
                    err += dll + " " + e.Message + "；";
                }
            }
            WdWinUtils.Alert(string.IsNullOrEmpty(err) ? "报表控件注册成功" : err);
        }

        /// <summary>
        /// 管理员账户仍使用默认密码时必须先修改密码
        /// </summary>
        public static bool CheckNeedUpdatePwd()
        {
            bool isAdmin = RenneZa.His.Common.His.IsHospitalAdmin || SysConstant.AdminUser.Equals(RenneZa.His.Common.His.his.UserAccount);
            return isAdmin && RenneZa.His.Common.His.his.IsDefaultPwd;
        }

        /// <summary>
        /// 打开修改密码窗口
        /// </summary>
        public static void UpdatePwd()
        {
            var window = new Window
            {
                Title = "修改密码",
                Content = new PasswordFragment(),
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ResizeMode = ResizeMode.NoResize
            };
            window.ShowDialog();
        }

        /// <summary>
        /// 下载文件台账安装包
        /// </summary>
        public static void DownRemoteFile()
        {
            DownPlugs("Taizhang");
        }

        /// <summary>
        /// 下载并覆盖影像插件
        /// </summary>
        public static void DownFilmPlugs()
        {
            DownPlugs("Filmplugs");
        }

        /// <summary>
        /// 下载并覆盖视频插件
        /// </summary>
        public static void DownVideoPlugs()
        {
            DownPlugs("Videoplugs");
        }

        /// <summary>
        /// Downloads {name}.zip from the update server's files and unpacks it over the program's
        /// {name} folder.
        /// </summary>
        private static void DownPlugs(string name)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            bool ok = HisFileUtils.ServiceFileDownload(dir, name + ".zip", true);
            WdWinUtils.Alert(ok ? "下载完成" : "下载失败，请检查网络或联系管理员");
        }
    }
}
