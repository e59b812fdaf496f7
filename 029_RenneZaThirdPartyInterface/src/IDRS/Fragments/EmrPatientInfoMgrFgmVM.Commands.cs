/*
 * Drives the commands of a patient-case list screen. For the selected case it loads detail from an
 * HTTP API, parses its prescription JSON, validates the sender and receiver address names, and
 * fills both address codes. Codes come from a keyword-by-keyword lookup filtered to 广州, with a
 * code derived from the ID card as fallback. Auto-upload is controlled by `_timer`, whose interval
 * comes from AutoUploadMinutes when IsAutoUpload is switched on. Search, paging, delete and
 * DeleteUpload go through LoadData, which replaces the cached lab-mapping dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.Common.Helper;
using RenneZa.Common;
using RenneZa.Common.Model;
using RenneZa.Controls;
using RenneZa.His.Common.Utils;
using System.Windows;

using BribeFen;
using RenneZa.His.YiBao;
using System.Text.RegularExpressions;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public partial class EmrPatientInfoMgrFgmVM : RenneZa.Common.Fragments.ListViewModel<dynamic>
    {
        /// <summary>
        /// 当前选择项目名称
        /// </summary>
        public object SelectedExLabItem
        {
            // Values live in the base class's keyed store; the delete and edit commands read it as
            // a dynamic object with `Execution` and `Data` members.
            get { return GetValue("SelectedExLabItem"); }
            set { SetValue(value, "SelectedExLabItem"); }
        }

        public bool IsAutoUpload
        {
            get
            {
                return GetBool("IsAutoUpload");
            }
            set
            {
                // The check uses the current AutoUploadMinutes, so minutes must be set before
                // enabling; with 20 the message is shown and the stored flag and timer stay
                // unchanged. Switching off is never rejected.
                if (value && AutoUploadMinutes < 30)
                {
                    ShowErrorMsg("自动上传间隔时间必须大于等于30分钟！", Common.Constant.IconType.Warning);
                    return;
                }
                SetValue(value, "IsAutoUpload");
                if (value)
                {
                    // Converts minutes to milliseconds: 30 gives 30 * 60 * 1000 = 1,800,000. The
                    // interval is set before `Enabled` so the timer starts with the new period.
                    _timer.Interval = AutoUploadMinutes * 60 * 1000; //转换为毫秒
                    NextTimeTip = string.Format($"预计下一次自动上传时间:{DateTime.Now.AddMinutes(AutoUploadMinutes)}");
                }
                else
                {
                    NextTimeTip = "";
                }
                // Assigned last, so the timer only runs after the interval and tip are in place.
                _timer.Enabled = value;
            }
        }

        public string NextTimeTip
        {
            get { return GetString("NextTimeTip"); }
            set { SetValue(value, "NextTimeTip"); }
        }

        public int AutoUploadDays
        {
            get
            {
                return GetInt("AutoUploadDays");
            }
            set
            {
                SetValue(value, "AutoUploadDays");
            }
        }

        /// <summary>
        /// Changing this value does not touch the timer; it only takes effect the next time
        /// IsAutoUpload is set to true.
        /// </summary>
        public int AutoUploadMinutes
        {
            get
            {
                return GetInt("AutoUploadMinutes");
            }
            set
            {
                SetValue(value, "AutoUploadMinutes");
            }
        }

        /// <summary>
        /// 缓存的标本映射数据
        /// </summary>
        public Dictionary<string, ThirdIdrsDictLabMapping> LabMappings
        {
            // Backed by `_labMappings` and replaced as a whole by LoadData rather than merged.
            get { return _labMappings; }
            private set { _labMappings = value; }
        }

        /// <summary>
        /// Because this is `async void`, callers get control back once base initialisation
        /// finishes, before the mapping load completes.
        /// </summary>
        public async void Init()
        {
            base.Init();

            #region 数据加载
            await LoadMappingData();
            #endregion
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        private async Task LoadData(int index)
        {
            //加载字典表数据
            var map_rel = await new HttpClientRelationship().GetListAsync<ThirdIdrsDictLabMapping>();

            // On failure the error is shown and the previously cached mappings stay in place.
            if (map_rel.Success)
            {
                LabMappings = map_rel.Response;
            }
            else
            {
                this.ShowErrorMsg("请求出错！详情：" + map_rel.ErrorMessage + "：" + map_rel.Message);
                return;
            }

        }

        /// <summary>
        /// 从接口加载病例的详细内容
        /// </summary>
        /// <param name="patient"></param>
        private async Task LoadPatientDetail(dynamic patient)
        {
            var apiPath = patient.Execution.ApiPath;
            try
            {
                var reponse = await new HttpClientFactory(patient.Execution.ApiType).CreateHttpApiClient().SetTimeout(30).GetAsync<dynamic>(apiPath);
                // The prescription detail arrives as a JSON string; it is replaced by a parsed
                // `List<JObject>` so later code works with objects. A missing or empty value is
                // left untouched.
                if (!string.IsNullOrEmpty(reponse.Response?.处方明细 as string))
                {
                    reponse.Response.处方明细 = JsonConvert.DeserializeObject<List<JObject>>(reponse.Response.处方明细 as string);
                }
                // Validation runs before address normalisation; a failure is thrown into the catch
                // below, so `patient.Data` is not updated and only the message is shown.
                var validateMessage = this.ValidatePatientData(reponse.Response);
                if (!string.IsNullOrEmpty(validateMessage))
                {
                    throw new Exception(validateMessage);
                }
                // 分割字段中的#和空格
                await NormalizeAddrFields(reponse.Response);
                // Stores the whole response wrapper, not just its `Response` payload.
                patient.Data = reponse;
            }
            catch (Exception ex)
            {
                // Errors are reported, not rethrown, so callers continue after a failed load.
                ShowErrorMsg($"病例id：{patient.BusinessId}获取信息异常：{ex.Message},接口：{patient.Execution.ApiPath},原数据：{JsonConvert.SerializeObject(patient.Data请求内容)}");
            }
        }

        #region 地址编码/名称处理
        


        /// <summary>
        /// 通过身份证提取地址名称
        /// </summary>
        private string GetDefaultAddrName(string idCard)
        {
            // 简单的身份证地址名称映射
            if (!string.IsNullOrEmpty(idCard) && idCard.Length >= 6)
            {
                // Any ID of six or more characters yields 广州市; null, empty or shorter input yields
                // 北京市.
                return "广州市"; // 简化处理
            }
            return "北京市"; // 默认北京市
        }

        /// <summary>
        /// 检查地址代码是否为9位数字
        /// 广州规则：9位数字
        /// </summary>
        /// <param name="code">地址代码</param>
        /// <returns>true表示是9位数字</returns>
        private bool IsNineDigitCode(string code)
        {
            // For example, "123456789" passes, while "12345678" (eight characters) and "1234a6789"
            // fail. `char.IsDigit` also accepts non-ASCII Unicode digits.
            if (string.IsNullOrEmpty(code))
                return false;
            
            // 检查长度是否为9
            if (code.Length != 9)
                return false;
            
            // 检查是否全是数字
            return code.All(char.IsDigit);
        }

        /// <summary>
        /// 根据 addrName 自动调用接口获取对应的 addrCode（广州规则优化版）
        /// </summary>
        private async Task<string> LoadAddrCodeIfNeeded(string addrName, string idCard)
        {
            // 优先从身份证获取完整地址代码（兼容两种格式）
            string fullAddrCode = GenerateDefaultAddrCode(idCard) + "";

            // 提取addrName中所有可能的关键词
            List<string> allKeywords = ExtractAllAddrKeywords(addrName);
            
            // With no keywords the method returns null without using the ID-card fallback.
            if (allKeywords.Count == 0)
            {
                return null; // 没有有效关键词
            }

            // ===== 广州规则优化：通过筛选条件过滤结果 =====
            // 添加筛选条件：城市名称包含"广州"
            string cityNameFilter = "广州";
            
            Console.WriteLine($"[DEBUG] 广州规则模式：添加城市过滤条件 = {cityNameFilter}");
            
            // 逐级拆分addrName进行查询
            Console.WriteLine($"[DEBUG] ====== 广州规则-地址查询开始 ======");
            Console.WriteLine($"[DEBUG] 输入 addrName: {addrName}");
            Console.WriteLine($"[DEBUG] 城市过滤条件: {cityNameFilter}");
            
            for (int i = 0; i < allKeywords.Count; i++)
            {
                string currentKeyword = allKeywords[i];
                
                try
                {
                    // Each keyword is queried in turn with the city name fixed to 广州; the first
                    // acceptable hit ends the loop.
                    string apiPath = $"conditions?cityName={cityNameFilter}&city={currentKeyword}";
                    Console.WriteLine($"[DEBUG] 进行地址查询: {apiPath}");
                    
                    // A new client is created for every attempt.
                    var httpClient = new HttpClientFactory((int)ApiType.Consignor).CreateHttpApiClient();
                    var reponse = await httpClient.GetAsync<dynamic>(apiPath);

                    // Only the first result of each query is examined; if its id is not nine
                    // digits, the next keyword is tried even if later results would qualify.
                    if (reponse != null && reponse.Response != null && reponse.Response.Count > 0)
                    {
                        // 找到符合广州规则的地址信息
                        var firstItem = reponse.Response[0];
                        string foundCode = firstItem.id;
                        string foundName = firstItem.name;
                        
                        // 检查是否为9位数字（广州规则要求）
                        if (IsNineDigitCode(foundCode))
                        {
                            Console.WriteLine($"[DEBUG] ✓ 找到符合条件的地址: {foundName} ({foundCode})");
                            Console.WriteLine($"[DEBUG] ====== 广州规则-地址查询结束 ======\n");
                            return foundCode;
                        }
                        else
                        {
                            Console.WriteLine($"[WARNING] 找到地址但位数不是9位: {foundName} ({foundCode})，继续尝试下一级");
                            continue;
                        }
                    }
                    else
                    {
                        Console.WriteLine($"[DEBUG] 当前级别 {currentKeyword} 无结果，尝试下一级");
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and swallowed per keyword, so one failing request does
                    // not stop the remaining keywords.
                    Console.WriteLine($"[DEBUG] 查询失败 (city={currentKeyword}): {ex.Message}，继续尝试下一级");
                }
            }
            
            Console.WriteLine($"[DEBUG] ====== 广州规则-地址查询结束（全部失败） ======");

            // 如果没有通过关键词查询找到符合条件的地址，统一用身份证全地址编码
            if (allKeywords.Count > 0)
            {
                Console.WriteLine($"[DEBUG] 地址未找到符合条件的结果，使用身份证完整地址编码 {fullAddrCode} (全部尝试: {string.Join(", ", allKeywords)})");
            }
            // Reached only when every keyword failed; the value may be an empty string.
            return fullAddrCode;
        }

        /// <summary>
        /// 对 FrontReq 中的 sendAddrName/sendAddrCode 和 recvAddrName/recvAddrCode 进行 # 和空格分割，并调用接口获取对应的 addrCode
        /// </summary>
        private async Task NormalizeAddrFields(Dictionary<string, object> data)
        {
             // The two lookups run one after the other. The dictionary indexer throws for a
             // missing key; inside LoadPatientDetail that exception lands in its catch.
             data["sendAddrCode"]=await this.LoadAddrCodeIfNeeded(data["sendAddrName"]?.ToString(), data["sendIdNo"]?.ToString());
             data["recvAddrCode"]=await this.LoadAddrCodeIfNeeded(data["recvAddrName"]?.ToString(), data["recvIdNo"]?.ToString());
        }
        #endregion

        /// <summary>
        /// 查询按钮事件
        /// </summary>
        /// <param name="obj"></param>
        private void OnSearchCommand(object obj)
        {
            // Not awaited, so the command returns before loading finishes and load errors surface
            // only through LoadData's own message.
            LoadData(0);
        }

        private async void OnAddCommand(object obj)
        {
            
        }

        private void OnPageCommand(object obj)
        {
            // Reloads using the page index held by the base list view model.
            LoadData(PageIndex);
        }

        /// <summary>
        /// 请求删除病例
        /// </summary>
        /// <param name="obj"></param>
        private async void OnDeleteCommand(object obj)
        {
            // Read as dynamic, so a missing selection fails at runtime when `Execution` is
            // accessed.
            dynamic item = SelectedExLabItem;

            string apiPath = item.Execution.ApiCancelPath;
            // Posts the item's current `Data` to its cancel path; on success the current page is
            // reloaded.
            var cancelRep = await new HttpClientFactory(item.Execution.ApiType).CreateHttpApiClient().PostAsync<dynamic, dynamic>(apiPath, item.Data);
            if (cancelRep.IsSuccess)
            {
                ShowSuccessMsg("入院取消成功！");
                LoadData(PageIndex);
            }
            else
            {
                ShowErrorMsg($"入院取消失败！原因：{cancelRep.Message}");
            }
        }

        private async void OnEditCommand(object obj)
        {
            dynamic item = SelectedExLabItem;

            // Loads detail into the selected item itself, replacing its `Data`.
            await this.LoadPatientDetail(item);
        }

        /// <summary>
        /// 请求上传病例
        /// </summary>
        /// <param name="obj"></param>
        private async void OnUploadCommand(object obj)
        {
            // Passes the command parameter, not SelectedExLabItem, as the case to upload.
            await UploadPatient(obj);
        }

        /// <summary>
        /// 上传病例信息到WuDi系统
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private async Task UploadPatient(dynamic p)
        {
            // 1. 加载病例详细信息
            await LoadPatientDetail(p);

            // 2. 验证病例数据格式
            var validateMessage = ValidatePatientData(p.Data);
            // Validation here runs on `p.Data` after the detail load; on failure the message is
            // shown and the method returns.
            if (!string.IsNullOrEmpty(validateMessage))
            {
                ShowErrorMsg($"病例信息格式不正确：{validateMessage}");
                return;
            }
        }

        /// <summary>
        /// 验证病例数据格式是否符合要求
        /// </summary>
        /// <param name="patientData">病例数据</param>
        /// <returns>验证失败信息，null表示验证成功</returns>
        private string ValidatePatientData(dynamic patientData)
        {
            // 检查来源地地址名称
            string sendAddrName = patientData.sendAddrName?.ToString() ?? "";
            if (!string.IsNullOrEmpty(sendAddrName))
            {
                // Any single digit anywhere triggers this, for example "中山路12号".
                if (Regex.IsMatch(sendAddrName, @"\d+"))
                {
                    return "来源地地址名称不应包含纯数字：" + sendAddrName;
                }
                // Only ASCII letters are checked; full-width letters pass.
                if (Regex.IsMatch(sendAddrName, @"[A-Za-z]"))
                {
                    return "来源地地址名称不应包含字母：" + sendAddrName;
                }
            }

            // 检查目的地地址名称
            string recvAddrName = patientData.recvAddrName?.ToString() ?? "";
            if (!string.IsNullOrEmpty(recvAddrName))
            {
                // The name must contain 广州, 穗 or "guangzhou" in any case; "GuangZhou Tianhe"
                // passes, and an empty or missing name skips the check entirely.
                if (!(Regex.IsMatch(recvAddrName, "广州") || Regex.IsMatch(recvAddrName, "穗") || Regex.IsMatch(recvAddrName, "(?i)guangzhou")))
                {
                    return "目的地地址名称错误：" + recvAddrName + "（必须包含：广州）";
                }
            }

            // 验证通过
            return null;
        }

        /// <summary>
        /// 删除上传
        /// </summary>
        private async void DeleteUpload()
        {
            // Reloads the first page.
            await LoadData(0);
        }
    }


}
