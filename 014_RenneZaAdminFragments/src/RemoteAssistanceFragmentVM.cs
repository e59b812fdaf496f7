/*
 * Drives a remote-assistance panel that lists the logged-in user's assistance requests through the
 * HIS API. Its commands create, delete, rate and copy the code of a request, and start a local VNC
 * viewer bridged to a relay server. Starting runs a gated chain: read ports from ra\para.conf,
 * unpack the template if needed, patch a port into a registry file and import it, restart
 * vncviewer, update the request, then open two TCP clients that pass bytes between the local VNC
 * port and the relay. Those two clients sit in static fields shared by all instances.
 * StopVncServer tears them down when either socket drops or the viewer exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RenneZa.Admin.Fragments.RA;
using RenneZa.Admin.Utils;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;

namespace RenneZa.Admin.Fragments
{
    public class RemoteAssistanceFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Backs VncProcess; it is set only after a vncviewer process has been found, and cleared
        /// when the viewer exits or is killed.
        /// </summary>
        private Process hp;

        private bool hq;

        /// <summary>
        /// Backs IsClosing; VncProcess_Exited checks it before starting a teardown, and
        /// StopVncServer sets it while killing the viewer.
        /// </summary>
        private bool hr;

        private static TcpClientUtil vnsClient = null;

        /// <summary>
        /// Static client for the relay server; what it receives goes to vnsClient, except a
        /// KeepAlive message, which restarts vnsClient.
        /// </summary>
        private static TcpClientUtil vnsClientToSvr = null;

        /// <summary>
        /// Backs Fragment; AddCommand and ScoreCommand push their dialogs onto it, so it must be
        /// assigned before either runs.
        /// </summary>
        private Fragment hs;

        /// <summary>
        /// Timestamped progress text; AddLog appends by reading the whole string and setting it
        /// again.
        /// </summary>
        public string Log
        {
            get
            {
                return GetString("Log");
            }
            set
            {
                SetValue(value, "Log");
            }
        }

        public Process VncProcess
        {
            get
            {
                return hp;
            }
            set
            {
                hp = value;
            }
        }

        public bool IsValid
        {
            get
            {
                return hq;
            }
            set
            {
                hq = value;
            }
        }

        public bool IsClosing
        {
            get
            {
                return hr;
            }
            set
            {
                hr = value;
            }
        }

        public ICommand AddCommand
        {
            get
            {
                return (ICommand)GetValue("AddCommand");
            }
            set
            {
                SetValue(value, "AddCommand");
            }
        }

        public ICommand ScoreCommand
        {
            get
            {
                return (ICommand)GetValue("ScoreCommand");
            }
            set
            {
                SetValue(value, "ScoreCommand");
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return (ICommand)GetValue("DeleteCommand");
            }
            set
            {
                SetValue(value, "DeleteCommand");
            }
        }

        public ICommand CopyCodeCommand
        {
            get
            {
                return (ICommand)GetValue("CopyCodeCommand");
            }
            set
            {
                SetValue(value, "CopyCodeCommand");
            }
        }

        public ICommand StartCommand
        {
            get
            {
                return (ICommand)GetValue("StartCommand");
            }
            set
            {
                SetValue(value, "StartCommand");
            }
        }

        /// <summary>
        /// Requests returned by LoadData for this hospital and user; LoadData with isApplyed picks
        /// element 0.
        /// </summary>
        public List<BaseRemoteAssistance> AssistanceList
        {
            get
            {
                return (List<BaseRemoteAssistance>)GetValue("AssistanceList");
            }
            set
            {
                SetValue(value, "AssistanceList");
            }
        }

        /// <summary>
        /// The selected request; every command except Add acts on it, and Start and StopVncServer
        /// read its Id.
        /// </summary>
        public BaseRemoteAssistance Assistance
        {
            get
            {
                return (BaseRemoteAssistance)GetValue("Assistance");
            }
            set
            {
                SetValue(value, "Assistance");
            }
        }

        public Fragment Fragment
        {
            get
            {
                return hs;
            }
            set
            {
                hs = value;
            }
        }

        public Dictionary<object, object> StatusMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue("StatusMap");
            }
            set
            {
                SetValue(value, "StatusMap");
            }
        }

        /// <summary>
        /// Wires the five commands to their handlers and then loads the list.
        /// </summary>
        public void Init()
        {
            AddCommand = new RenneZa.Common.Command.ActionCommand(OnAddCommand);
            ScoreCommand = new RenneZa.Common.Command.ActionCommand(OnScoreCommand);
            DeleteCommand = new RenneZa.Common.Command.ActionCommand(OnDeleteCommand);
            CopyCodeCommand = new RenneZa.Common.Command.ActionCommand(OnCopyCodeCommand);
            StartCommand = new RenneZa.Common.Command.ActionCommand(OnStartCommand);
            LoadData();
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. With isApplyed true it selects
        /// AssistanceList[0] and starts assistance at once; an empty list throws into the catch
        /// below.
        /// </summary>
        public async void LoadData(bool isApplyed = false)
        {
            try
            {
                // Filters by the logged-in hospital code and by user id, which is sent as a
                // string.
                AssistanceList = await BaseRemoteAssistanceApi.List(new Dictionary<string, object>
                {
                    {"hosp_code", RenneZa.His.Common.His.his.HospitalCode},
                    {"user_id", RenneZa.His.Common.His.his.UserId.ToString()}
                });
                if (isApplyed)
                {
                    Assistance = AssistanceList[0];
                    OnStartCommand(null);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("查询远程协助列表出错,请联系管理员:" + ex.Message);
            }
        }

        /// <summary>
        /// Refresh only reloads; it never starts assistance.
        /// </summary>
        public override void OnCommandRefresh(object parameter)
        {
            LoadData();
        }

        /// <summary>
        /// Deleting is a status update, not a removal: only Status 0 or 1 qualifies, the user must
        /// confirm, and the update stamps the current user and time and sets Status 5.
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            if (Assistance == null)
            {
                ShowErrorMsg("请先申请协助,请联系管理员！");
                return;
            }

            if (Assistance != null && (Assistance.Status == 0 || Assistance.Status == 1))
            {
                if (RenneZa.His.Common.WdWinUtils.AskYesNo("是否删除该申请?", "renneza_v20") != MessageBoxResult.Yes)
                    return;

                try
                {
                    await BaseRemoteAssistanceAutoApi.Update(new BaseRemoteAssistance
                    {
                        Id = Assistance.Id,
                        DealUserId = RenneZa.His.Common.His.his.UserId.ToString(),
                        DealUserName = RenneZa.His.Common.His.his.UserName,
                        DealDate = DateTime.Now,
                        Status = 5
                    });

                    // Reloads so the list shows the new status; the call is not awaited.
                    LoadData();
                }
                catch (Exception ex)
                {
                    ShowErrorMsg("更新远程协助申请出错，请联系管理员：" + ex.Message);
                }
            }
            else
            {
                ShowErrorMsg("只允许删除申请或进行中的协助！");
            }
        }

        /// <summary>
        /// Refuses to open the form when the user already has any request whose status is not 5, so
        /// this path never creates a second one.
        /// </summary>
        private async void OnAddCommand(object obj)
        {
            try
            {
                List<BaseRemoteAssistance> list =
                    await BaseRemoteAssistanceApi.List(new Dictionary<string, object>
                    {
                        {
                            "hosp_code",
                            RenneZa.His.Common.His.his.HospitalCode
                        },
                        {"user_id", RenneZa.His.Common.His.his.UserId.ToString()},
                        {"status_ne", "5"}
                    });
                // A null result and an empty list both count as no existing request.
                if (list != null && list.Count > 0)
                {
                    ShowErrorMsg("已有申请存在，无法新增！");
                    return;
                }

                EditAssistanceFragment instance = new EditAssistanceFragment();
                instance.Title = "新增远程协助申请";
                // The submit handler is combined with any existing ActionSubmited delegate rather
                // than replacing it, and runs when the dialog invokes that delegate.
                instance.ActionSubmited = (Action<ModalViewModel>)Delegate.Combine(instance.ActionSubmited, (Action<ModalViewModel>)async delegate (ModalViewModel vm)
                {
                    try
                    {
                        EditAssistanceFragmentVM modal = (EditAssistanceFragmentVM)vm;
                        // Id comes from SnowflakeTool.NextId; Status starts at 0, one of the two
                        // values OnDeleteCommand accepts.
                        BaseRemoteAssistance ra = new BaseRemoteAssistance
                        {
                            Id = SnowflakeTool.NextId().ToString(),
                            HospCode = RenneZa.His.Common.His.his.HospitalCode,
                            HsopName = RenneZa.His.Common.His.his.HospitalName,
                            UserId = RenneZa.His.Common.His.his.UserId.ToString(),
                            UserName = RenneZa.His.Common.His.his.UserName,
                            ApplyDate = DateTime.Now,
                            Question = modal.Question,
                            Status = 0
                        };

                        await BaseRemoteAssistanceAutoApi.Insert(ra);

                        // isApplyed makes LoadData select the first listed request and run
                        // OnStartCommand straight away.
                        LoadData(isApplyed: true);
                    }
                    catch (Exception ex)
                    {
                        ShowErrorMsg("提交出错,请联系管理员:" + ex.Message);
                    }
                });
                // Pushing the form is the last step here; the insert happens later inside the
                // callback.
                Fragment.FragmentStackPush(new FragmentHolder(instance));
            }
            catch (Exception ex)
            {
                ShowErrorMsg("查询是否有申请信息出错,请联系管理员:" + ex.Message);
            }
        }

        /// <summary>
        /// Each step is gated on the previous one: config file, template, uvnc2008 file, then a
        /// running viewer. A failed gate logs and returns, and only an exception also shows an
        /// alert.
        /// </summary>
        private async void OnStartCommand(object obj)
        {
            try
            {
                BaseRemoteAssistance ra = Assistance;
                if (ra == null)
                {
                    ShowErrorMsg("请先选中协助信息！");
                }
                else
                {
                    AddLog("开始启动服务====>");
                    // Called without the flag, so it only stops and nulls the two static clients;
                    // the viewer and the stored status are left alone.
                    StopVncServer();
                    string VncFolderPath = AppDomain.CurrentDomain.BaseDirectory + "ra\\";
                    string VncConFilePath = VncFolderPath + "para.conf";
                    AddLog("读取配置文件：" + VncConFilePath + "====>");
                    if (File.Exists(VncConFilePath))
                    {
                        // para.conf needs at least two lines: the first is the relay port, the
                        // second the local VNC port. Fewer lines throw into the catch, and
                        // unparsable text leaves 0.
                        string[] arr = File.ReadAllLines(VncConFilePath);
                        int.TryParse(arr[0], out var svr_port);
                        int.TryParse(arr[1], out var vnc_port);
                        // A missing or low port is raised to 5900, e.g. 0 or 5800 both become
                        // 5900.
                        if (vnc_port < 5900)
                        {
                            vnc_port = 5900;
                        }

                        string VncConTempalteFilePath = VncFolderPath + "temp.vnc";
                        if (File.Exists(VncConTempalteFilePath))
                        {
                            AddLog("模板存在：" + VncConTempalteFilePath);
                            string vncDir = VncFolderPath + "vnc\\";
                            AddLog("vnc目录：" + vncDir);
                            // The template is unzipped only when the vnc folder is absent; an
                            // existing folder is reused as is.
                            if (!Directory.Exists(vncDir))
                            {
                                Directory.CreateDirectory(vncDir);
                                AddLog("自动创建目录：vnc目录");
                                AddLog("解压模板文件：源文件- " + VncConTempalteFilePath + "，目标文件 - " + vncDir + "...");
                                RenneZa.His.Common.Util.HisFileUtils.ZipFileUnzip(vncDir, VncConTempalteFilePath);
                                AddLog("解压完毕!");
                            }

                            string uvnc_path = VncFolderPath + "vnc\\uvnc2008";
                            AddLog("读取配置文件：" + uvnc_path + "====>");
                            if (File.Exists(uvnc_path))
                            {
                                string dnsconf = File.ReadAllText(uvnc_path);
                                // The port returned by AdminUtil.FindVncPort is both written into
                                // the registry file and passed to InitVncServer.
                                int vnc_svr_pt = AdminUtil.FindVncPort(vnc_port);
                                // The port is written as 8-digit lowercase hex in place of the
                                // literal text, e.g. 5900 becomes 0000170c.
                                dnsconf = dnsconf.Replace("000000b7", Convert.ToString(vnc_svr_pt, 16).PadLeft(8, '0'));
                                // The patched text goes to a new .vnc file in the vnc folder, and
                                // that copy is imported, so the source file is never modified.
                                string uvnc_path_12 = vncDir + "uvnc2008.vnc";
                                AddLog("备份uvnc到目标文件" + uvnc_path_12);
                                File.WriteAllText(uvnc_path_12, dnsconf);
                                AddLog("备份uvnc到目标文件，完成！");
                                AddLog("开始注册表操作{");
                                RegistryUtil.RegisteFromFile(uvnc_path_12);
                                AddLog("}结束注册表操作！");
                                string vncclient = vncDir + "uvnc2008_v139_win32\\vncviewer.exe";
                                AddLog("开始启动vnc===》" + vncclient);
                                Exception exception;
                                // Kills any running vncviewer first, preferring processes whose
                                // module path matches; the comma list of ids it returns is only
                                // logged.
                                string start_status =
                                    KillProcessByFileAndName(vncclient, "vncviewer");
                                AddLog("杀掉进程，返回结果：" + start_status);
                                AddLog("启动进程：" + vncclient);
                                // The Process returned here is ignored; the viewer is looked up by
                                // name below.
                                RunFile("VNC注册表", vncclient, "", out exception);
                                Process vncProcess = null;
                                if (exception == null)
                                {
                                    // Polls up to 20 times at 1000 ms, so about 20 seconds at
                                    // most, and takes the first process named vncviewer.
                                    vncProcess = FindProcessByFileAndName(vncclient, "vncviewer", 1000, 20);
                                }

                                if (exception != null || vncProcess == null)
                                {
                                    AddLog("启动VNC进程失败");
                                    AddLog("报错信息：" + exception?.Message);
                                    return;
                                }

                                AddLog("启动VNC进程成功！");
                                // Hooking Exited here makes the viewer's exit run the full
                                // teardown.
                                SetVncProcess(vncProcess);
                                // Start is async void and not awaited, so the status update runs
                                // while the bridge is set up.
                                Start();
                                AddLog("客户端和服务端关闭(开始)=======》");
                                // The relay host is the host of the API base URL; the port is the
                                // one from para.conf.
                                Uri baseUri = new Uri(Renneza.Service.Client.Network.NetUtils.GetApiUrl());
                                bool start = await InitVncServer(baseUri.Host, svr_port, vnc_svr_pt, ra.Id);
                                if (start)
                                {
                                    AddLog("远程主机已支持，请耐心等候！");
                                    AddLog("请联系远程服务，完成远程协助！");
                                }
                            }
                            else
                            {
                                AddLog("读入DNSconf文件失败" + uvnc_path + "，请检查！");
                            }
                        }
                        else
                        {
                            AddLog("VNC配置文件不存在" + VncConTempalteFilePath);
                        }
                    }
                    else
                    {
                        AddLog("读入配置文件失败：" + VncConFilePath + "，请联系管理员！");
                    }
                }
            }
            catch (Exception ex)
            {
                AddLog("启动远程协助出错：" + ex.Message);
                AddLog("异常堆栈：" + ex.StackTrace);
                RenneZa.His.Common.WdWinUtils.Alert("启动远程协助出错：" + ex.Message, "renneza_v20");
            }
        }

        /// <summary>
        /// Always stops and nulls both static clients. Only with isSocketDiscon true does it kill
        /// the viewer and write conn_status, 0 after a clean stop and 2 if the kill threw.
        /// </summary>
        internal async void StopVncServer(bool isSocketDiscon = false)
        {
            if (vnsClient != null && vnsClient.ConnectResult)
            {
                vnsClient.Stop();
            }

            if (vnsClientToSvr != null && vnsClientToSvr.ConnectResult)
            {
                vnsClientToSvr.Stop();
            }

            // Nulling both lets a later OnStartCommand build fresh clients in InitVncServer.
            vnsClient = null;
            vnsClientToSvr = null;
            if (isSocketDiscon)
            {
                IsClosing = true;
                AddLog("开始关闭服务！");
                bool isExc = false;
                try
                {
                    // HasExited is checked first so an already closed viewer is not killed again.
                    if (VncProcess != null && !VncProcess.HasExited)
                    {
                        VncProcess.Kill();
                    }

                    VncProcess = null;
                }
                catch (Exception ex)
                {
                    isExc = true;
                    AddLog("停止远程工具异常:" + ex.Message);
                    RenneZa.His.Common.WdWinUtils.Alert("停止远程工具异常:" + ex.Message, "renneza_v20");
                }
                finally
                {
                    // Reset in finally so a failed kill does not leave IsClosing set.
                    IsClosing = false;
                }

                try
                {
                    // Reads Assistance.Id; any failure here, including a null selection, is only
                    // written to the console.
                    await BaseRemoteAssistanceApi.Update(new Dictionary<string, object>
                    {
                        {
                            "id",
                            Assistance.Id
                        },
                        {
                            "conn_status",
                            isExc ? 2 : 0
                        }
                    });
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.Message);
                }
            }
        }

        /// <summary>
        /// Builds a two-way bridge. Local VNC bytes go straight to the relay, and relay bytes go to
        /// the local client once it is connected. A drop on either side runs the full teardown.
        /// Only the relay client is started here; the local one starts when the relay sends
        /// KeepAlive.
        /// </summary>
        private async Task<bool> InitVncServer(string svr, int svr_port, int vnc_port, string id)
        {
            // Replaces the host name with the first resolved address that accepts a TCP connect on
            // svr_port.
            svr = await HostIp(svr, svr_port);
            vnsClient = new TcpClientUtil("127.0.0.1", vnc_port);
            vnsClientToSvr = new TcpClientUtil(svr, svr_port);
            vnsClient.ReadReceivedAction = delegate (byte[] message)
            {
                vnsClientToSvr.Send(message);
            };
            vnsClient.SocketDisconnectedAction = delegate
            {
                StopVncServer(isSocketDiscon: true);
            };
            vnsClientToSvr.ReadReceivedAction = delegate (byte[] datas)
            {
                // Each received chunk is decoded and compared whole, so only a chunk that is
                // exactly KeepAlive counts as one.
                string KeepAlive = Encoding.UTF8.GetString(datas);
                if ("KeepAlive".Equals(KeepAlive))
                {
                    AddLog("长连接返回值 ============>启动服务端连接 vncClient.Start()");
                    // Stop then Start reconnects the local client on every KeepAlive received.
                    vnsClient.Stop();
                    vnsClient.Start(doAsync: true);
                }
                else if (vnsClient.ConnectResult)
                {
                    vnsClient.Send(datas);
                }
            };
            vnsClientToSvr.SocketDisconnectedAction = delegate
            {
                StopVncServer(isSocketDiscon: true);
            };

            try
            {
                vnsClientToSvr.Start(doAsync: true);
                // The registration message carries the request id. A true result means only that
                // Start and Send did not throw.
                vnsClientToSvr.Send("{\"method\":\"RaConnClientSess\",\"para\":{\"id\":\"" + id, encoding: "utf8");
            }
            catch (Exception ex)
            {
                AddLog("vnc连接服务失败,请检查网络！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only hosts made of letters, digits and dots are resolved; anything else is returned
        /// unchanged. Addresses are tried in order with a TCP connect. The first success is
        /// formatted from its first four bytes as a dotted quad, and if none succeeds the original
        /// host is returned.
        /// </summary>
        public static async Task<string> HostIp(string host, int port)
        {
            if (Regex.IsMatch(host, "^[0-9a-zA-Z.]+$"))
            {
                IPAddress[] hostAddress = Dns.GetHostAddresses(host);
            
                for (int i = 0; i < hostAddress.Length; i++)
                {
                    IPAddress ip = hostAddress[i];
                    try
                    {
                        TcpClient client = new TcpClient();
                        await client.ConnectAsync(ip, port);

                        byte[] bytes = ip.GetAddressBytes();
                        host = $"{bytes[0]}.{bytes[1]}.{bytes[2]}.{bytes[3]}";
                        client.Close();
                        break;
                    }
                    catch
                    {
                        ip = null;
                    }
                }
            }

            return host;
        }

        /// <summary>
        /// Each entry starts with DateTime.Now in the current culture's format and ends with CRLF.
        /// </summary>
        private void AddLog(string log)
        {
            Log += $"{DateTime.Now}    {log}\r\n";
        }

        /// <summary>
        /// Polls up to tryCount times, sleeping sleep ms after each miss, and returns the first
        /// process with the given name, or null once the tries run out; e.g. 20 tries at 1000 ms
        /// wait about 20 s.
        /// </summary>
        public static Process FindProcessByFileAndName(string exePath, string name, int sleep, int tryCount, bool findIfNotMatchFile = true)
        {
            while (tryCount-- > 0)
            {
                Process[] pro = Process.GetProcessesByName(name);
                if (findIfNotMatchFile && pro.Length > 0)
                {
                    return pro[0];
                }

                Thread.Sleep(sleep);
            }

            return null;
        }

        /// <summary>
        /// Kills processes whose main module path equals exePath exactly. If none matched and
        /// killIfNotMatchFile is true, it kills every process with that name. Returns the killed
        /// ids with trailing commas, e.g. "1234,5678,", or an empty string.
        /// </summary>
        public static string KillProcessByFileAndName(string exePath, string name, bool killIfNotMatchFile = true)
        {
            string result = "";
            try
            {
                // 通过进程名杀掉相应的进程
                Process[] pro = Process.GetProcessesByName(name);
                foreach (Process item in pro)
                {
                    if (item.MainModule != null && item.MainModule.FileName.Equals(exePath))
                    {
                        result = result + item.Id + ",";
                        item.Kill();
                    }
                }

                // 如果文件路径匹配失败，就强杀目标进程
                if (killIfNotMatchFile && string.IsNullOrEmpty(result) && pro.Length > 0)
                {
                    foreach (Process item in pro)
                    {
                        result = result + item.Id + ",";
                        item.Kill();
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Stamps the selected request with the current connect time, ConnStatus 1 and Status 3;
        /// errors only go to the log.
        /// </summary>
        private async void Start()
        {
            try
            {
                await BaseRemoteAssistanceAutoApi.Update(new BaseRemoteAssistance
                {
                    Id = Assistance.Id,
                    LastConnDate = DateTime.Now,
                    ConnStatus = 1,
                    Status = 3
                });
            }
            catch (Exception ex)
            {
                AddLog("启动协助更改状态出错:" + ex.Message);
            }
        }

        /// <summary>
        /// Adds the runas verb to request elevation unless the current user already holds the
        /// Administrator role. A failed start, e.g. declined elevation, returns null and hands the
        /// exception back in ex.
        /// </summary>
        public static Process RunFile(string title, string file, string args, out Exception ex)
        {
            ex = null;
            using (var process = new Process())
            {
                process.StartInfo.FileName = file;
                process.StartInfo.Arguments = args;
                if (!new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
                {
                    process.StartInfo.Verb = "runas";
                }

                try
                {
                    process.Start();
                    return process;
                }
                catch (Exception e)
                {
                    ex = e;
                    process.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// EnableRaisingEvents must be true for Exited to be raised.
        /// </summary>
        private void SetVncProcess(Process vncProcess)
        {
            VncProcess = vncProcess;
            if (VncProcess != null)
            {
                VncProcess.EnableRaisingEvents = true;
                VncProcess.Exited += VncProcess_Exited;
            }
        }

        /// <summary>
        /// Rating passes only when the status text is contained in "4", which for a single integer
        /// status means 4.
        /// </summary>
        private void OnScoreCommand(object obj)
        {
            if (Assistance == null)
            {
                ShowErrorMsg("请先申请协助,请联系管理员！");
            }
            else if (!"4".Contains(Assistance.Status.ToString()))
            {
                ShowErrorMsg("只运行对已完成的远程协助进行评价！");
            }
            else
            {
                CommentAssistanceFragment instance = new CommentAssistanceFragment();
                instance.Model.Title = "远程协助评价";
                instance.Model.Score = Assistance.Score?.ToString();
                instance.Model.Comment = Assistance.CommentContent;
                instance.ActionSubmited = (Action<ModalViewModel>)Delegate.Combine(instance.ActionSubmited, (Action<ModalViewModel>)async delegate (ModalViewModel vm)
                {
                    try
                    {
                        CommentAssistanceFragmentVM modal = (CommentAssistanceFragmentVM)vm;
                        Dictionary<string, object> para = new Dictionary<string, object>();
                        para["id"] = Assistance.Id;
                        // An empty score is sent as null; non-numeric text makes int.Parse throw
                        // into the catch below.
                        para["score"] = string.IsNullOrEmpty(modal.Score) ? ((int?)null) : int.Parse(modal.Score);
                        para["comment_content"] = modal.Comment;
                        para["comment_date"] = DateTime.Now;
                        await BaseRemoteAssistanceApi.Update(para);
                        LoadData();
                    }
                    catch (Exception ex)
                    {
                        ShowErrorMsg("提交远程协助评价出错，请联系管理员：" + ex.Message);
                    }
                });
                Fragment.FragmentStackPush(new FragmentHolder(instance));
            }
        }

        /// <summary>
        /// Copies the request id as the request code, and does nothing when no request is selected.
        /// </summary>
        private void OnCopyCodeCommand(object obj)
        {
            if (Assistance != null)
            {
                Clipboard.SetText(Assistance.Id);
                this.ShowMessage("复制申请码" + Assistance.Id + "到剪切板完成！");
            }
        }

        /// <summary>
        /// VncProcess is cleared first so the teardown does not try to kill the exited viewer. When
        /// no teardown is already under way, it sets IsClosing and runs the full teardown, which
        /// also writes conn_status.
        /// </summary>
        private void VncProcess_Exited(object sender, EventArgs args)
        {
            VncProcess = null;
            if (!IsClosing)
            {
                AddLog("vnc的主动关闭服务流程=======》");
                IsClosing = true;
                StopVncServer(isSocketDiscon: true);
            }
        }
    }
}
