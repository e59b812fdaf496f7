/*
 * Sends hospital inpatient case data to a remote DIP service configured in a system parameter, and
 * opens the service's result page for a patient. The constructor reads the service address and
 * credentials through Init, and the commands bound to the view then drive two flows: uploading
 * cost details one record at a time, and requesting a page URL for the current patient. The host
 * supplies the data through the OnGetUploadDataEvent and OnGetRequestDataEvent delegates, and gets
 * results through alerts or OnShowMessageEvent. Each HTTP exchange is written to the logger
 * registered under ID. The static helpers fetch source data from the internal service and decide
 * which patients are skipped.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Dip.HljYxDip
{
    /// <summary>
    /// View model behind the DIP buttons. Api, AuthCode and ShowModel are filled once by Init and
    /// are read by the command handlers, so the handlers depend on Init having run.
    /// </summary>
    public class YxDipApi : ModalViewModel
    {
        /// <summary>
        /// Key under which this class's logger is registered in the static constructor and later
        /// written to by every request.
        /// </summary>
        public static readonly int ID;
        /// <summary>
        /// Maps the command parameter (the endpoint name) to the path that is appended to Api. For
        /// example, the parameter "updatefeeinfo" gives Api + "/benefit/updatefeeinfo". A parameter
        /// with no entry here makes the indexer throw before any request is sent.
        /// </summary>
        public static readonly Dictionary<string, string> ApiMap;

        static YxDipApi()
        {
            ID = 550;
            ApiMap = new Dictionary<string, string>()
            {
                {
                    "savevisitinfosimple",
                    "/benefit/savevisitinfosimple"
                }
                ,
                {
                    "savehospdiaginfosimple",
                    "/benefit/savehospdiaginfosimple"
                }
                ,
                {
                    "saveoperinfosimple",
                    "/benefit/saveoperinfosimple"
                }
                ,
                {
                    "updatefeeinfo",
                    "/benefit/updatefeeinfo"
                }
            };
            // Registration happens once, before any instance exists, so the YBLogger.Log(ID, ...)
            // calls in the handlers always find a logger under this key.
            YBLogger.RegisterLog(ID, log4net.LogManager.GetLogger("RenneZa.His.YiBao.Dip.HljYxDip.YxDipApi"));
        }
        public YxDipApi(Fragment fragment)
        {
            this.Fragment = fragment;
            CopyYxDipAuthCommand = new ActionCommand(OnCopyYxDipAuthCommand, 500);
            ShowYxDipCommand = new ActionCommand(OnShowYxDipCommand, 500);
            UploadComannd = new ActionCommand(OnUploadComannd, 500);
            // Init runs after the commands are created, so the commands exist even when
            // configuration is missing and IsEnable ends up false.
            Init();
        }

        /// <summary>
        /// Reads the JSON system parameter with keys AuthCode, OrgToken, Api and ShowModel.
        /// IsEnable becomes true only when AuthCode and OrgToken are both present. If Api is
        /// missing, IsEnable stays true but Api and ShowModel are left unset.
        /// </summary>
        private void Init()
        {
            string systemParam = HisModule.HisParam(140000, HisSysParam.SYS_PA_100307, "", false);
            // An empty parameter disables the feature silently, without an alert.
            if (string.IsNullOrEmpty(systemParam))
            {
                this.IsEnable = false;
                return;
            }
            JObject jObject = JsonConvert.DeserializeObject<JObject>(systemParam);
            string authCode = jObject.Value<string>("AuthCode");
            string orgToken = jObject.Value<string>("OrgToken");
            if (string.IsNullOrEmpty(authCode) || string.IsNullOrEmpty(orgToken))
            {
                WdWinUtils.Alert("授权码或授权口令不存在", "错误");
                this.IsEnable = false;
                return;
            }
            this.IsEnable = true;
            this.AuthCode = authCode;
            this.OrgToken = orgToken;
            string api = jObject.Value<string>("Api");
            if (string.IsNullOrEmpty(api))
            {
                WdWinUtils.Alert("Api不存在", "错误");
                return;
            }
            this.Api = api;
            this.ShowModel = jObject.Value<string>("ShowModel");
        }

        /// <summary>
        /// Builds a two-line text from the hospital code and AuthCode, puts it on the clipboard and
        /// shows the same text. A clipboard failure is only written to the console.
        /// </summary>
        private void OnCopyYxDipAuthCommand(object obj)
        {
            try
            {
                string config = $"办医机构编号：{RenneZa.His.Common.His.his.HospitalCode}\r\n授权码：{AuthCode}\r\n";
                Clipboard.SetText(config);
                WdWinUtils.Alert($"复制到剪贴板的内容:\r\n{config}", "错误");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Uploads to the endpoint named by obj. The host delegate may return either a list of
        /// YBUploadCostDetail or a single one; a single record is wrapped into a one-item list. Any
        /// other result ends the upload quietly. Errors on one record are alerted and collected,
        /// and the loop continues with the next record. Errors outside the loop, such as an unknown
        /// endpoint key, land in the outer catch.
        /// </summary>
        private async void OnUploadComannd(object obj)
        {
            try
            {
                List<YBUploadCostDetail> list = new List<YBUploadCostDetail>();
                object uploadData = await this.OnGetUploadDataEvent(this, obj);
                // The list returned by the host is used as is, not copied.
                if (uploadData is List<YBUploadCostDetail> arg)
                {
                    list = arg;
                }
                else
                {
                    if (!(uploadData is YBUploadCostDetail item))
                    {
                        return;
                    }
                    list.Add(item);
                }
                // If obj has no entry in ApiMap, the lookup throws here, before any record is
                // processed.
                string url = this.Api + ApiMap[obj.ToString()];
                int successCount = 0;
                int count = list.Count;
                string failureText = "";
                // Counts records that IsIgnore skips. They are neither sent nor treated as
                // failures.
                int ignoreTotal = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    YBUploadCostDetail data = list[i];
                    string content = null;
                    string requestJson = null;
                    string patientId = null;
                    try
                    {
                        IDictionary<string, object> payload = BuildUploadData(data);
                        // IsIgnore is tested on the built payload, so the payload is fully
                        // assembled even for a record that is then skipped.
                        if (IsIgnore(payload))
                        {
                            ignoreTotal++;
                        }
                        else
                        {
                            patientId = payload["PATIENT_ID"]?.ToString();
                            // Progress shows the 1-based position and the number of successes so
                            // far. For example, with 2 of 5 records done and 1 success, the third
                            // record shows "3/5, 成功：1".
                            this.Fragment?.Loading?.Show($"病人号：{patientId}上传中... 总数：{i + 1}/{count}, 成功：{successCount}");
                            // A new HttpClient is created and disposed for each record.
                            using (HttpClient httpClient = new HttpClient())
                            {
                                requestJson = JsonConvert.SerializeObject(payload);
                                HttpContent httpContent = new StringContent(requestJson, Encoding.UTF8, "application/json");
                                content = await (await httpClient.PostAsync(url, httpContent)).Content.ReadAsStringAsync();
                                JObject jObject = JsonConvert.DeserializeObject<JObject>(content);
                                // Only resultCode "1" counts as success. Any other code is turned
                                // into an exception carrying resultContent, so it goes through the
                                // same failure path as a network error.
                                if ("1".Equals(jObject.Value<string>("resultCode")))
                                {
                                    successCount++;
                                }
                                else
                                {
                                    throw new Exception(jObject.Value<string>("resultContent"));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        WdWinUtils.Alert("请求失败:" + ex.Message + "\n请提交给厂家.\n请求地址：" + url, "错误");
                        // patientId is still null if the payload build failed, so the line then
                        // starts with an empty id.
                        failureText = failureText + patientId + ":" + ex.Message + "\n";
                    }
                    finally
                    {
                        // Runs for skipped, successful and failed records alike. requestJson and
                        // content are null for a skipped record, or when a failure happened before
                        // they were set.
                        YBLogger.Log(ID, url, requestJson, content);
                    }
                }
                // The summary alert appears only if at least one record failed. For example, with
                // 5 records, 3 successes and 1 ignored, 3 + 1 ≠ 5, so the failure text is shown.
                // With 4 successes and 1 ignored, the totals go to OnShowMessageEvent instead.
                if (count != successCount + ignoreTotal)
                {
                    WdWinUtils.Alert(string.Format("失败信息：{0}\n忽略{1}条", failureText, ignoreTotal), "提示");
                }
                else
                {
                    this.OnShowMessageEvent?.Invoke("总条数:" + count + "\n成功条数:" + successCount + "\n忽略条数:" + ignoreTotal + "\n");
                }
            }
            catch (Exception ex2)
            {
                WdWinUtils.Alert("处理失败：" + ex2.Message, "提示");
            }
            finally
            {
                // Hides the loading indicator on every exit path, including the early return when
                // the host returns no usable data.
                this.Fragment?.Loading?.Hide();
            }
        }

        /// <summary>
        /// Fills the dictionary from CaseInfo in place and returns it, so the caller sends CaseInfo
        /// itself with extra keys added. CaseInfo must hold SIUPLOAD_ID and CREATE_TIME, because
        /// both are read by key here.
        /// </summary>
        private IDictionary<string, object> BuildUploadData(YBUploadCostDetail data)
        {
            IDictionary<string, object> dictionary = data.CaseInfo;
            dictionary["ORG_NAME"] = RenneZa.His.Common.His.his.PointOrgName;
            dictionary["ORG_CODE"] = RenneZa.His.Common.His.his.PointOrgCode;
            // uploadId prefixes the fee and patient-key identifiers below, so they can be traced
            // back to this upload.
            string uploadId = dictionary["SIUPLOAD_ID"].ToString();
            List<Dictionary<string, object>> diagInfoList = new List<Dictionary<string, object>>();
            bool mainFlag = false;
            foreach (YBDiagnosis diagnose in data.Diagnoses)
            {
                string mainFlagValue = "0";
                // Only the first diagnosis whose type is "01" or "1" is marked main. For example,
                // types "02", "01", "1" give MAIN_FLAG "0", "1", "0". If no diagnosis matches,
                // none is marked.
                if (!mainFlag && ("01".Equals(diagnose.Type) || "1".Equals(diagnose.Type)))
                {
                    mainFlagValue = "1";
                    mainFlag = true;
                }
                diagInfoList.Add(new Dictionary<string, object>
                {
                    { "DIAG_ID", diagnose.Id },
                    { "DIAG_TYP", diagnose.Type },
                    { "MAIN_FLAG", mainFlagValue },
                    { "DIAG_CODE", diagnose.ICDCode },
                    { "DIAG_NAME", diagnose.Name },
                    { "CREATE_TIME", diagnose.Date.ToString("yyyy-MM-dd HH:mm:ss") }
                });
            }
            dictionary["DiagInfo"] = diagInfoList;
            List<Dictionary<string, object>> operInfoList = new List<Dictionary<string, object>>();
            // The same flag is reset and captured by the lambda, so the first surgery in list
            // order gets OPER_CODE "1" and all later ones get "0".
            mainFlag = false;
            data.Surgeries.ForEach(delegate (YBSurgery surgery)
            {
                string operCode = "0";
                if (!mainFlag)
                {
                    operCode = "1";
                    mainFlag = true;
                }
                operInfoList.Add(new Dictionary<string, object>
                {
                    {
                        "OPER_ID",
                        surgery.Id
                    },
                    {
                        "OPER_CODE",
                        operCode
                    },
                    {
                        "OPER_NAME",
                        surgery.Name
                    },
                    {
                        "OPER_LVLCODE",
                        surgery.Code
                    },
                    {
                        "OPER_DATE",
                        surgery.Begin?.ToString("yyyy-MM-dd HH:mm:ss")
                    },
                    {
                        "CREATE_TIME",
                        surgery.Date.ToString("yyyy-MM-dd HH:mm:ss")
                    }
                });
            });
            dictionary["OperInfo"] = operInfoList;
            List<Dictionary<string, object>> feeInfoList = new List<Dictionary<string, object>>();
            // Cost items are dynamic, so their member names are resolved only at run time. A
            // missing member throws, and the whole record is reported as failed.
            foreach (dynamic costItem in data.CostList)
            {
                feeInfoList.Add(new Dictionary<string, object>
                {
                    {
                        "SAVEPICKUPPEOPLEBACK_ID",
                        uploadId + "=" + costItem.PRICECHARGE_ID
                    },
                    {
                        "PRICECHARGE_ID",
                        costItem.PRICECHARGE_ID
                    },
                    {
                        "HOSP_RECIPE_NO",
                        costItem.RECIPE_NO
                    },
                    {
                        "HOSP_RECIPE_SEQNO",
                        costItem.SEQUENCE_NO
                    },
                    {
                        "MED_INVENTORY_DETAIL_ID",
                        costItem.CDORG_BIZ_OPTLOG_ID
                    },
                    {
                        "HOSP_ITEMSETLNORMID",
                        costItem.HOSP_ITEMSETLNORMID
                    },
                    {
                        "STND_ITEMCATG",
                        costItem.ITEM_TYPE
                    },
                    {
                        "CREATE_TIME",
                        dictionary["CREATE_TIME"]
                    }
                });
            }
            dictionary["ZyFeeinfoList"] = feeInfoList;
            List<Dictionary<string, object>> patientKeyList = new List<Dictionary<string, object>>();
            // Find returns null when no property has this name, and reading Value then throws. The
            // value is expected to be a JSON array of objects with CodeDicName and ItemValue.
            string ybNumber = data.ZyYBJieSuanProperties.Find((YbZyJsxx02 p) => "医保结算信息".Equals(p.Name)).Value;
            if (!string.IsNullOrEmpty(ybNumber))
            {
                // Translates CodeDicName into a register type code. Several source codes share one
                // target, for example "501" and "503" both give "01".
                Dictionary<string, string> registerTypeCodes = new Dictionary<string, string>
                {
                    { "501", "01" },
                    { "502", "69" },
                    { "503", "01" },
                    { "504", "05" },
                    { "505", "07" },
                    { "506", "04" },
                    { "507", "05" },
                    { "508", "02" }
                };
                // Holds a name for every code that registerTypeCodes can produce, so the name
                // lookup below finds its key.
                Dictionary<string, string> registerTypeNames = new Dictionary<string, string>
                {
                    { "01", "别院-凭医社证就医" },
                    { "05", "异地-无跨省异地医保人员备案信息就医" },
                    { "07", "别院-凭医保证就医" },
                    { "04", "异地-跨省异地医保人员备案信息就医" },
                    { "69", "免费身份" },
                    { "02", "别院-凭社区卡就医" }
                };
                foreach (JToken item in JsonConvert.DeserializeObject<JArray>(ybNumber))
                {
                    string key = item.Value<string>("CodeDicName");
                    // Entries whose CodeDicName is not in the table are skipped. For example, an
                    // entry with "502" and ItemValue "X" gives PATIENT_KEY uploadId + "=69", the
                    // name "免费身份" and ITEM_VALUE "X".
                    if (registerTypeCodes.ContainsKey(key))
                    {
                        string itemValue = item.Value<string>("ItemValue");
                        string registerTypeCode = registerTypeCodes[key];
                        patientKeyList.Add(new Dictionary<string, object>
                        {
                            {
                                "PATIENT_KEY",
                                uploadId + "=" + registerTypeCode
                            },
                            {
                                "REGISTER_TYPECODE",
                                registerTypeCode
                            },
                            {
                                "REGISTER_TYPENAME",
                                registerTypeNames[registerTypeCode]
                            },
                            {
                                "ITEM_VALUE",
                                itemValue
                            },
                            {
                                "CREATE_TIME",
                                dictionary["CREATE_TIME"]
                            }
                        });
                    }
                }
            }
            dictionary["ZyPatkeyList"] = patientKeyList;
            return dictionary;
        }

        /// <summary>
        /// Asks the host for the patient payload, posts it to the endpoint named by obj, and opens
        /// the returned page URL. An empty command parameter does nothing.
        /// </summary>
        private async void OnShowYxDipCommand(object obj)
        {
            if (string.IsNullOrEmpty(obj?.ToString()))
            {
                return;
            }
            object requestPayload = await this.OnGetRequestDataEvent(this, null);
            // IsIgnore returns false for a null payload, so a null payload is still posted.
            if (IsIgnore(requestPayload as IDictionary<string, object>))
            {
                WdWinUtils.Alert("该人员不是医保人员，无法查看", "提示");
                return;
            }
            string requestUrl = this.Api + ApiMap[obj.ToString()];
            string requestData = null;
            string responseText = null;
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    requestData = JsonConvert.SerializeObject(requestPayload);
                    HttpContent content = new StringContent(requestData, Encoding.UTF8, "application/json");
                    // Blocks on .Result inside the async handler, so the UI thread waits for the
                    // response.
                    responseText = httpClient.PostAsync(requestUrl, content).Result.Content.ReadAsStringAsync().Result;
                    JObject jObject = JsonConvert.DeserializeObject<JObject>(responseText);
                    if ("1".Equals(jObject.Value<string>("resultCode")))
                    {
                        // Expects resultContent to be an object that carries a url field. If
                        // resultContent is missing, the null check below raises "地址为空".
                        string pageUrl = jObject.GetValue("resultContent")?.Value<string>("url");
                        if (string.IsNullOrEmpty(pageUrl))
                        {
                            throw new Exception("地址为空");
                        }
                        // Only absolute http or https addresses are passed to Process.Start.
                        // Anything else is reported as "地址无效".
                        if (!Uri.TryCreate(pageUrl, UriKind.Absolute, out Uri pageUri) || (pageUri.Scheme != Uri.UriSchemeHttp && pageUri.Scheme != Uri.UriSchemeHttps))
                        {
                            throw new Exception("地址无效");
                        }
                        // The browser is opened only when ShowModel is empty, "0" or "01". With
                        // any other ShowModel, a successful response ends without action.
                        if (string.IsNullOrEmpty(this.ShowModel) || "0".Equals(this.ShowModel) || "01".Equals(this.ShowModel))
                        {
                            try
                            {
                                Process.Start(pageUrl);
                            }
                            catch (Exception ex)
                            {
                                WdWinUtils.Alert("操作失败：" + ex.Message, "提示");
                            }
                        }
                        return;
                    }
                    // Reached only when resultCode is not "1". The service's message becomes the
                    // alert text.
                    throw new Exception(jObject.Value<string>("resultContent"));
                }
            }
            catch (Exception ex2)
            {
                WdWinUtils.Alert("请求失败:" + ex2.Message + "\n请提交给厂家.\n请求地址：" + requestUrl, "错误");
            }
            finally
            {
                // Logs the exchange on every path after the IsIgnore check, with null request or
                // response text if it failed before they were set.
                YBLogger.Log(ID, requestUrl, requestData, responseText);
            }
        }

        /// <summary>
        /// Supplies the single-patient payload for ShowYxDipCommand. It is called with a null
        /// parameter.
        /// </summary>
        public GetRequestDataHandle OnGetRequestDataEvent { get; set; }

        /// <summary>
        /// Supplies the records to upload. It is called with the endpoint key as the parameter, and
        /// it must return a YBUploadCostDetail or a list of them.
        /// </summary>
        public GetRequestDataHandle OnGetUploadDataEvent { get; set; }

        /// <summary>
        /// Receives the summary text when no upload failed. A null handler is skipped.
        /// </summary>
        public ShowMessageHandle OnShowMessageEvent { get; set; }

        private Fragment Fragment { get; set; }

        private string Api { get; set; }

        private string AuthCode { get; set; }

        private string ShowModel { get; set; }

        public string OrgToken { get; set; }

        /// <summary>
        /// Stored by name in the base view model's value store. It is set by Init from the
        /// configuration.
        /// </summary>
        public bool IsEnable
        {
            get
            {
                return GetBool("IsEnable");
            }
            set
            {
                this.SetValue(value, "IsEnable");
            }
        }

        public ICommand CopyYxDipAuthCommand
        {
            get
            {
                return (ICommand)GetValue("CopyYxDipAuthCommand");
            }
            set
            {
                this.SetValue(value, "CopyYxDipAuthCommand");
            }
        }

        public ICommand ShowYxDipCommand
        {
            get
            {
                return (ICommand)GetValue("ShowYxDipCommand");
            }
            set
            {
                this.SetValue(value, "ShowYxDipCommand");
            }
        }

        public ICommand UploadComannd
        {
            get
            {
                return (ICommand)GetValue("UploadComannd");
            }
            set
            {
                this.SetValue(value, "UploadComannd");
            }
        }

        /// <summary>
        /// The host returns the data asynchronously, so the command handlers await it before
        /// building any request.
        /// </summary>
        public delegate Task<object> GetRequestDataHandle(YxDipApi send, object param);

        public delegate void ShowMessageHandle(string message);

        /// <summary>
        /// Fetches the single case record for a registration from the internal service.
        /// </summary>
        public static async Task<object> GetHomeInfo(string hospCode, string registerId)
        {
            return (await ServiceRequestV2.Get("ybclient/dip/ybhomeinfo").Arg("registerId", registerId).Arg("hospCode", hospCode).RequestAsync("").ConfigureAwait(continueOnCapturedContext: true)).One();
        }

        /// <summary>
        /// Returns the patient's diagnoses from the internal service as a list of dynamic objects.
        /// </summary>
        public static async Task<List<object>> GetDiagList(long patientId)
        {
            return (await ServiceRequestV2.Get("ybclient/dip/getdiaglist").Arg("patientId", patientId).RequestAsync("").ConfigureAwait(continueOnCapturedContext: true)).Dynamics(false);
        }

        public static async Task<List<object>> GetSurgeryList(long patientId)
        {
            return (await ServiceRequestV2.Get("ybclient/dip/getsurgerylist").Arg("patientId", patientId).RequestAsync("").ConfigureAwait(continueOnCapturedContext: true)).Dynamics(false);
        }
        /// <summary>
        /// Fetches the cost data for a registration, keyed the same way as GetHomeInfo.
        /// </summary>
        public static async Task<object> GetCostInfo(string hospCode, string registerId)
        {
            return (await ServiceRequestV2.Get("ybclient/dip/ybhomecostlist").Arg("registerId", registerId).Arg("hospCode", hospCode).RequestAsync("").ConfigureAwait(continueOnCapturedContext: true)).One();
        }

        /// <summary>
        /// Returns true only when PAT_TYPE is the string "1" and SPECIAL_CODE is present and is not
        /// "N". The comparison uses object equality, so a numeric PAT_TYPE of 1 does not match "1".
        /// </summary>
        public static bool IsIgnore(IDictionary<string, object> patient)
        {
            if (patient == null)
            {
                return false;
            }
            if (!patient.ContainsKey("PAT_TYPE") || !"1".Equals(patient["PAT_TYPE"]))
            {
                return false;
            }
            // Concat turns a null SPECIAL_CODE into "", so a null value does not equal "N" and the
            // patient is ignored. For example, PAT_TYPE "1" with SPECIAL_CODE null gives true, and
            // with SPECIAL_CODE "N" gives false.
            if (!patient.ContainsKey("SPECIAL_CODE") || "N".Equals(string.Concat(patient["SPECIAL_CODE"]?.ToString(), "")))
            {
                return false;
            }
            return true;
        }
    }
}
