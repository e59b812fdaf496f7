/*
 * Connects the HIS client to the WnDip service. Settings are read once, when the object is built.
 * Callers push in the patient and doctor context, and the show command then asks the service for a
 * link for one topic. The configured display mode decides whether that link goes to the system
 * browser, to an in-app tab through WnShowDocument, or to both. A second command puts a hospital
 * and auth-code string on the clipboard. The request URL is built from whatever the properties
 * hold when the show command runs, so callers should set the patient first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.WnDip
{
    public class WnDipApi : ModalViewModel
    {
        /// <summary>
        /// WnShowDocument.Show indexes this map with the show command's parameter. A parameter that
        /// is not a key here makes the tab open throw KeyNotFoundException, which the in-app branch
        /// reports in its own alert.
        /// </summary>
        public static readonly Dictionary<string, string> ApiMap = new Dictionary<string, string>
        {
            {"医学文献", "/wndip/WnDipApi/documentsearch?authcode="},
            {"临床检验诊断", "/wndip/WnDipApi/singleproject/?指标名称=血小板"},
            {"自定义指南/规范", "/wndip/WnDipApi/singleproject/?疾病名称=高血压&功能类型=indicatorcalculate&指标名称=血细胞比容"},
            {"指南/规范", "/wndip/WnDipApi/criticalpath"},
            {"临床路径", "/wndip/WnDipApi/criticalpath"},
            {"循证医学", "/wndip/WnDipApi/imagedoc/"},
            {"循证医学视频", "/wndip/WnDipApi/treatmentvideo"}
        };

        private Fragment Fragment { get; }
        private string Api { get; set; }
        private string PatientId { get; set; }
        private string VisitId { get; set; }
        private string PatientName { get; set; }
        private string DoctorName { get; set; }
        private string DeptName { get; set; }
        public string DeptCode { get; private set; }
        private string AuthCode { get; set; }
        private string ShowModel { get; set; }

        public WnDipApi(Fragment fragment)
        {
            Fragment = fragment;
            CopyWnDipAuthCommand = new ActionCommand(OnCopyWnDipAuthCommand);
            ShowWnDipCommand = new ActionCommand(OnShowWnDipCommand);
            Init();
        }

        private void Init()
        {             
            // The setting is expected to be a JSON object. An empty value hides the panel without
            // a message, but text that is not a JSON object makes DeserializeObject throw out of
            // the constructor, since nothing here catches it.
            var s = HisModule.HisParam(140000, HisSysParam.SYS_PA_100271, "");
            if (string.IsNullOrEmpty(s))
            {                
                IsShowWnDip = false;
                return;
            }
            var json = JsonConvert.DeserializeObject<JObject>(s);
            var code = json.Value<string>("认证码");
            if (string.IsNullOrEmpty(code))
            {
                WdWinUtils.Alert("认证码未配置", "提示");
                IsShowWnDip = false;
                return;
            }
            // Once the auth code is present the panel stays shown even if later keys are missing.
            // A missing address returns here with Api, ShowModel and the department and user
            // values still unset, so only SetDoctor can fill those in.
            IsShowWnDip = true;
            AuthCode = code;

            var api = json.Value<string>("地址");
            if (string.IsNullOrEmpty(api))
            {
                WdWinUtils.Alert("地址未配置", "提示");
                return;
            }
            Api = api;

            ShowModel = json.Value<string>("显示方式");

            // Department and doctor default to the logged-in HIS user, and SetDoctor can later
            // overwrite all three.
            DeptName = HIS.his.DepartmentName;
            DoctorName = HIS.his.UserName;
            DeptCode = HIS.his.DepartmentId;
        }

        public void SetPatientInfo(string patientId, string visitId, string patientName)
        {
            // The patient id and visit id go into the request URL, while the name is used only as
            // the in-app tab title.
            PatientId = patientId;
            VisitId = visitId;
            PatientName = patientName;            
        }
        
        /// <summary>
        /// The selected record's patient and department for the panel's address; the address has no field for the
        /// organisation, so belongOrg is not sent.
        /// </summary>
        public void AddPatientInfo(string patientId, string belongOrg, string deptId)
        {
            // Only the id and department change here. VisitId and PatientName keep their earlier
            // values and still go into the next request and tab title.
            PatientId = patientId;
            DeptCode = deptId;
        }

        public void SetDoctor(string deptName, string doctorName, string deptCode)
        {
            DeptName = deptName;
            DoctorName = doctorName;
            DeptCode = deptCode;
        }

        private void OnCopyWnDipAuthCommand(object obj)
        {
            try
            {
                // The copied text joins the HIS hospital code with the configured auth code. Any
                // failure, such as a clipboard held by another process, is only written to the
                // console.
                string s = "WnDip?hospital=" + HIS.his.HospitalCode + "&authcode=" + AuthCode + "&view=PageHome";
                System.Windows.Clipboard.SetText(s);
                WdWinUtils.Alert("复制成功\n" + s, "提示");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private void OnShowWnDipCommand(object obj)
        {                     
            // The parameter is the topic label. A null or empty label does nothing; otherwise the
            // label is appended right after the configured address and followed by a query built
            // from the current patient and doctor properties.
            string api = obj?.ToString();
            if (string.IsNullOrEmpty(api))
            {
                return;
            }
            
            string url = this.Api + api + "?androidOpen=0&localuid=" + PatientId + "&locallid=" + VisitId + "&empname=" + DoctorName + "&itemname=" + DeptName + "&itemcode=" + DeptCode;

            try
            {
                using (var httpClient = new System.Net.Http.HttpClient())
                {
                    // The call blocks until the reply arrives. A reply whose status is not "1"
                    // throws with its data text as the message. Every exception not caught by the
                    // two inner handlers ends in the alert below, which also shows the URL that
                    // was tried.
                    var response = httpClient.GetAsync(url).Result;                    
                    var result = response.Content.ReadAsStringAsync().Result;
                    JObject json = JsonConvert.DeserializeObject<JObject>(result);
                    if ("1".Equals(json.Value<string>("status")))
                    {
                        var data = json.GetValue("data")?.Value<string>("linkurl");
                        if (!string.IsNullOrEmpty(data))
                        {                                                                             
                            // Empty, "0" or "3" opens the browser, and "1" or "3" opens an in-app
                            // tab. So "3" does both and any other value does neither. Each branch
                            // catches its own errors, so a browser failure in mode "3" still lets
                            // the tab open.
                            if (string.IsNullOrEmpty(ShowModel) || "0".Equals(ShowModel) || "3".Equals(ShowModel))
                            {
                                try
                                {
                                    // Only an absolute http or https link reaches Process.Start;
                                    // anything else is reported as bad data.
                                    if (!IsWebLink(data))
                                    {
                                        throw new Exception("返回数据错误");
                                    }
                                    System.Diagnostics.Process.Start(data);
                                }
                                catch (Exception e)
                                {
                                    WdWinUtils.Alert($"浏览器打开异常：{e.Message}", "系统繁忙，请重试!");
                                }
                            }

                            if ("1".Equals(ShowModel) || "3".Equals(ShowModel))
                            {
                                try
                                {                           
                                    string name = PatientName;
                                    // For this topic the tab title shows the department and doctor
                                    // instead of the patient name.
                                    if ("临床路径".Equals(api))
                                    {
                                        name = DeptName + " - " + DoctorName;
                                    }
                                    WnShowDocument.Show(Fragment, api, data, name);
                                }
                                catch (Exception e)
                                {
                                    WdWinUtils.Alert($"弹框打开异常：{e.Message}", "系统繁忙，请重试!");
                                }
                            }
                        }
                        else
                        {
                            throw new Exception("返回数据错误");
                        }
                    }
                    else
                    {
                        throw new Exception(json.Value<string>("data"));
                    }
                }
            }
            catch (Exception e)
            {
                WdWinUtils.Alert($"WnDip服务异常：{e.Message}\n\n{url}", "提示");
            }
        }

        private static bool IsWebLink(string link)
        {
            return Uri.TryCreate(link, UriKind.Absolute, out var uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Init sets this false when there is no setting or no auth code.
        /// </summary>
        public bool IsShowWnDip
        {
            get => GetBool();
            set => SetValue(value);
        }

        public ICommand CopyWnDipAuthCommand
        {
            get => (ICommand) GetValue();
            set => SetValue(value);
        }

        public ICommand ShowWnDipCommand
        {
            get => (ICommand) GetValue();
            set => SetValue(value);
        }
    }
}
