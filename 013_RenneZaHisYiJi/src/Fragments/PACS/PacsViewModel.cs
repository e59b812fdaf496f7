/*
 * Backs the examination (PACS) page for one patient. LoadPacs fetches the patient's check list for
 * the outpatient or inpatient side chosen by MzZyFlag and selects the first entry, and the
 * SelectedCheck setter then runs ShowCheck, which clears and reloads the report text for that
 * check. ShowPictureCommand opens images for the selected check by one of several routes: an
 * embedded viewer page, a downloaded archive handed to a local viewer program, a report picture
 * path, a configured workstation executable, or a URL built from system parameters. InitData must
 * run before the status and type maps are bound, since they are only filled there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Tcp;
using RenneZa.Common.Util;
using RenneZa.Emr.Main.Dao;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Common.Constant;
using RenneZa.His.Common.Util;

namespace RenneZa.His.YiJi.Fragments.PACS
{
    /// <summary>
    /// Most properties keep their values in the base class store under a string key passed to
    /// GetValue and SetValue, so the key must stay identical in getter and setter.
    /// </summary>
    public class PacsViewModel : ListViewModel<dynamic>
    {
        /// <summary>
        /// Kept in a plain field rather than the base store; true selects the inpatient list in
        /// LoadPacs and silences error alerts in ShowCheck.
        /// </summary>
        private bool _mzZyFlag;

        /// <summary>
        /// 门诊住院标识
        /// </summary>
        public bool MzZyFlag
        {
            get { return _mzZyFlag; }
            set { _mzZyFlag = value; }
        }

        // Fragment
        public Fragment Fragment;

        /// <summary>
        /// Setting a non-null check starts ShowCheck without awaiting it, so the report fields
        /// refresh after the setter returns; setting null only stores null and leaves the previous
        /// report text in place.
        /// </summary>
        public dynamic SelectedCheck
        {
            get { return GetValue("SelectedCheck"); }
            set
            {
                SetValue(value, "SelectedCheck");
                if (value != null)
                {
                    ShowCheck(value);
                }
            }
        }

        public List<dynamic> CheckList
        {
            get { return (List<dynamic>)GetValue("CheckList"); }
            set { SetValue(value, "CheckList"); }
        }

        /// <summary>
        /// Result loaded by ShowCheck for the current selection, or null; ShowPictureCommand reads
        /// its ReportPic on the report-picture route.
        /// </summary>
        public YjApplyJcResultDetail PacsResult;

        /// <summary>
        /// Keys are status codes as strings; the numeric checks in ShowCheck and ShowPictureCommand
        /// convert INSPECTION_STATUS on their own and do not consult this map.
        /// </summary>
        public Dictionary<dynamic, dynamic> CheckStatusMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue("CheckStatusMap"); }
            set { SetValue(value, "CheckStatusMap"); }
        }

        public Dictionary<dynamic, dynamic> CheckTypeMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue("CheckTypeMap"); }
            set { SetValue(value, "CheckTypeMap"); }
        }

        /// <summary>
        /// 报告结果
        /// </summary>
        public string ReportResult
        {
            get { return GetString("ReportResult"); }
            set { SetValue(value, "ReportResult"); }
        }

        /// <summary>
        /// 报告描述
        /// </summary>
        public string ReportDescription
        {
            get { return GetString("ReportDescription"); }
            set { SetValue(value, "ReportDescription"); }
        }

        /// <summary>
        /// 报告备注
        /// </summary>
        public string ReportRemarks
        {
            get { return GetString("ReportRemarks"); }
            set { SetValue(value, "ReportRemarks"); }
        }

        /// <summary>
        /// 是否是协成影像
        /// </summary>
        public bool IsXcPacs
        {
            // Set by ShowCheck to true whenever the selected row carries a non-blank PacsViewer
            // value.
            get { return GetBool(false, "IsXcPacs"); }
            set { SetValue(value, "IsXcPacs"); }
        }

        /// <summary>
        /// 是否是第三方影像查看软件
        /// </summary>
        public bool IsThirdPacs
        {
            // Set by ShowCheck to true only when the loaded result has a non-blank ReportPic.
            get { return GetBool(false, "IsThirdPacs"); }
            set { SetValue(value, "IsThirdPacs"); }
        }

        public void InitData()
        {
            // Codes step by ten; ShowCheck loads a report only for codes above 20, so from 30
            // onward in this table, and ShowPictureCommand allows viewing only at 50 or 60.
            CheckStatusMap = new Dictionary<dynamic, dynamic>
            {
                {"0", "已申请"},
                {"10", "采集中"},
                {"20", "检查完成"},
                {"30", "报告完成"},
                {"40", "已审核"},
                {"50", "打印"},
                {"60", "已发布"},
                {"70", "已作废"}
            };

            CheckTypeMap = new Dictionary<dynamic, dynamic>
            {
                {"10", "DR"},
                {"20", "CT"},
                {"30", "MRI"},
                {"40", "DSA"}
            };
        }

        public async Task LoadPacs(string patientCode)
        {
            try
            {
                // Shown before the blank-code check, so the early return still passes through
                // finally and hides it again.
                Loading?.Show();
                if (string.IsNullOrWhiteSpace(patientCode))
                {
                    return;
                }
                // The type argument is SysConstant.ZY when MzZyFlag is true, otherwise MZ; the
                // list is replaced even when the call returns empty or null.
                CheckList = await LisPacsRisDao.ListPatientCheck(patientCode, MzZyFlag ? SysConstant.ZY : SysConstant.MZ, "10");
                if (CheckList?.Count > 0)
                {
                    // Assigning through the property triggers ShowCheck for the first entry; an
                    // empty or null list leaves SelectedCheck unchanged.
                    SelectedCheck = CheckList[0];
                }
            }
            catch
            {
                // Any failure shows one fixed error message; the exception detail is discarded.
                WdWinUtils.Alert(Messager, "获取检查记录失败", IconType.Error, "提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void ShowCheck(dynamic checkInfo)
        {
            // Cleared first so a previous check's result cannot be reused; it stays null when the
            // status skips the lookup or the request fails.
            PacsResult = null;
            if (checkInfo == null)
            {
                return;
            }
            try
            {
                // Report fields and IsThirdPacs are reset before the lookup, so a check without a
                // report shows empty text.
                ReportResult = "";
                ReportDescription = "";
                ReportRemarks = "";
                IsThirdPacs = false;
                Loading?.Show();

                // The fallback "" is used when the dynamic row has no PacsViewer member, so such
                // rows count as non-embedded.
                string pacsViewer = DynamicUtil.TryGetDynamicData(checkInfo, "PacsViewer", "")?.ToString();
                if (!string.IsNullOrWhiteSpace(pacsViewer))
                {
                    IsXcPacs = true;
                }
                else
                {
                    IsXcPacs = false;
                }

                // Example: status 30 loads the report, while 20 or below and 90 or above skip the
                // request and leave the fields empty.
                int status = NumberUtil.ToInt(checkInfo.INSPECTION_STATUS);
                if (status > 20 && status < 90)
                {
                    dynamic result = await LisPacsRisDao.ListAppJCResult(checkInfo.YJ_APPLY_NO.ToString());
                    PacsResult = result;
                    if (result != null)
                    {
                        ReportResult = result.ReportResult;
                        ReportDescription = result.ReportDescription;
                        ReportRemarks = result.ReportRemarks;
                        IsThirdPacs = !string.IsNullOrWhiteSpace(result.ReportPic);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown only on the outpatient side; when MzZyFlag is true they are
                // swallowed.
                if (!MzZyFlag)
                {
                    WdWinUtils.Alert(Messager, ex.Message, IconType.Error, "提示");
                }
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// A new ActionCommand is built on every get. The parameter picks the view: "10" embedded
        /// viewer, "20" downloaded archive, "30" report picture; outside those cases system
        /// parameter SYS_PA_100100 decides the route and the parameter is ignored.
        /// </summary>
        public ICommand ShowPictureCommand
        {
            get
            {
                return new ActionCommand(param =>
                {
                    // Status is compared as text by appending an empty string, so numeric and
                    // string column values both match "50" or "60".
                    if (SelectedCheck == null
                        || (!"50".Equals(SelectedCheck.INSPECTION_STATUS + "") && !"60".Equals(SelectedCheck.INSPECTION_STATUS + "")))
                    {
                        Messager?.Info("此申请单状态不允许查看");
                        return;
                    }

                    var type = param?.ToString();

                    // A PacsViewer value takes priority over every other route; with it, a
                    // parameter other than "10" or "20" does nothing.
                    string pacsViewerCode = DynamicUtil.TryGetDynamicData(SelectedCheck, "PacsViewer", "")?.ToString();
                    if (!string.IsNullOrWhiteSpace(pacsViewerCode))
                    {
                        if ("10".Equals(type))
                        {
                            // long.Parse throws on a non-numeric viewer code; this page is pushed
                            // with true, unlike the image-list page further down.
                            XcPacsViewer view = new XcPacsViewer(long.Parse(pacsViewerCode));
                            Fragment.FragmentStackPush(new FragmentHolder(view, true), -1);
                            return;
                        }
                        if ("20".Equals(type))
                        {
                            XcPacsViewFile(pacsViewerCode);
                        }
                        return;
                    }

                    // Reached only for rows without PacsViewer, and only with parameter "30" when
                    // the loaded result had a picture.
                    if (IsThirdPacs && "30".Equals(type))
                    {
                        YjApplyJcResultDetail applyResult = PacsResult;
                        if (applyResult != null)
                        {
                            // The shell opens ReportPic with whatever handler is associated with
                            // that path or address.
                            Process.Start(applyResult.ReportPic);
                        }
                        return;
                    }

                    // SYS_PA_100100 holds the open type and SYS_PA_100169 the workstation path or
                    // URL template; both must be non-blank before any external route runs.
                    var openType = RenneZa.His.Common.HisModule.HisParam(ModuleId, RenneZa.His.Common.HisSysParam.SYS_PA_100100, "");
                    var pacsPath = RenneZa.His.Common.HisModule.HisParam(ModuleId, RenneZa.His.Common.HisSysParam.SYS_PA_100169, "");
                    if (string.IsNullOrWhiteSpace(openType))
                    {
                        RenneZa.His.Common.WdWinUtils.Alert("请配置影像打开方式", "提示");
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(pacsPath))
                    {
                        RenneZa.His.Common.WdWinUtils.Alert("请配置影像工作站", "提示");
                        return;
                    }
                    if ("0".Equals(openType))
                    {
                        // Hospitals whose code starts with this prefix first look the patient up
                        // in the local cache table before choosing a route.
                        if (Common.His.his.HospitalCode.StartsWith("900000000000000001"))
                        {
                            string patientCode = SelectedCheck.PatientCode;
                            // "WD" is removed from the patient code before it is used as the cache
                            // filter.
                            patientCode = patientCode.Replace("WD", "");
                            Dictionary<string, object> map = new Dictionary<string, object>();
                            map.Add("filter_eqs_PATIENT_CODE", patientCode);
                            //查询一次,获取患者内码
                            List<dynamic> patientList = HisLocalCacheUtil.LoadTableData("v_onekey_renneza_basicPatientInfo", map);
                            if (patientList == null || patientList.Count == 0)
                            {
                                Messager?.Error("此患者非星海设置的渠道患者，请核对查询患者号是否正确。如还需要对接其他来源患者，请与产品负责人联系");
                                return;
                            }
                            dynamic sexCode = patientList[0].SEX_CODE;
                            // Only patients with one of these two SEX_CODE values go through the
                            // image-list service request; all others fall through to the
                            // executable launch below.
                            if (sexCode == 1279 || sexCode == 13)
                            {
                                Dictionary<string, string> medCon = new Dictionary<string, string>();
                                medCon.Add("identityNum", "000000000000000000");
                                medCon.Add("tel", "13800000000");
                                medCon.Add("orgName", Common.His.his.HospitalName);
                                medCon.Add("name", "张三");

                                Dictionary<string, string> test = new Dictionary<string, string>();
                                test.Add("testCode", SelectedCheck.YJ_APPLY_NO);
                                test.Add("orgCode", Common.His.his.HospitalCode);
                                Dictionary<string, string> patient2 = new Dictionary<string, string>();
                                patient2.Add("orgCode", Common.His.his.HospitalName);
                                patient2.Add("patientName", "张三");
                                patient2.Add("patientCode", "000000000000000000");
                                patient2.Add("orgName", Common.His.his.HospitalName);
                                patient2.Add("regTime", DateTime.Now.ToString(HisUtils.DateFomatLong));
                                try
                                {
                                    // Posts the three maps as one JSON body to the FeiZhingPhoto
                                    // service, passing the remaining Request arguments as given.
                                    ResponseEntityV2 response = ServiceRequestV2.Post("")
                                        .Json()
                                        .Add("medCon", medCon)
                                        .Add("test", test)
                                        .Add("patient", patient2)
                                        .Request("FeiZhingPhoto", false, 1)
                                        .ResponseEntity;
                                    // The medCon object must report success; otherwise the thrown
                                    // message is shown by the catch below and no page opens.
                                    dynamic one = response.One<ExpandoObject>("medCon");
                                    if (!one.success)
                                    {
                                        throw new Exception("响应报文缺少[medCon]");
                                    }
                                    List<ExpandoObject> list = response.List<ExpandoObject>("test");
                                    //初始化列表
                                    List<object> json = new List<object>();
                                    // Copies the ExpandoObject rows into an object list for the
                                    // page constructor; an empty list is raised as an error
                                    // instead of opening an empty page.
                                    foreach (var item in list)
                                    {
                                        json.Add(item);
                                    }
                                    if (json.Count == 0)
                                    {
                                        throw new Exception("没有获取到患者检查记录");
                                    }
                                    //打开新页面
                                    PacsImageView view = new PacsImageView(json);
                                    Fragment.FragmentStackPush(new FragmentHolder(view, false), -1);
                                }
                                catch (Exception e)
                                {
                                    WdWinUtils.Alert(Messager, e.Message, IconType.Error, "提示");
                                }
                                return;
                            }
                            // Launches the workstation with a semicolon-separated argument string
                            // carrying the apply number as Mrn and the hospital code as RegCode;
                            // the other hospital-code branch makes the same call.
                            WeldaNexPacs.RunExe(pacsPath, string.Format("UserName=YOUR_USER;Password=YOUR_PASSWORD;Mrn={0};RegCode={1}", SelectedCheck.YJ_APPLY_NO, Common.His.his.HospitalCode));
                            return;
                        }
                        else
                        {
                            WeldaNexPacs.RunExe(pacsPath, string.Format("UserName=YOUR_USER;Password=YOUR_PASSWORD;Mrn={0};RegCode={1}", SelectedCheck.YJ_APPLY_NO, Common.His.his.HospitalCode));
                            return;
                        }
                    }
                    else if (!"40".Equals(openType))
                    {
                        // Open type "40" takes no action at all; the other types build a URL here
                        // and hand it to the shell.
                        string url = "";
                        if ("10".Equals(openType))
                        {
                            url = string.Format("{0}?PatientId={1}", pacsPath, SelectedCheck.PatientId);
                        }
                        else if ("20".Equals(openType))
                        {
                            url = string.Format("{0}?ApplyNo={1}", pacsPath, SelectedCheck.YJ_APPLY_NO);
                        }
                        else if ("80".Equals(openType))
                        {
                            string[] parts = pacsPath.Split(';');
                            string[] fields = parts[1].Split('-');
                            url = parts[0];
                            // The cast requires the row to implement IDictionary<string, object>,
                            // as ExpandoObject does; each matched value is then cast to string.
                            IDictionary<string, object> row = (IDictionary<string, object>)SelectedCheck;
                            foreach (string @field in fields)
                            {
                                if (row.ContainsKey(@field))
                                {
                                    string value = (string)row[@field];
                                    url = url.Replace("#" + @field + "#", value);
                                }
                            }
                        }
                        Process.Start(url);
                    }
                });
            }
        }

        /// <summary>
        /// 协成影像查看
        /// </summary>
        /// <param name="pacsId"></param>
        private async void XcPacsViewFile(string pacsId)
        {
            try
            {
                Loading?.Show();
                WdTcpClientUtil clientUtil = null;
                // Loads the apply record by number and writes its server address and ports into
                // the shared PacsConstant settings that the TCP client below reads.
                dynamic applyInfo = await ((Task<dynamic>)ServiceRequestV2.Get("YJ_GetApplyInfoByApplyNo").Arg("applyNo", pacsId).RequestOne());
                RenneZa.His.Common.PacsConstant.ServerIpAddr = applyInfo.ServerIpAddr;
                RenneZa.His.Common.PacsConstant.TcpServerPort = int.Parse(applyInfo.ServerPatPort);
                RenneZa.His.Common.PacsConstant.WebServerPort = int.Parse(applyInfo.ServerImgPort);
                // UseHisCode "10" switches both the archive name and the RevertData call to the
                // HIS apply number instead of ApplyNo.
                var useHisCode = "10".Equals(applyInfo.UseHisCode);
                // Shared flag polled by WaitDownOrUnzip: set here, cleared on failure or when the
                // archive already exists, otherwise left set until cleared elsewhere.
                PacsUtils.IsZipOperating = true;
                var patId = PacsUtils.GetPatID(applyInfo.PatientCode);
                var ApplyNo = (useHisCode ? applyInfo.HisApplyNo : applyInfo.ApplyNo) + ".tgl";
                // An archive at patId\<number>.tgl is reused when it exists with at least 10
                // bytes; a missing or shorter file triggers a fresh request.
                FileInfo fileInfo = new FileInfo(patId + "\\" + ApplyNo);
                if (!fileInfo.Exists || fileInfo.Length < 10)
                {
                    try
                    {
                        clientUtil = new WdTcpClientUtil(RenneZa.His.Common.PacsConstant.ServerIpAddr, RenneZa.His.Common.PacsConstant.TcpServerPort);
                        // The reply decides the outcome: exactly "成功" stops the client and calls
                        // RevertData with the same number choice as the file name; any other text
                        // shows the message and clears the flag so waiting ends.
                        clientUtil.ReadReceivedAction = (string message) =>
                        {
                            if ("成功".Equals(message))
                            {
                                clientUtil.Stop();
                                PacsUtils.RevertData(applyInfo.PatientName, useHisCode ? applyInfo.HisApplyNo : applyInfo.ApplyNo, applyInfo.PatientCode);
                            }
                            else
                            {
                                WdMessageBox.Alert("获取影像数据失败，" + message, "提示");
                                PacsUtils.IsZipOperating = false;
                            }
                        };
                        // Started before Send so the connection and reply handler are in place
                        // when the request goes out.
                        clientUtil.Start(true);

                        // The request is status, ApplyNo and patient code joined by colons, sent
                        // under the RequestToProvideFile tag.
                        clientUtil.Send(string.Format("{0}:{1}:{2}", applyInfo.InspectionStatus, applyInfo.ApplyNo, applyInfo.PatientCode), "RequestToProvideFile");
                    }
                    catch (Exception ex)
                    {
                        WdMessageBox.Alert("获取影像数据失败：" + ex.Message, "提示");
                        PacsUtils.IsZipOperating = false;
                        return;
                    }
                }
                else
                {
                    PacsUtils.IsZipOperating = false;
                }

                //判断是否正在下载数据
                await WaitDownOrUnzip();

                // Builds "PatID=<id>" followed by a double quote and PacsFilmOnlyView, with the id
                // looked up by ApplyNo and patient code.
                StringBuilder sb = new StringBuilder();
                sb.Append("PatID=");
                var pacsPatId = PacsUtils.GetPatIDByApplyNo(applyInfo.ApplyNo.ToString(), applyInfo.PatientCode);
                sb.Append(pacsPatId);
                sb.Append("\"");
                sb.Append(PacsConstant.PacsFilmOnlyView);

                //通知PACS程序，启动PACS应用程序
                string PACSAppPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ThirdPartyProgram", "WdPacsServer.exe");
                // The viewer program is expected in ThirdPartyProgram beside the application; if
                // Start throws, the catch below shows the message.
                Process process = new Process();
                ProcessStartInfo processStr = new ProcessStartInfo(PACSAppPath, sb.ToString());
                process.StartInfo = processStr;
                process.Start();
            }
            catch (Exception ex)
            {
                WdMessageBox.Alert(ex.Message, "提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async Task WaitDownOrUnzip()
        {
            // Polls once a second with no timeout, returning only after IsZipOperating becomes
            // false.
            while (PacsUtils.IsZipOperating == true)
            {
                await Task.Delay(1000);
            }
        }
    }
}
