/*
 * Connects the host application to a remote gateway API and drives that gateway's upload and
 * cancel-upload actions for one patient. A static constructor loads the "query" project from
 * "PurchaseOrder.twf" and keeps its "save" interface in uploadMgr. Each instance runs that
 * interface's "CALLAPI" work to get authorization info, and InitApi checks it and stores it in
 * static fields and the shared authStatus flag. CallService and ShowDoc throw or do nothing useful
 * until authStatus is true. The commands run workflow steps on a background task, passing the
 * bound PatientCode and an action value in a fresh context.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using log4net;

using RenneZa.Common.Fragments;

using RenneZa.Common.Command;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Util;
using RenneZa.His.Common;
using RenneZa.BribeFen.Utils;
using RenneZa.BribeFen.Fragments;
using BribeFen.TDataWork;
namespace RenneZa.ThirdParty.Interface.GxDip
{
    public class GxDipApi : ModalViewModel
    {

        /// <summary>
        /// Static connection settings shared by every instance; InitApi overwrites all four with
        /// the values from the authorization info.
        /// </summary>
        public static string user_id = "<USER_ID>";
        public static string token = "<TOKEN>";
        public static string api_url = "http://gxdip.example:3007/gateway/unify_api.html";
        public static string show_url = "http://gxdip.example:5010/popup/OrgInfoPrint";

        //业务指标code
        public static string bmi_code = "";


        //日志编号
        public static readonly int ID = 450;
        /// <summary>
        /// Runs once before the type is first used. Any failure while loading the project is only
        /// written to the console, which leaves projects, project or uploadMgr null.
        /// </summary>
        static GxDipApi()
        {
            YBLogger.RegisterLog(ID, LogManager.GetLogger("CnUp"));
            try
            {
                // If no loaded project has code "query", project is null and the next line throws,
                // which the catch below absorbs.
                projects = TDataWorkProject.FromFile("PurchaseOrder.twf", typeof(GxDipApi), "conventionQuery");
                //查询
                project = projects.Find(p => p.Code.Equals("query"));
                // The explicit cast throws if the interface with code "save" is not a
                // TDataMgrInterface.
                uploadMgr = (TDataMgrInterface)project.Interfaces.Find(itf => itf.Code.Equals("save"));

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// 初始化 设置连接口参数
        /// </summary>
        /// <param name="authInfo">授权信息</param>
        /// <param name="showMessageBox">是否显示消息框</param>
        public static void InitApi(dynamic authInfo, bool showMessageBox = true)
        {
            // The null test must come first, because reading authKey from a null dynamic would
            // throw; authKey is only checked for presence and is not stored.
            if ((authInfo == null) || string.IsNullOrEmpty(authInfo.authKey))
            {
                authStatus = false;
                if (showMessageBox)
                {
                    MessageBox.Show("国家药品编码接口授权无效");
                }
                throw new Exception("国家药品编码接口授权无效");
            }
            // The fields are assigned before validation, so a failed call still leaves the new,
            // possibly empty, values in place while authStatus is false.
            user_id = authInfo.userId;
            token = authInfo.token;
            api_url = authInfo.url;
            show_url = authInfo.configPageUrl;
            bmi_code = authInfo.bmiCode;
            // Problems are collected so one message lists every empty field; for example, an empty
            // token and show_url give two lines. bmi_code is not checked.
            string err = "";
            if (string.IsNullOrEmpty(user_id))
            {
                err += "user_id不能为空\n";
            }
            if (string.IsNullOrEmpty(token))
            {
                err += "token不能为空\n";
            }
            if (string.IsNullOrEmpty(api_url))
            {
                err += "api_url不能为空\n";
            }

            if (string.IsNullOrEmpty(show_url))
            {
                err += "show_url不能为空\n";
            }
            if (!string.IsNullOrEmpty(err))
            {
                authStatus = false;
                var errMsg = "国家药品编码接口授权初始化失败\n错误信息：" + err;
                if (showMessageBox)
                {
                    MessageBox.Show(errMsg, "提示");
                }
                throw new Exception(errMsg);
            }
            // Reached only when user_id, token, api_url and show_url are all non-empty.
            authStatus = true;
        }

        /// <summary>
        /// Returns the gateway's code, desc and result without judging them, so callers must check
        /// code themselves; transport and parse exceptions propagate after the finally block logs
        /// them.
        /// </summary>
        public static GxDipResult CallService(string serviceId, object data)
        {
            CheckInited();
            string version = "1.0";
            string msg_id = "";
            // The payload is serialized to a JSON string and then placed as a string inside the
            // outer JSON, so it is encoded twice.
            string content = JsonConvert.SerializeObject(data);
            string sign_data = BuildSignData();

            string requestContent = JsonConvert.SerializeObject(new Dictionary<string, object>()
            {
                { "user_id", user_id },
                { "service_id", serviceId },
                { "version", version },
                { "msg_id", msg_id },
                { "content", content },
                { "sign_data", sign_data }
            });


            string result = "";
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var httpContent = new StringContent(requestContent, Encoding.UTF8, "application/json");
                    // Blocking on .Result makes this call synchronous; a failed request surfaces
                    // as an AggregateException.
                    var response = httpClient.PostAsync(new Uri(api_url), httpContent).Result;
                    result = response.Content.ReadAsStringAsync().Result;
                    // If the body is not valid JSON this throws, but result still holds the raw
                    // text for the log below.
                    var resultObj = JsonConvert.DeserializeObject<JObject>(result);

                    string code = resultObj.Value<string>("code");
                    string desc = resultObj.Value<string>("desc");


                    var resultVal = resultObj.Value<object>("result");
                    return new GxDipResult()
                    {
                        code = code,
                        desc = desc,
                        result = resultVal,
                        OriResult = resultObj
                    };
                }
            }
            finally
            {
                // Every occurrence of the signature is masked before logging; result is still ""
                // if no response arrived.
                string logRequest = requestContent.Replace(sign_data, "******");
                YBLogger.Log(ID, "GxDip, 服务器地址=" + api_url + ", service_id=" + serviceId, "请求参数：" + content + " ，接口完整请求：" + logRequest, "返回值：" + result);
            }
        }


        /// <summary>
        /// 显示子页面，如授权停用文件等
        /// </summary>
        /// <param name="lgo">科室编码</param>
        /// <param name="token">授权 token</param>
        public static void ShowDoc(string lgo, string token)
        {
            CheckInited();
            // Inside this method, token refers to the parameter, not the static field. Both values
            // are appended without URL encoding.
            string url = show_url + "?lgo=" + lgo + "&Token=" + token;
            try
            {
                // Starting a URL opens it with the system's default handler; the using only
                // disposes the returned Process object.
                using (Process.Start(url))
                {
                }
            }
            catch (Exception ex)
            {
                // Launch failures are shown to the user instead of being thrown.
                MessageBox.Show(ex.Message, "浏览器启动错误");
            }
        }


        /// <summary>
        /// The signature is the MD5 of token followed by user_id with no separator, so it is the
        /// same on every call until InitApi changes either value.
        /// </summary>
        private static string BuildSignData()
        {
            return Md5(token + user_id);
        }

        /// <summary>
        /// Hashes the UTF-8 bytes and writes each of the 16 bytes as two lowercase hex digits,
        /// giving 32 characters; for example, byte 0x0A becomes "0a".
        /// </summary>
        public static string Md5(string val)
        {
            string str = "";
            MD5CryptoServiceProvider mo = new MD5CryptoServiceProvider();
            //将字符编码为一个字节序列
            byte[] data = Encoding.UTF8.GetBytes(val);
            //计算data字节数字的哈希值
            byte[] md5data = mo.ComputeHash(data);
            for (int i = 0; i < md5data.Length; i++)
            {
                str += md5data[i].ToString("x2");
            }
            return str;
        }


        /// <summary>
        /// Null (never initialized) and false (failed) are both treated as unauthorized.
        /// </summary>
        private static void CheckInited()
        {
            if (!authStatus.GetValueOrDefault())
            {
                throw new Exception("国家药品编码接口授权无效");
            }
        }



        /// <summary>
        ///  新建数据维护界面
        /// </summary>
        /// <returns></returns>
        public static TDataMgrFgm NewMgrFgm()
        {
            // The callback builds a new dictionary each time it runs, so CurrentTime, UUID32 and
            // NextID are new on every call.
            SystemParams.InitSystemParamsEvent = () =>
            {
                return new Dictionary<string, object>()
                            {
                                { "HospitalCode", his.HospitalCode },
                                { "WsjCode", his.WsjCode },
                                { "HospitalName", his.HospitalName },
                                { "HospitalLevel", his.HospitalLevel },
                                { "UserId", his.UserId },
                                { "UserName", his.UserName },
                                { "CurrentTime", DateTime.Now },
                                { "DepartmentId", his.DepartmentId },
                                { "DepartmentName", his.DepartmentName },
                                { "PointOrgCode", his.PointOrgCode },
                                { "PointOrgName", his.PointOrgName },
                                { "UUID32", Guid.NewGuid().ToString()},
                                { "NextID", SnowflakeTool.NextId().ToString() }

                            };
            };

            var paramsStr = JsonConvert.SerializeObject
                            (
                            //参数值
                            new Dictionary<string, object>()
                            {
                                { "HospitalCode", his.HospitalCode },
                                { "WsjCode", his.WsjCode },
                                { "HospitalName", his.HospitalName },
                                { "HospitalLevel", his.HospitalLevel },
                                { "UserId", his.UserId },
                                { "UserName", his.UserName },
                                { "CurrentTime", DateTime.Now },
                                { "DepartmentId", his.DepartmentId },
                                { "DepartmentName", his.DepartmentName },
                                { "PointOrgCode", his.PointOrgCode },
                                { "PointOrgName", his.PointOrgName },
                                { "UUID32", Guid.NewGuid().ToString()},
                                { "NextID", SnowflakeTool.NextId().ToString() }

                            }
                            );
            var type = typeof(GxDipApi);
            var resourceName = "RenneZa.ThirdParty.Interface.Api.维护模板.国家药品本位码维护.xlsx";
            using (Stream stream = Assembly.GetAssembly(type).GetManifestResourceStream(resourceName))
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                var templStr = reader.ReadToEnd();
            }


            var fgm = new TDataMgrFgm();
            // Binds the screen to the same workflow file and the same "query"/"save" codes that
            // the static constructor loads.
            fgm.ViewModel.Init("PurchaseOrder.twf", "query", "save", typeof(GxDipApi), "tble");
            return fgm;
        }


        /// <summary>
        /// Reads the shared His instance again on every access.
        /// </summary>
        private static RenneZa.His.Common.His his
        {
            get
            {
                return RenneZa.His.Common.His.his;
            }
        }

        private static bool isInited = false;

        /// <summary>
        /// Tri-state: null means no attempt yet, false means the last attempt failed, and true
        /// means the settings are valid. Init uses HasValue to decide whether to fetch.
        /// </summary>
        private static bool? authStatus = null;

        private static List<TDataWorkProject> projects;
        private static TDataWorkProject project;
        private static TDataMgrInterface uploadMgr;


        /// <summary>
        /// Init is async void, so the constructor returns at its first await, and IsGxDipEnable
        /// stays false until authorization finishes.
        /// </summary>
        public GxDipApi()
        {
            UploadCommand = new ActionCommand(OnUploadCommand, 500);
            CancelUploadCommand = new ActionCommand(OnCancelUploadCommand, 500);
            Init();
        }

        /// <summary>
        /// Instances created while authStatus is still null each run their own "CALLAPI" fetch. If
        /// InitApi throws, the exception is caught and IsGxDipEnable keeps its previous value.
        /// </summary>
        private async void Init()
        {

            if (!authStatus.HasValue)
            {
                await Task.Run(() =>
                {
                    try
                    {
                        // The workflow is expected to put the authorization object into
                        // context["authInfo"], which is then passed to InitApi without a message
                        // box.
                        var context = ContextUtil.NewContext(uploadMgr);
                        uploadMgr.RunWork("CALLAPI", context);

                        dynamic authInfo = context["authInfo"];
                        InitApi(authInfo, false);
                        IsGxDipEnable = authStatus.GetValueOrDefault();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                });

            }
            else
            {
                // Reuses the result of an earlier attempt, including a failed one, without
                // retrying.
                IsGxDipEnable = authStatus.Value;
            }
        }


        public void SaveData()
        {
            // Passes "uploadTest" as the action, which suppresses the error alert in
            // OnUploadCommand.
            OnUploadCommand("uploadTest");
        }
        /// <summary>
        /// Does nothing while the gateway is disabled. PatientCode is read on the background thread
        /// when the work runs, not when the command fires.
        /// </summary>
        private async void OnCancelUploadCommand(object obj)
        {
            if (IsGxDipEnable)
            {
                await Task.Run(() =>
                {
                    try
                    {
                        var context = ContextUtil.NewContext(uploadMgr);
                        context["formData"] = new Dictionary<string, object>()
                        {
                            { "patientCode",  PatientCode }
                        };
                        context["action"] = obj;

                        // Cancel runs the "CALLAPI_UNIFY" work, while upload runs
                        // "CALLAPI_UNIFY_CLOUD"; both receive the same formData and action keys.
                        uploadMgr.RunWork("CALLAPI_UNIFY", context);

                    }
                    catch (Exception ex)
                    {
                        // Alerts are shown only for real user actions, not for the "uploadTest"
                        // action that SaveData sends.
                        if (!"uploadTest".Equals(obj))
                        {
                            WdWinUtils.Alert("取消上传数据详情失败，错误原因：" + ex.Message, "提示信息");
                        }
                    }

                });
            }
        }
        /// <summary>
        /// Same as the cancel path apart from the work code, so changes to the context keys should
        /// be made in both.
        /// </summary>
        private async void OnUploadCommand(object obj)
        {
            if (IsGxDipEnable)
            {
                await Task.Run(() =>
                {
                    try
                    {
                        var context = ContextUtil.NewContext(uploadMgr);
                        context["formData"] = new Dictionary<string, object>()
                        {
                            { "patientCode",  PatientCode }
                        };
                        context["action"] = obj;

                        uploadMgr.RunWork("CALLAPI_UNIFY_CLOUD", context);

                    }
                    catch (Exception ex)
                    {
                        if (!"uploadTest".Equals(obj))
                        {
                            WdWinUtils.Alert("上传数据详情失败，错误原因："+ ex.Message, "提示信息");
                        }
                    }

                });
            }
        }

        /// <summary>
        /// Stored in the base view model's named value store, and the workflow reads it through
        /// formData.
        /// </summary>
        public string PatientCode
        {
            get
            {
                return this.GetString("PatientCode");
            }
            set
            {
                this.SetValue(value, "PatientCode");
            }
        }
        /// <summary>
        /// Set from a background thread by Init; the commands check it and skip all work while it
        /// is false.
        /// </summary>
        public bool IsGxDipEnable
        {
            get
            {
                return this.GetBool("IsGxDipEnable");
            }
            set
            {
                this.SetValue(value, "IsGxDipEnable");
            }
        }

        /// <summary>
        /// 医保上传按钮
        /// </summary>
        public ICommand UploadCommand
        {
            get
            {
                return (ICommand)GetValue("UploadCommand");
            }
            set
            {
                this.SetValue(value, "UploadCommand");
            }
        }

        /// <summary>
        /// 医保取消上传按钮
        /// </summary>
        public ICommand CancelUploadCommand
        {
            get
            {
                return (ICommand)GetValue("CancelUploadCommand");
            }
            set
            {
                this.SetValue(value, "CancelUploadCommand");
            }
        }
    }
}
#pragma warning restore 1591
