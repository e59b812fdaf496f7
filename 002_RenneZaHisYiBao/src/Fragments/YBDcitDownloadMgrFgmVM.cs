/*
 * View model for a screen that picks an insurance type and a catalogue type, shows the stored
 * catalogue rows, pulls fresh catalogue data from the insurance service and saves it, and exports
 * the shown grid to Excel. Init must run first: it builds the insurance-type options from the API
 * and the fixed download-type options, selects "hospital" and loads it. Every bound property is
 * stored by name through the base class GetValue/SetValue, and the commands read the current
 * selections from there. LoadData routes on the download type to one of four list properties.
 * DownloadCommand calls the service off the UI thread, then deserializes and submits the JSON, and
 * ExportCommand writes the matching grid of Fragment.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 下载目录管理
    /// </summary>
    public class YBDcitDownloadMgrFgmVM : RenneZa.Common.Fragments.ListViewModel<object>
    {
        /// <summary>
        /// The view that owns the grids; ExportCommand reads its grids, and when this is null an
        /// export does nothing.
        /// </summary>
        public RenneZa.His.YiBao.Fragments.YBDcitDownloadMgrFgm Fragment { get; set; }

        /// <summary>
        /// 医保类型字典
        /// </summary>
        public Dictionary<object, object> YBTypeMap { get => (Dictionary<object, object>)GetValue("YBTypeMap"); set => SetValue(value, "YBTypeMap"); }
        /// <summary>
        /// 医保类型
        /// </summary>
        public string YBType { get => GetString("YBType"); set => SetValue(value, "YBType"); }

        /// <summary>
        /// 下载类型字典
        /// </summary>
        public Dictionary<object, object> YBDownloadTypeDict { get => (Dictionary<object, object>)GetValue("YBDownloadTypeDict"); set => SetValue(value, "YBDownloadTypeDict"); }
        /// <summary>
        /// 下载类型
        /// </summary>
        public string YBDownloadType { get => GetString("YBDownloadType"); set => SetValue(value, "YBDownloadType"); }

        /// <summary>
        /// 检索关键字
        /// </summary>
        public string Keyword { get => GetString("Keyword"); set => SetValue(value, "Keyword"); }

        /// <summary>
        /// 国家医院目录
        /// </summary>
        public List<RenneZa.His.Models.Db.YbCountryHospital> CountryHospitalList { get => (List<RenneZa.His.Models.Db.YbCountryHospital>)GetValue("CountryHospitalList"); set => SetValue(value, "CountryHospitalList"); }
        public dynamic CountryHospitaMapping { get => GetValue("CountryHospitaMapping"); set => SetValue(value, "CountryHospitaMapping"); }

        /// <summary>
        /// 国家医生目录
        /// </summary>
        public List<RenneZa.His.Models.Db.YbCountryDoctor> CountryDoctorList { get => (List<RenneZa.His.Models.Db.YbCountryDoctor>)GetValue("CountryDoctorList"); set => SetValue(value, "CountryDoctorList"); }
        public dynamic CountryDoctorMapping { get => GetValue("CountryDoctorMapping"); set => SetValue(value, "CountryDoctorMapping"); }

        /// <summary>
        /// 国家护士目录
        /// </summary>
        public List<RenneZa.His.Models.Db.YbCountryDoctor> CountryNurseList { get => (List<RenneZa.His.Models.Db.YbCountryDoctor>)GetValue("CountryNurseList"); set => SetValue(value, "CountryNurseList"); }
        public dynamic CountryNurseMapping { get => GetValue("CountryNurseMapping"); set => SetValue(value, "CountryNurseMapping"); }

        /// <summary>
        /// 医保字典
        /// </summary>
        public List<RenneZa.His.Models.Db.YbDict> MatchDictList { get => (List<RenneZa.His.Models.Db.YbDict>)GetValue("MatchDictList"); set => SetValue(value, "MatchDictList"); }
        public dynamic MatchDictMapping { get => GetValue("MatchDictMapping"); set => SetValue(value, "MatchDictMapping"); }

        /// <summary>
        /// 初始化
        /// </summary>
        public async void Init()
        {
            try
            {
                // A null or empty map ends Init here after the alert, so no download types are set
                // and nothing is loaded.
                var m = await RenneZa.Api.V2.His.Api.YbDictSubApi.GetMap();
                if (m == null || m.Count == 0)
                {
                    RenneZa.His.Common.WdWinUtils.Alert("医保定点配置未初始化,请添加前置机里的医保定点配置【hospital_code/his_code】", "提示");
                    return;
                }
                var ybTypeMap = new Dictionary<object, object>();
                // The empty key is added first as the placeholder entry, so a YBType of "" means
                // nothing is chosen, and DownloadCommand rejects it.
                ybTypeMap[""] = "请选择";
                foreach (var item in m)
                {
                    ybTypeMap[item.Key] = item.Value;
                }
                YBTypeMap = ybTypeMap;
                YBType = "";

                // These keys are the strings that LoadData, DownloadCommand and ExportCommand
                // compare against. "hosptial_detail" has no case in LoadData, so it falls to the
                // hospital branch there. It matches no export branch and no save case.
                var downloadTypeDict = new Dictionary<object, object>
                {
                    { "hospital", "国家医院目录" },
                    { "doctor", "国家医生目录" },
                    { "nurse", "国家护士目录" },
                    { "dict", "医保字典" },
                    { "hosptial_detail", "医院匹配明细" }
                };
                YBDownloadTypeDict = downloadTypeDict;
                YBDownloadType = "hospital";
                // LoadData is async void and is not awaited, so Init's finally block runs before
                // the first load completes.
                LoadData(YBDownloadType);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化失败:" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="loadType"></param>
        private async void LoadData(string loadType)
        {
            // Catches its own exceptions because it is async void; an error there would otherwise
            // escape to the caller's context. Both success and failure are reported through
            // ShowErrorMsg.
            try
            {
                Loading?.Show("正在加载医保数据......");
                string searchKr = "";
                if (!string.IsNullOrWhiteSpace(Keyword))
                {
                    // Wraps the keyword in % on both sides, so "li" becomes "%li%". A blank or
                    // whitespace keyword sends an empty string.
                    searchKr = "%" + Keyword + "%";
                }
                int count = 0;
                switch (loadType)
                {
                    case "doctor":
                        var doctorList = await Api.HisYiBaoApi.ListYbCountryDoctorOrNurse(YBType, false, searchKr);
                        CountryDoctorList = doctorList;
                        // If the API returns null, .Count throws, and the catch block reports it
                        // as a failed query. The same holds for the other branches.
                        count = CountryDoctorList.Count;
                        break;
                    case "nurse":
                        var nurseList = await Api.HisYiBaoApi.ListYbCountryDoctorOrNurse(YBType, true, searchKr);
                        CountryNurseList = nurseList;
                        count = CountryNurseList.Count;
                        break;
                    case "dict":
                        var matchDictList = await Api.HisYiBaoApi.ListYbDict(YBType, searchKr);
                        MatchDictList = matchDictList;
                        count = MatchDictList.Count;
                        break;
                    case "hospital":
                    // The hospital branch is also taken for any unlisted type. The keyword is not
                    // passed to this call.
                    default:
                        CountryHospitalList = await Api.HisYiBaoApi.ListYbCountryHospital(YBType);
                        count = CountryHospitalList.Count;
                        break;
                }
                // ShowErrorMsg is the status channel for success too; the icon type marks it as
                // success.
                ShowErrorMsg($"查询成功,共查询到{count}条数据", RenneZa.Common.Constant.IconType.Success);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("查询失败:" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 下载命令
        /// </summary>
        public System.Windows.Input.ICommand DownloadCommand
        {
            get
            {
                // The getter builds a new command on each access. The handler validates the
                // selections before any loading indicator is shown.
                return new RenneZa.Common.Command.ActionCommand(async delegate (object param)
                {
                    if (string.IsNullOrEmpty(YBType))
                    {
                        ShowErrorMsg("请选择医保类型", RenneZa.Common.Constant.IconType.Error);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(YBDownloadType))
                    {
                        ShowErrorMsg("请选择下载类型", RenneZa.Common.Constant.IconType.Error);
                        return;
                    }

                    try
                    {
                        Loading?.Show("正在从医保下载数据......");
                        var strJson = "";
                        // Task.Run moves the synchronous service call onto the thread pool so the
                        // UI stays responsive. int.Parse requires YBType to be a numeric key, and
                        // a non-numeric key throws inside the task. That exception is rethrown at
                        // the await and ends in the alert below.
                        await Task.Run(() =>
                        {
                            strJson = Service.YBService.New(int.Parse(YBType), true).DownloadMuLu(YBDownloadType);
                        });
                        // An empty or whitespace reply is turned into an exception, so it reaches
                        // the same alert path as a service error.
                        if (string.IsNullOrWhiteSpace(strJson))
                        {
                            throw new Exception("医保返回的数据为空");
                        }
                        Loading?.Show("下载成功,正在保存数据......");
                        // Only the doctor, nurse and dict results are deserialized and submitted
                        // here; other types end after the download. The on-screen list is not
                        // reloaded afterwards.
                        switch (YBDownloadType)
                        {
                            case "hospital":
                                break;
                            case "doctor":
                            case "nurse":
                                // Doctors and nurses share the YbCountryDoctor model. The boolean
                                // is true only for "nurse", which mirrors the flag LoadData passes
                                // to ListYbCountryDoctorOrNurse.
                                await Api.HisYiBaoApi.SumbitCountryDoctor(YBType, string.Equals(YBDownloadType, "nurse"), JsonConvert.DeserializeObject<List<RenneZa.His.Models.Db.YbCountryDoctor>>(strJson));
                                break;
                            case "dict":
                                await Api.HisYiBaoApi.SumbitMatchDict(YBType, JsonConvert.DeserializeObject<List<RenneZa.His.Models.Db.YbDict>>(strJson));
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Download errors appear as a modal alert rather than the status message
                        // that LoadData uses.
                        RenneZa.His.Common.WdWinUtils.Alert(ex.Message, "提示");
                    }
                    finally
                    {
                        Loading?.Hide();
                    }

                }, 500);
            }
        }
        /// <summary>
        /// 搜索命令
        /// </summary>
        public System.Windows.Input.ICommand SearchCommand
        {
            get
            {
                return new RenneZa.Common.Command.ActionCommand(delegate (object param)
                {
                    // Reloads the current download type using the current Keyword and YBType.
                    LoadData(YBDownloadType);
                }, 500);
            }
        }
        /// <summary>
        /// 导出命令
        /// </summary>
        public System.Windows.Input.ICommand ExportCommand
        {
            get
            {
                return new RenneZa.Common.Command.ActionCommand(delegate (object param)
                {
                    try
                    {
                        Loading?.Show("开始正在导出数据......");
                        // Each branch returns early when its list is null or empty; the finally
                        // block still hides the loading indicator. For example, choosing "doctor"
                        // with zero rows exports nothing.
                        if (string.Equals("hospital", YBDownloadType))
                        {
                            if (CountryHospitalList == null || CountryHospitalList.Count == 0)
                                return;
                            if (Fragment != null)
                                Controls.Excel.ExcelExport.ExportExcel(Fragment, Fragment?.dgvData00000, "国家医疗目录");
                        }
                        else if (string.Equals("doctor", YBDownloadType))
                        {
                            if (CountryDoctorList == null || CountryDoctorList.Count == 0)
                                return;
                            if (Fragment != null)
                                Controls.Excel.ExcelExport.ExportExcel(Fragment, Fragment?.dgvData00001, "国家医生目录");
                        }
                        else if (string.Equals("nurse", YBDownloadType))
                        {
                            if (CountryNurseList == null || CountryNurseList.Count == 0)
                                return;
                            if (Fragment != null)
                                Controls.Excel.ExcelExport.ExportExcel(Fragment, Fragment?.dgvData00002, "国家护士目录");
                        }
                        else if (string.Equals("dict", YBDownloadType))
                        {
                            if (MatchDictList == null || MatchDictList.Count == 0)
                                return;
                            if (Fragment != null)
                                Controls.Excel.ExcelExport.ExportExcel(Fragment, Fragment?.dgvData00003, "医保字典");
                        }
                    }
                    catch (Exception ex)
                    {

                        // Export failures are shown as an alert, and the loading indicator is then
                        // hidden by the finally block.
                        RenneZa.His.Common.WdWinUtils.Alert(ex.Message, "提示");
                    }
                    finally
                    {
                        Loading?.Hide();
                    }

                }, 500);
            }
        }
    }
}
