/*
 * A modal fragment and its view model open an edit dialog for the current patient and post the
 * entered case fields as JSON to a remote reportCheck endpoint. The view model's Init must run
 * first, because it creates the WorkDriverManager that OnUploadCommand later asks for the edit
 * work by name. OnUploadCommand binds that work to a new edit form, prefills two fields in the
 * background and wires the submit handler. On submit, every field of the Patient node is
 * Base64-encoded as UTF-8 and an AES-encrypted, time-stamped sign is added. The request is then
 * sent synchronously, and a failing status or a result code other than "0" reaches SubmitFailed as
 * an exception.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows.Input;
using BribeFen.TDataDriver;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using System.Threading.Tasks;
using RenneZa.His.Common;
using System.Net.Http;
using System.Text;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenneZa.ThirdParty.Interface.MenZhen
{
    using His = RenneZa.His.Common.His;
    public partial class PatientCaseUploadMgrFgm : FragmentModal
    {
        public PatientCaseUploadMgrFgm()
        {
            InitializeComponent();
            // Loads the work definitions the upload command looks up later, so it has to run
            // before that command is used.
            Model.Init();
        }
    }

    public class PatientCaseUploadMgrFgmVM : ListViewModel<ExpandoObject>
    {
        private WorkDriverManager dlb;
        private readonly string SystemCode = "SYSTEM_CODE";
        private static string Key = "YOUR_AES_KEY";
        private static string Host = "http://203.0.113.10:8080";

        public List<object> PatientList
        {
            get
            {
                return (List<object>)GetValue("PatientList");
            }
            set
            {
                SetValue(value, "PatientList");
            }
        }
        public object Patient
        {
            get
            {
                return GetValue("Patient");
            }
            set
            {
                SetValue(value, "Patient");
            }
        }
        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)GetValue("SearchCommand");
            }
            set
            {
                SetValue(value, "SearchCommand");
            }
        }
        public ICommand UploadCommand
        {
            get
            {
                return (ICommand)GetValue("UploadCommand");
            }
            set
            {
                SetValue(value, "UploadCommand");
            }
        }

        public WorkDriverManager WorkDriverManager
        {
            get
            {
                return dlb;
            }
            set
            {
                dlb = value;
            }
        }

        public PatientCaseUploadMgrFgmVM()
        {
            UploadCommand = new ActionCommand(OnUploadCommand, 500);
        }

        public void Init()
        {
            try
            {
                WorkDriverManager = new WorkDriverManager();
                // Any failure here is caught and shown as a message, so the manager may exist
                // without this work loaded.
                WorkDriverManager.LoadWork("RenneZa.ThirdParty.Model.MenZhen.PatientCaseUploadMgrFgm", typeof(PatientCaseUploadMgrFgm), "单病种上报管理");

            }
            catch (Exception ex)
            {
                ShowErrorMsg("页面初始化失败：" + ex.Message);
            }
        }


        private void OnUploadCommand(object obj)
        {
            // Without a selected patient no dialog is built at all.
            if (Patient == null)
            {
                ShowErrorMsg("请先查询患者信息");
                return;
            }

            EditUploadCaseFgm frm = new EditUploadCaseFgm();
            var work = WorkDriverManager.GetWork("RenneZa.ThirdParty.Model.MenZhen.EditUploadCaseFgm");
            work.BindingView("Patient", frm.mainPanel).InitDataDriver((node) =>
            {
                // Defaults are filled on a background task, so the form can appear before
                // systemCode and hospitalName are set.
                Task.Run(() =>
                {
                    dynamic data = new ExpandoObject();
                    data.systemCode = SystemCode;
                    data.hospitalName = His.his.HospitalName;
                    node.FillData(data);
                });
            });

            work.OnSubmitEvent = (input) =>
            {
                try
                {
                    // If the Patient entry is not a dictionary, dict is null and the loop throws,
                    // which ends up in SubmitFailed.
                    IDictionary<string, object> dict = input["Patient"] as IDictionary<string, object>;
                    var inputParameters = new Dictionary<string, string>();
                    foreach (var pair in dict)
                    {
                        // A null value is sent as an empty string, and a value like "abc" is sent
                        // as "YWJj".
                        var value = pair.Value?.ToString() ?? ""; //辅助字段容许为空
                        inputParameters[pair.Key] = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
                    }

                    DateTime dt = DateTime.Now;
                    // Produces the system code, a semicolon, then a 14-digit local timestamp, so
                    // the sign changes every second.
                    var cleartext = SystemCode + ';' + dt.ToString("yyyyMMddHHmmss");

                    // Set after the loop, so it is not Base64-encoded and replaces any form field
                    // also named sign.
                    inputParameters["sign"] = HisUtils.AesEncrypt(cleartext, Key);

                    string url = Host + "/AIP_DB_FORLTQ/AIDB100_AM" + "/reportCheck";

                    using (var httpClient = new HttpClient())
                    {
                        httpClient.Timeout = TimeSpan.FromSeconds(60);
                        HttpContent httpContent = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(inputParameters));
                        httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                        // Blocking on Result holds the submit handler until the reply arrives or
                        // the 60-second timeout throws.
                        HttpResponseMessage response = httpClient.PostAsync(new Uri(url), httpContent).Result;
                        string respContent = response.Content.ReadAsStringAsync().Result;
                        //返回结果调起反馈调用
                        if (response.IsSuccessStatusCode)
                        {
                            // The code is read as a string, and only "0" counts as success; any
                            // other value throws with the server's msg text.
                            JObject JsonData = JsonConvert.DeserializeObject(respContent) as JObject;
                            string code = JsonData.Value<string>("code");
                            string msg = JsonData.Value<string>("msg");
                            if (!"0".Equals(code))
                            {
                                throw new Exception(msg);
                            }
                        }
                        else
                        {
                            throw new Exception("单病种上报出错了");
                        }
                    }

                    // Reached only when no exception was thrown above, and it passes on the
                    // encoded parameters together with the sign.
                    work.SubmitOk(inputParameters);
                }
                catch (Exception ex)
                {
                    work.SubmitFailed(ex);
                }
            };

            var dialog = new FragmentDialogWindow(frm);
            frm.ActionSubmited += (ModalViewModel model) =>
            {
                try
                {
                    // If this throws, the message is shown and the dialog stays open; otherwise
                    // the dialog closes with an OK result.
                    work.ExcuteWork(true);
                    dialog.ResultOk();
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert(ex.Message);
                }
            };
            // Blocks until the dialog is closed.
            dialog.ShowDialog();
        }
    }
}
