/*
 * Backs an admin screen that lists remote assistance requests and lets the operator reject, start
 * or finish the selected one. Init wires the three commands and runs LoadData, which queries the
 * API with the filter properties and fills AssistanceList. Reject and Finish confirm with the
 * user, push a dialog fragment, and on submit send an update with a new status and reload the
 * list. Start reads a local config, starts a local TCP listener plus a client connection to the
 * API host, then prepares and launches a VNC viewer. The listener and client relay bytes to each
 * other until either side disconnects, and StopVncServer tears both down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Admin.Fragments.RA;
using RenneZa.Admin.Utils;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using Renneza.Service.Client.Network;

namespace RenneZa.Admin.Fragments
{
    /// <summary>
    /// All bound properties go through the base GetValue/SetValue store, so setting one raises
    /// change notification. Fragment and IsInitSucc are the only plain fields.
    /// </summary>
    public class RemoteAssistanceMgrFragmentVM : ModalViewModel
    {
        public ICommand RejectCommand
        {
            get => (ICommand) GetValue(nameof(RejectCommand));
            set => SetValue(value, nameof(RejectCommand));
        }

        public ICommand StartCommand
        {
            get => (ICommand) GetValue(nameof(StartCommand));
            set => SetValue(value, nameof(StartCommand));
        }

        public ICommand FinishCommand
        {
            get => (ICommand) GetValue(nameof(FinishCommand));
            set => SetValue(value, nameof(FinishCommand));
        }
        
        public List<BaseRemoteAssistance> AssistanceList
        
        {
            get => (List<BaseRemoteAssistance>) GetValue(nameof(AssistanceList));
            set => SetValue(value, nameof(AssistanceList));
        }
        
        public BaseRemoteAssistance Assistance
        {
            get => (BaseRemoteAssistance) GetValue(nameof(Assistance));
            set => SetValue(value, nameof(Assistance));
        }
        
        /// <summary>
        /// Host used to push the reject and finish dialogs; it must be set before either command
        /// runs, since both dereference it without a check.
        /// </summary>
        private Fragment fragment;
        public Fragment Fragment
        {
            get => fragment;
            set => fragment = value;
        }

        public string HospName
        {
            get => GetString(nameof(HospName));
            set => SetValue(value, nameof(HospName));

        }

        /// <summary>
        /// Setting a hospital code restarts the user selection: for "H01" UserParams becomes "H01,"
        /// and UserId and UserName are cleared.
        /// </summary>
        public string HospCode
        {
            get => GetString(nameof(HospCode));
            set
            {
                SetValue(value, nameof(HospCode));
                UserParams = value + ",";
                UserId = "";
                UserName = "";
            }
        }

        public string UserParams
        {
            get => GetString(nameof(UserParams));
            set => SetValue(value, nameof(UserParams));
        }

        public string UserName
        {
            get => GetString(nameof(UserName));
            set => SetValue(value, nameof(UserName));

        }
        public string UserId
        {
            get => GetString(nameof(UserId));
            set => SetValue(value, nameof(UserId));

        }


        public Dictionary<object, object> StatusMap

        {
            get => (Dictionary<object, object>) GetValue(nameof(StatusMap));
            set => SetValue(value, nameof(StatusMap));
        }

        public Dictionary<object, object> ConnStatusMap

        {
            get => (Dictionary<object, object>)GetValue(nameof(ConnStatusMap));
            set => SetValue(value, nameof(ConnStatusMap));
        }

        /// <summary>
        /// Filter value sent as the Stauts key in LoadData; it is separate from a record's Status.
        /// </summary>
        public string Stauts
        {
            get => GetString(nameof(Stauts));
            set => SetValue(value, nameof(Stauts));

        }

        public string Key
        {
            get => GetString(nameof(Key));
            set => SetValue(value, nameof(Key));

        }

        public DateTime? Begin
        {
            get => (DateTime?) GetValue(nameof(Begin));
            set => SetValue(value, nameof(Begin));
        }

        public DateTime? End
        {
            get => (DateTime?) GetValue(nameof(End));
            set => SetValue(value, nameof(End));
        }

        public string Log
        {
            get => GetString(nameof(Log));
            set => SetValue(value, nameof(Log));

        }

        /// <summary>
        /// Cleared by OnReadFromSvr when the server sends its close text, so OnStartCommand can see
        /// a shutdown that arrives during its short wait.
        /// </summary>
        public bool IsInitSucc
        {
            get => initSucc;
            set => initSucc = value;
        }

        /// <summary>
        /// Commands are created here rather than in a constructor, so the view must call Init
        /// before binding buttons or expecting data.
        /// </summary>
        public void Init()
        {
            RejectCommand = new RenneZa.Common.Command.ActionCommand(OnRejectCommand);
            StartCommand = new RenneZa.Common.Command.ActionCommand(OnStartCommand);
            FinishCommand = new RenneZa.Common.Command.ActionCommand(OnFinishCommand);
            LoadData();
        }
        
        /// <summary>
        /// async void, so callers cannot await it; every failure is caught here and shown as a
        /// message instead of escaping.
        /// </summary>
        public async void LoadData()
        {
            
            try
            {
                // All six filters are sent on every query, including ones still null or empty.
                var assitanceList = await BaseRemoteAssistanceApi.List(new Dictionary<string, object>()
                {
                    { BaseRemoteAssistance.__.Begin, Begin },
                    { BaseRemoteAssistance.__.End, End },
                    { BaseRemoteAssistance.__.HospCode, HospCode },
                    { BaseRemoteAssistance.__.UserId, UserId },
                    { BaseRemoteAssistance.__.Stauts, Stauts },
                    { BaseRemoteAssistance.__.Key, Key }
                });
                AssistanceList = assitanceList;
            }
            catch (Exception e)
            {
                ShowErrorMsg($"查询失败：{e.Message}", IconType.Error);
            }
        }

        public override void OnCommandRefresh(object parameter)
        {
            LoadData();
        }

        /// <summary>
        /// Guard order matters: a selection is required, then status must be 0, then the user must
        /// confirm before the reason dialog opens.
        /// </summary>
        private void OnRejectCommand(object obj)
        {
            if (Assistance == null)
            {
                ShowErrorMsg("未选择需要驳回的请求",IconType.Error);
                return;
            }
            
            if (Assistance.Status != 0)
            {
                ShowErrorMsg("只有处理中的请求才能驳回", IconType.Error);
                return;
            }

            if (WdWinUtils.AskYesNo("确定需要驳回该请求吗？") != MessageBoxResult.Yes)
            {
                return;
            }

            var fragmentVm = new RejectAssistanceFragment();
            // Runs when the dialog submits; Assistance is read at that moment, so the updated id
            // is whatever row is selected then.
            fragmentVm.ActionSubmited += async vm =>
            {
                var dataVm = (RejectAssistanceFragmentVM) vm;
                try
                {
                    // Sends only the id, handler fields, status 2 and the reason typed in the
                    // dialog.
                    var data = new BaseRemoteAssistance()
                    {
                        Id = Assistance.Id,
                        DealUserId = RenneZa.His.Common.His.WeiHuUserId.ToString(),
                        DealUserName = RenneZa.His.Common.His.WeiHuUserName,
                        DealDate = DateTime.Now,
                        Status = 2,
                        DealResult = dataVm.Reason
                    };

                    await BaseRemoteAssistanceAutoApi.Update(data);
                    LoadData();
                }
                catch (Exception e)
                {
                    ShowErrorMsg("驳回失败：" + e.Message, IconType.Error);
                }
            };

            Fragment.FragmentStackPush(new FragmentHolder(fragmentVm));
        }

        /// <summary>
        /// On any thrown exception, including a config with fewer than two lines, the outer catch
        /// writes the message to Log rather than showing a dialog.
        /// </summary>
        private async void OnStartCommand(object obj)
        {
            try
            {
                if (Assistance == null)
                {
                    ShowErrorMsg("未选择需要处理的请求",IconType.Error);
                    return;
                }

                // Confirmation is skipped when the record's ConnStatus is already 1.
                if (Assistance.ConnStatus != 1)
                {

                    if (WdWinUtils.AskYesNo("现在开始处理吗？") != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                // Tears down any earlier relay and winvnc process first, so the ports and files
                // below are free for the new session.
                StopVncServer();

                // All working files live under a "test" folder beside the executable: config.txt,
                // clientFile.zip, UltraVNC.reg and the unpacked data folder.
                var dealDir = AppDomain.CurrentDomain.BaseDirectory + "test";
                var configFile = dealDir + "\\config.txt";
                AddLog("配置文件 " + configFile + ".");
                if (!File.Exists(configFile))
                {
                    AddLog("配置文件 " + configFile + " 不存在，处理结束.");
                    return;
                }

                // The first line is the server port and the second the starting VNC port; an
                // unparsable line leaves 0.
                var lines = File.ReadAllLines(configFile);
                int.TryParse(lines[0], out var serverPort);
                int.TryParse(lines[1], out var vncPort);

                // Example: a second line of "5800" or an unparsable one becomes 5900 before being
                // handed to FindVncPort.
                if (vncPort < 5900)
                {
                    vncPort = 5900;
                }
                // Despite its name, svr_port holds the local VNC port chosen here; it becomes
                // InitVncServer's vnc_port argument and replaces $PORT1 in the registry file.
                var svr_port = AdminUtil.FindVncPort(vncPort);

                var uri = new Uri(NetUtils.GetApiUrl());
                AddLog("启动服务.");
                // Set true before starting so that only a close message received after this point
                // can cancel the start.
                IsInitSucc = true;
                var initSucess = await InitVncServer(uri.Host, serverPort, svr_port, Assistance.Id);
                
                // Gives the server 300 ms to answer the handshake; if it sends its close text in
                // that window, IsInitSucc is false and the start stops here.
                await Task.Delay(300);
                
                if (!initSucess || !IsInitSucc)
                {
                    return;
                }

                AddLog("初始化 VncServer 成功.");

                var tmpDir = dealDir + "\\data";
                var tmpFile = dealDir + "\\clientFile.zip";

                if (!File.Exists(tmpFile))
                {
                    AddLog("VNC客户端文件 " + tmpFile);
                    return;
                }

                // The zip is unpacked only when the data folder is missing; an existing folder is
                // reused as is.
                if (!Directory.Exists(tmpDir))
                {
                    AddLog("创建文件夹 " + tmpDir + ".");
                    Directory.CreateDirectory(tmpDir);
                    AddLog("解压文件 " + tmpFile + " 到 " + tmpDir + ".");
                    HisFileUtils.ZipFileUnzip(tmpDir, tmpFile);
                }

                var vncFile = tmpDir + "\\vncviewer.exe";
                if (!File.Exists(vncFile))
                {
                    AddLog("VNC文件 " + vncFile);
                    return;
                }

                var regFile = dealDir + "\\UltraVNC.reg";
                if (!File.Exists(regFile))
                {
                    AddLog("VNC注册文件 " + regFile + " 不存在.");
                    return;
                }

                // The template's $PORT1 placeholder is filled with the chosen local port, written
                // to data\reg.reg and imported.
                var regFileText = File.ReadAllText(regFile);
                regFileText = regFileText.Replace("$PORT1", svr_port.ToString());
                var execDir = tmpDir + "\\reg.reg";
                AddLog("新的注册文件  " + execDir);
                File.WriteAllText(execDir, regFileText);
                AddLog("注册.");
                AddLog("注册文件 " + execDir + ".");
                RegistryUtil.RegisteFromFile(execDir);
                AddLog("注册完成.");

                AddLog("启动 UltraVNC.");
                // RunFile reports failure through e instead of throwing.
                var process = RemoteAssistanceFragmentVM.RunFile(tmpDir, vncFile, "", out var e);
                if (e != null)
                {
                    AddLog("1 " + e.Message);
                }

                // On a clean launch, the process found by file and name replaces the one RunFile
                // returned, and a null result counts as failure below.
                if (e == null)
                {
                    AddLog("启动 UltraVNC 1000 ms.");
                    process = RemoteAssistanceFragmentVM.FindProcessByFileAndName(vncFile, "-kill", 1000, 20, true);
                }

                // Either failure tears down the relay started above, so no listener is left open
                // without a viewer.
                if (e != null || process == null)
                {
                    AddLog("未启动 UltraVNC.");
                    AddLog("尝试KILL进程,以log4net为参数.");
                    StopVncServer();
                    AddLog("KILL进程完成.");
                    AddLog("KILL进程 e." + e?.Message);
                    return;
                }
                
                AddLog($"启动 UltraVNC 成功,进程ID 为 {process.Id}.");
                // Exited only fires when EnableRaisingEvents is true; the handler then ends the
                // relay and offers to finish the request.
                process.EnableRaisingEvents = true;
                process.Exited += Process_Exited;
                _vncProcess = process;
            }
            catch (Exception ex)
            {
                AddLog("处理失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Viewer process from the last successful start; cleared when it exits.
        /// </summary>
        private Process _vncProcess;

        private async Task<bool> InitVncServer(string svr, int svr_port, int vnc_port, string id)
        {
            // Resolves the host name to an address before connecting.
            svr = await RemoteAssistanceFragmentVM.HostIp(svr, svr_port);
            vncClientToSvr = new TcpClientUtil(svr, svr_port);
            vncService = new VncTcpServerUtil("127.0.0.1", vnc_port);

            vncClientToSvr.ReadReceivedAction = OnReadFromSvr;
            vncClientToSvr.SocketDisconnectedAction = OnSvrDisConnected;
            vncService.DataReceivedAction = OnReadFromVnc;
            vncService.ConnectedAction = OnVncConnected;
            vncService.DisconnectedAction = OnVncDisonnect;

            try
            {
                // The listener starts first; if it fails, the client is never started and no
                // handshake is sent.
                if (!vncService.Start())
                {
                    AddLog($"启动 VncSevice 失败,端口 {vnc_port}.");
                    return false;
                }

                vncClientToSvr.Start();
                // Handshake naming this request to the server: "6_" followed by the request id.
                vncClientToSvr.Send( "6_" + id);
            }
            catch (Exception)
            {
                AddLog("启动VncServer");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows its MessageBox directly, but routes OnFinishCommand through the dispatcher because
        /// that opens a fragment on the UI.
        /// </summary>
        private void Process_Exited(object sender, EventArgs args)
        {
            AddLog($"VncViewer 进程已经退出，停止VncServer.");
            _vncProcess = null;
            StopVncServer();
            if (MessageBox.Show("会诊产品端已退出，是否结束当前会诊?", "结束会诊", MessageBoxButton.YesNo) ==
                MessageBoxResult.Yes)
            {
                Application.Current.Dispatcher.Invoke(() => OnFinishCommand(null));
            }
        }

        /// <summary>
        /// Safe to call repeatedly and before any start: both fields are null-checked, and the
        /// client is stopped only if it reports a connection.
        /// </summary>
        private void StopVncServer()
        {
            if (vncClientToSvr?.ConnectResult ?? false)
            {
                vncClientToSvr.Stop();
            }
            vncService?.Stop();
            // Also kills any winvnc.exe in test\data using the -kill argument.
            RemoteAssistanceFragmentVM.KillProcessByFileAndName(AppDomain.CurrentDomain.BaseDirectory + "test\\data\\winvnc.exe", "-kill", true);
        }

        /// <summary>
        /// Both are replaced on each start; the old instances are stopped first by StopVncServer.
        /// </summary>
        private TcpClientUtil vncClientToSvr;
        private VncTcpServerUtil vncService;


        /// <summary>
        /// Unlike reject, finishing has no status guard; any selected request can be finished.
        /// </summary>
        private void OnFinishCommand(object obj)
        {
            if (Assistance == null)
            {
                ShowErrorMsg("未选择需要处理的请求", IconType.Error);
                return;
            }

            if (WdWinUtils.AskYesNo("是否需要结束当前会诊请求?") !=
                MessageBoxResult.Yes)
            {
                return;
            }

            var frg = new FinishAssistanceFragment();
            frg.ActionSubmited += async vm =>
            {
                var dataVm = (FinishAssistanceFragmentVM) vm;
                try
                {
                    // Status 4 with the server id kept. An empty result status is sent as null,
                    // and a non-numeric one makes int.Parse throw, so the catch below reports it
                    // and no update is sent.
                    var data = new BaseRemoteAssistance()
                    {
                        Id = Assistance.Id,
                        DealUserId = RenneZa.His.Common.His.WeiHuUserId.ToString(),
                        DealUserName = RenneZa.His.Common.His.WeiHuUserName,
                        DealDate = DateTime.Now,
                        Status = 4,
                        ServerId = Assistance.ServerId,
                        DealResult = dataVm.DealResult,
                        DealResultStatus = string.IsNullOrEmpty(dataVm.ResultStatus) ? null : int.Parse(dataVm.ResultStatus)
                    };

                    await BaseRemoteAssistanceAutoApi.Update(data);
                    LoadData();
                }
                catch (Exception e)
                {
                    ShowErrorMsg("会诊失败：" + e.Message, IconType.Error);
                }
            };

            Fragment.FragmentStackPush(new FragmentHolder(frg));
        }

        /// <summary>
        /// Appends a timestamped CRLF-terminated line and reassigns Log, which raises change
        /// notification for the bound log view.
        /// </summary>
        private void AddLog(string log)
        {
            Log += $"{DateTime.Now}: {log}   \r\n";
        }

        /// <summary>
        /// Server to viewer path: the payload is decoded only to test for the exact close text;
        /// anything else is forwarded unchanged to the local listener.
        /// </summary>
        private void OnReadFromSvr(byte[] datas)
        {
            string t = Encoding.UTF8.GetString(datas);
            if ("关闭服务".Equals(t))
            {
                IsInitSucc = false;
                AddLog("停止并关闭VncServer.");
                StopVncServer();
                return;
            }
           
            vncService.Send(datas);
        }

        private void OnSvrDisConnected()
        {
            AddLog("服务器已断开.");
            StopVncServer();
        }

        /// <summary>
        /// Viewer to server path: every chunk from the local socket is sent on to the server
        /// unchanged.
        /// </summary>
        private void OnReadFromVnc(byte[] msg, Socket socket)
        {
            vncClientToSvr.Send(msg);
        }

        /// <summary>
        /// When the local viewer connects, the server is told with the literal "ReadyClient".
        /// </summary>
        private void OnVncConnected(Socket sock)
        {
            var cmd = "ReadyClient";
            AddLog("发送自动连接命令.");
            vncClientToSvr.Send(cmd);
        }

        /// <summary>
        /// Losing either side ends the whole relay, because one half cannot carry traffic alone.
        /// </summary>
        private void OnVncDisonnect(Socket sock)
        {
            AddLog("VncClient 已断开.");
            StopVncServer();
        }

        /// <summary>
        /// Backing field for IsInitSucc; false until OnStartCommand begins a start.
        /// </summary>
        private bool initSucc = false;
    }
}
