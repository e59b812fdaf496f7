/*
 * Drives a list screen of insurance drug sale records. Commands bound to the view load pages,
 * search uploaded records, check rows for catalogue problems, post temporary tracing codes and
 * upload checked rows. Most commands end by calling LoadData, which re-lists patients for a page,
 * so the grid shows the server's state after each action. Rows are handled as dynamic objects
 * whose members, such as chk, mzOrZy, tracing_code and rid, are resolved at run time, and mzOrZy
 * equal to "mz" selects the outpatient path. UploadXiaoShou is static and takes its rows and an
 * optional progress callback as arguments.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    using His = RenneZa.His.Common.His;

    public partial class DrugListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Toggles the visibility of the 3511 query area. The value lives in the base class's named
        /// value store, read with GetBool and written with SetValue under the property's own name.
        /// </summary>
        public bool IsShow3511Query
        {
            get
            {
                return GetBool(nameof(IsShow3511Query));
            }
            set
            {
                SetValue(value, nameof(IsShow3511Query));
            }
        }

        /// <summary>
        /// Each command getter builds a new ActionCommand on every access, so the lambdas hold no
        /// state between invocations. This one reloads the current page.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return new ActionCommand(async (parm) =>
                {
                    await this.LoadData(this.PageIndex);
                });
            }
        }
        public ICommand UploadCommand
        {
            get
            {
                return new ActionCommand(async (parm) =>
                {
                    // Every record returned by GetList is uploaded under the mzOrZy of the first
                    // record. UploadXiaoShou itself skips rows whose chk is not true.
                    var recs = this.GetList();
                    if (recs.Count == 0)
                    {
                        return;
                    }
                    await UploadXiaoShou(((dynamic)recs[0]).mzOrZy, recs);
                    await this.LoadData(this.PageIndex);
                });
            }
        }
        public ICommand CommandPage
        {
            get
            {
                // The parameter is the target page number as text. A null parameter does nothing,
                // and text that is not an integer makes int.Parse throw a FormatException.
                return new ActionCommand(async (parm) =>
                {
                    if (parm == null)
                    {
                        return;
                    }
                    await LoadData(int.Parse(parm.ToString()));
                });
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new ActionCommand(async (parm) =>
                {
                    await this.LoadPatientCostList(parm);
                    return;
                });
            }
        }

        public ICommand SearchUploadTCCommand
        {
            get
            {
                return new ActionCommand(async (parm) =>
                {
                    await LoadUploadedTCData();
                });
            }
        }
        public ICommand SearchUploadCommand
        {
            get
            {
                return new ActionCommand(async (parm) =>
                {
                    // Filters uploaded sale details to today's date (yyyy-MM-dd), status 1 and the
                    // current patient's register_no. The page that comes back replaces PageData
                    // directly, without going through LoadData.
                    var dict = new Dictionary<string, object>();
                    dict["his_org_code"] = His.his.PointOrgCode;
                    dict["create_time"] = DateTime.Now.ToString("yyyy-MM-dd");
                    dict["status"] = 1;
                    dict["psn_no"] = Patient.register_no;
                    this.PageData = await DrugListViewModel.ListPatientXiaoShouDetail(dict, this.PageSize, this.PageIndex);
                });
            }
        }
        public ICommand Show3511QueryCommand
        {
            get
            {
                return new ActionCommand(async (parm) =>
                {
                    // Flips the flag, so the query area alternates between shown and hidden on
                    // each invocation.
                    this.IsShow3511Query = !this.IsShow3511Query;
                });
            }
        }

        private void Query3511Data()
        {
            // Both dates and the catalogue code are required. If any is missing, an info message
            // is shown and no request is sent.
            if (this.Begin3511 == null || this.End3511 == null || string.IsNullOrEmpty(this.medins_list_codg))
            {
                ShowErrorMsg("查询起始时间，终止时间和医药机构目录编号不能为空。", IconType.Info);
                return;
            }
            var begin = this.Begin3511?.ToString("yyyy-MM-dd");
            var end = this.End3511?.ToString("yyyy-MM-dd");
            var dict = new Dictionary<string, object>();
            dict["fixmedins_code"] = His.his.PointOrgCode;
            dict["medins_list_codg"] = medins_list_codg;
            // Every field in the 3511 request except the organisation, catalogue code, date range
            // and settlement process status is sent as an empty string.
            dict["fixmedins_hilist_id"] = "";
            dict["begndate"] = begin;
            dict["enddate"] = end;
            dict["trdn_flag"] = "";
            dict["psn_no"] = "";
            dict["psn_cert_type"] = "";
            dict["mdtrt_cert_type"] = "";
            dict["certno"] = "";
            dict["medfee_sumamt"] = "";
            dict["psn_name"] = "";
            dict["setl_id"] = "";
            dict["medcasno"] = "";
            dict["insutype"] = "";
            dict["hifp_pay"] = "";
            dict["pool_hifp_pay"] = "";
            dict["acct_pay"] = "";
            dict["setlinfo_fund_pay_sumamt"] = "";
            dict["setl_time"] = "";
            dict["ofsetamt"] = "";
            dict["mdtrtarea_admvs"] = "";
            dict["hifp_type"] = "";
            dict["retr_flags"] = "";
            dict["began_time"] = "";
            dict["end_time"] = "";
            dict["clr_type"] = "";
            dict["clr_way"] = "";
            dict["clr_optins"] = "";
            dict["rsltlist_crte_time"] = "";
            dict["clr_time"] = "";
            dict["balc_psn_invo_no"] = "";
            dict["balc_psn_bill_buc_no"] = "";
            // Maps the three-state vali_flag to a status code: null gives an empty string, true
            // gives "803" and false gives "802".
            dict["setl_proc_stas"] = vali_flag == null ? "" : (vali_flag.Value ? "803" : "802");
            dict["invono"] = "";
            dict["stmt_begndate"] = "";
            dict["stmt_enddate"] = "";
            dict["setl_optins"] = "";
            dict["vali_flag"] = "";
            dict["data_updt_time"] = "";
            try
            {
                // The plug-in interface comes from YBService.New and is cast to RaldaVioYbPlug. A
                // non-empty reply is parsed as a JSON array into Query3511Result. Any exception,
                // including a parse failure, is reported as an info message and leaves
                // Query3511Result unchanged.
                var ret = ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).Query3511Data(dict, "");
                if (!string.IsNullOrEmpty(ret))
                {
                    Query3511Result = JsonConvert.DeserializeObject<JArray>(ret);
                }
                else
                {
                    Query3511Result = null;
                    ShowErrorMsg("未查询到3511数据。", IconType.Info);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("查询3511数据出错: " + ex.Message, IconType.Info);
            }
        }


        public ICommand BindingTracingCodeCommand
        {
            get
            {
                return new ActionCommand(async (parm) =>
                {
                    // An empty selection shows a message and stops here.
                    var recs = this.GetList();
                    if (recs.Count == 0)
                    {
                        ShowErrorMsg("未选择记录。", IconType.Info);
                        return;
                    }
                    int scanedCount = 0;
                    // Counts the records whose scan_tracing_code is exactly true. Any record that
                    // is false, null or missing makes the counts differ.
                    foreach (dynamic rec in recs)
                    {
                        if (rec.scan_tracing_code == true)
                        {
                            scanedCount = scanedCount + 1;
                        }
                    }
                    if (scanedCount != recs.Count)
                    {
                        ShowErrorMsg("未完成扫码。", IconType.Info);
                        return;
                    }
                    // The page is reloaded only when every record has been scanned.
                    await this.LoadData(this.PageIndex);
                });
            }
        }

        public ICommand DeleteTracingCodeCommand
        {
            get
            {
                return new ActionCommand(async (parm) =>
                {
                    // The parameter is the row itself, passed on to the instance LoadTracingCode.
                    var rec = parm;
                    await this.LoadTracingCode(rec);
                });
            }
        }
        public ICommand DeleteSelectTracingCodeCommand
        {
            get
            {
                return new ActionCommand(async (parm) =>
                {
                    var recs = this.GetList();
                    if (recs.Count == 0)
                    {
                        return;
                    }
                    // Only rows with chk == true are processed, one after another, each awaited
                    // before the next. For grid rows every call also reloads the uploaded list.
                    foreach (var rec in recs)
                    {
                        if (((dynamic)rec).chk != true)
                        {
                            continue;
                        }
                        await this.LoadTracingCode(rec);
                    }
                });
            }
        }

        public ICommand ResetYbUploadCommand
        {
            get
            {
                return new ActionCommand(async (parm) =>
                {
                    // The parameter must be a List<object>. Anything else, or an empty list, does
                    // nothing.
                    var recs = parm as List<object>;
                    if (recs == null || recs.Count <= 0)
                    {
                        return;
                    }
                    if (WdWinUtils.AskYesNo("标大病会清除所有已上传医保终端的数据,请及时清除有在平台多次标大病可能确定要继续吗?") != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    // yb_sync_hos_rule returns a JSON list of rule codes for this organisation.
                    // When the listed code is absent, a second confirmation is asked, and
                    // answering anything but Yes stops the command.
                    var f = JsonConvert.DeserializeObject<List<String>>(ServiceClient.GetValue("yb_sync_hos_rule", new
                    {
                        his_org_code = His.his.PointOrgCode
                    }));
                    if (!f.Contains("ybyy_1010088182225362951"))
                    {
                        if (WdWinUtils.AskYesNo("当前配置不允许清除记录，即点击进行确定后，数据还是存在。是要继续吗?") != MessageBoxResult.Yes)
                        {
                            return;
                        }
                    }

                    var zyjzlshs = new List<string>();
                    var mzOrZy = "";
                    // temp holds the previous record's mzOrZy. For example, with [mz, zy] the
                    // second pass has temp "mz" and rec.mzOrZy "zy", so the mixed-records message
                    // is shown and the command returns before LoadPatientCostList. The empty
                    // initial value lets the first record pass.
                    foreach (dynamic rec in recs)
                    {
                        var temp = mzOrZy;
                        mzOrZy = rec.mzOrZy;
                        if (rec.mzOrZy == "mz")
                        {
                            zyjzlshs.Add(rec.sfjzlsh);
                        }
                        else
                        {
                            zyjzlshs.Add(rec.zyjzlsh);
                        }

                        if (rec.mzOrZy != temp && temp != "")
                        {
                            base.ShowErrorMsg("记录中同时存在门诊和住院记录，请将门诊和住院分别上传。", IconType.Info);
                            return;
                        }
                    }
                    await this.LoadPatientCostList(parm);
                    return;
                });
            }
        }

        public ICommand FilterDrugCommand
        {
            get
            {
                return new ActionCommand(async (parm) =>
                {
                    // The first row is taken before the reload, so the page must hold at least one
                    // row. Its inout_no and mzOrZy identify the exclusion list sent with
                    // delete_exclude_druglist.
                    var patient = this.PageData.DataList[0];
                    await this.LoadData(this.PageIndex);
                    var rows = new List<dynamic>();
                    // The service reply is cast to an object array. The success message is shown
                    // only when its first element's text is "success"; otherwise the command
                    // continues silently.
                    if (((object[])await ServiceClient.Process(RaldaVioYbPlug.ID, new
                        {
                            action = "delete_exclude_druglist",
                            data = new
                            {
                                inout_no = ((dynamic)patient).inout_no,
                                med_chrgitm_type = ((dynamic)patient).mzOrZy
                            }
                        }))[0].ToString() == "success")
                    {
                        base.ShowErrorMsg("医保目录对比成功", IconType.Info);
                    }
                    await this.LoadData(this.PageIndex);
                    // The reloaded rows are validated one by one. Every row gets chk cleared, and
                    // only the first failing rule sets errMsg. In order, the rules are a name
                    // longer than 50 characters, an empty bzmlzl_bm and an empty cfxz_mc.
                    var recs = this.GetList();

                    foreach (var obj in recs)
                    {
                        dynamic rec = obj;
                        rec.chk = false;
                        // A null gjylfwxmbm_mc throws here, because Length is read on it without a
                        // null check.
                        if (rec.gjylfwxmbm_mc.Length > 50)
                        {
                            rec.errMsg = "院内名称超50位";
                            rows.Add(obj);
                        }
                        else if (rec.bzmlzl_bm == "" || string.IsNullOrEmpty(rec.bzmlzl_bm))
                        {
                            rec.errMsg = "医保类型为空";
                            rows.Add(obj);
                        }
                        else if (rec.cfxz_mc == null || rec.cfxz_mc == "")
                        {
                            rec.errMsg = "院内处方性质为空";
                            rows.Add(obj);
                        }
                    }
                    if (rows.Count > 0)
                    {
                        // When problems are found, the page is replaced by a single page of just
                        // the problem rows, with Total equal to their count. Otherwise the
                        // reloaded page stays as it is.
                        this.PageData = new Paged<object>()
                        {
                            Total = rows.Count,
                            DataList = rows
                        };
                        ShowErrorMsg("存在问题数据", IconType.Info);
                    }
                    else
                    {
                        ShowErrorMsg("无问题数据", IconType.Info);
                    }
                    return;
                });
            }
        }

        public ICommand RefreshPatientStatusCommand
        {
            get
            {
                return new ActionCommand(async (parm) =>
                {
                    await this.LoadData(this.PageIndex);
                });
            }
        }

        private async Task LoadData(int index)
        {
            // Every page change and refresh in this class comes through here, and the work is
            // delegated to ListPatients with the requested page index.
            await ListPatients(index);
        }

        private async Task LoadPatientCostList(object patient)
        {
        }

        /// <summary>
        /// One page of the requested size of the patients' sale detail, from the API server.
        /// </summary>
        public static async Task<Renneza.Service.Client.Data.Paged<object>> ListPatientXiaoShouDetail(Dictionary<string, object> data, int size, int page)
        {
            // The dictionary is passed through unchanged as the query filter. size and page are
            // forwarded as given.
            return await RenneZa.Api.V2.His.Api.RaldaVioYbApi.ListYbUploadPatientXiaoShouDetail(data, size, page);
        }

        /// <summary>
        /// Builds the add_temporary_tracing_code request for one record. The org code comes from
        /// His.his, and mzOrZy is supplied by the caller rather than read here.
        /// </summary>
        private static async Task LoadTracingCode(string mzOrZy, object rec)
        {
            var dict = new Dictionary<string, object>();
            dict["his_org_code"] = His.his.PointOrgCode;
            dict["mzOrZy"] = mzOrZy;
            dict["inout_no"] = ((dynamic)rec).inout_no;
            dict["rid"] = ((dynamic)rec).rid;
            // Grid rows are read by key and other records through dynamic members.
            var detail = rec as IDictionary<string, object>;
            // A key missing from a dictionary row yields null. The same happens when a dynamic
            // record's member holds null.
            var sfjzlsh = detail != null ? (detail.TryGetValue("sfjzlsh", out object sf) ? sf : null) : ((dynamic)rec).sfjzlsh;
            var zyjzlsh = detail != null ? (detail.TryGetValue("zyjzlsh", out object zy) ? zy : null) : ((dynamic)rec).zyjzlsh;
            // The serial numbers are '#'-joined strings split into arrays. For example, "A#B"
            // becomes ["A","B"], while null becomes an empty array. A non-string value makes the
            // cast throw.
            dict["sfjzlshs"] = sfjzlsh != null ? ((string)sfjzlsh).Split('#') : new string[] { };
            dict["zyjzlshs"] = zyjzlsh != null ? ((string)zyjzlsh).Split('#') : new string[] { };
            dict["tracing_code"] = ((dynamic)rec).tracing_code;
            dict["tracing_name"] = ((dynamic)rec).tracing_name;
            await ServiceClient.Process(RaldaVioYbPlug.ID, new
            {
                action = "add_temporary_tracing_code",
                data = dict
            });
        }

        private async Task LoadTracingCode(object rec)
        {
            // The service call finishes before the row is changed, so a failed call leaves the row
            // untouched.
            await LoadTracingCode(((dynamic)rec).mzOrZy, rec);
            // A grid row keeps its place with the tracing fields cleared, and the uploaded list is
            // reloaded. Any other record is dropped from DataList.
            if (rec is IDictionary<string, object> gdata)
            {
                ((dynamic)rec).tracing_code = null;
                ((dynamic)rec).tracing_name = null;
                // The cleared values are written a second time through the dictionary indexer, so
                // readers that use keys see the same values as readers that use dynamic members.
                gdata["tracing_code"] = null;
                gdata["tracing_name"] = null;
                await LoadUploadedTCData();
            }
            else
            {
                this.DataList.Remove(rec);
                // RecList is pointed at DataList again after the removal.
                this.RecList = this.DataList;
            }
        }

        /// <summary>
        /// Returns -1 when no record reaches a status update, 2 when the last update marked a row
        /// 200 and 1 when the last update marked it 300. uploadPreCall first receives the record's
        /// index, then the step values 10, 60, 80 and 100. A skipped row receives 100 with a null
        /// record. For example, one checked row with a tracing code, whose reply contains "成功" and
        /// whose rule is absent, returns 1.
        /// </summary>
        public static async Task<int> UploadXiaoShou(string mzOrZy, List<object> recList, bool onlyUploadBindingTRC = true, Action<int, object> uploadPreCall = null, bool errContinu = false)
        {
            int ret = -1;
            foreach (var rec in recList)
            {
                // Each record, checked or not, waits two seconds before anything else is done.
                await Task.Delay(2000);
                uploadPreCall?.Invoke(recList.IndexOf(rec), rec);
                // Unchecked rows are reported as finished and skipped, with no upload and no
                // status change.
                if (((dynamic)rec).chk != true)
                {
                    uploadPreCall?.Invoke(100, null);
                    continue;
                }
                if (mzOrZy == "mz")
                {
                    uploadPreCall?.Invoke(10, rec);
                    // The upload goes through the plug-in object stored on the row as yb, using
                    // the row's cycll_rec. The reply text drives both the file rule and the
                    // success test below.
                    var data = await ((RaldaVioYbPlug)((dynamic)rec).yb).Upload2204(((dynamic)rec).cycll_rec);
                    uploadPreCall?.Invoke(60, rec);
                    var f = JsonConvert.DeserializeObject<List<String>>(ServiceClient.GetValue("yb_sync_hos_rule", new
                    {
                        his_org_code = His.his.PointOrgCode
                    }));
                    // When this rule code is configured, the reply is saved to a local text file
                    // named with the current time to the second and then uploaded. The returned
                    // file name is stored on buc_xsjl, and the row moves to the next one with no
                    // status update and no effect on ret.
                    if (f.Contains("ybyy_1020057080021016641"))
                    {
                        var filePath = "C:\\test_buc_xsjl" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
                        System.IO.File.WriteAllText(filePath, data);
                        var client = new Renneza.Service.Client.WebClient("http://203.0.113.10:5005/v1/", "yb_file_upload", "action");
                        string remithmis_oothFile = UploadFile(client, filePath);
                        dynamic buc_xsjl = ((dynamic)rec).buc_xsjl;
                        // A row without buc_xsjl gets a new ExpandoObject that carries the
                        // organisation code.
                        if (buc_xsjl == null)
                        {
                            buc_xsjl = new System.Dynamic.ExpandoObject();
                            buc_xsjl.PointOrgCode = His.his.PointOrgCode;
                        }
                        // isSingleZc chooses which field takes the file name, buc_xsjt or buc_new,
                        // and which service action is called. That call is not awaited.
                        if (((dynamic)rec).isSingleZc == true)
                        {
                            buc_xsjl.buc_xsjt = remithmis_oothFile;
                            buc_xsjl.rid = ((dynamic)rec).rid;
                            ServiceClient.Process("service_yb", "yb_dfdz.update_xsjl_buc", buc_xsjl);
                        }
                        else
                        {
                            buc_xsjl.buc_new = remithmis_oothFile;
                            buc_xsjl.rid = ((dynamic)rec).rid;
                            ServiceClient.Process("service_yb", "yb_dfdz.update_xsjl_buc1", buc_xsjl);
                        }

                        uploadPreCall?.Invoke(100, rec);
                        continue;
                    }
                    uploadPreCall?.Invoke(80, rec);
                    // With onlyUploadBindingTRC set, a row with no tracing code is marked 200
                    // whatever the reply says.
                    if (onlyUploadBindingTRC && ((dynamic)rec).tracing_code == null)
                    {
                        ret = 2;
                        SQLHelper.Excute($"update zlsic2204 set rycshzt='200' where sfjzlsh=? and PointOrgCode=?", ((dynamic)rec).sfjzlsh, His.his.PointOrgCode);
                        uploadPreCall?.Invoke(100, rec);
                    }
                    else if ((!onlyUploadBindingTRC && ((dynamic)rec).tracing_code == null) || data != null && ((string)data).Contains("成功"))
                    {
                        ret = 1;
                        SQLHelper.Excute($"update zlsic2204 set rycshzt='300' where sfjzlsh=? and PointOrgCode=?", ((dynamic)rec).sfjzlsh, His.his.PointOrgCode);
                        uploadPreCall?.Invoke(100, rec);
                    }
                    else
                    {
                        uploadPreCall?.Invoke(100, rec);
                        // A failed row stops the loop unless errContinu is true. Rows already
                        // processed keep their status, and ret keeps its last value.
                        if (errContinu == false)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // The inpatient path mirrors the outpatient one step for step. It differs only
                    // in the table it updates and in keying rows by zyjzlsh instead of sfjzlsh.
                    uploadPreCall?.Invoke(10, rec);
                    var data = await ((RaldaVioYbPlug)((dynamic)rec).yb).Upload2204(((dynamic)rec).cycll_rec);
                    uploadPreCall?.Invoke(60, rec);
                    var f = JsonConvert.DeserializeObject<List<String>>(ServiceClient.GetValue("yb_sync_hos_rule", new
                    {
                        his_org_code = His.his.PointOrgCode
                    }));
                    // The same file rule applies here: the reply is saved and uploaded, and the
                    // status update is skipped for this row.
                    if (f.Contains("ybyy_1020057080021016641"))
                    {
                        var filePath = "C:\\test_buc_xsjl" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
                        System.IO.File.WriteAllText(filePath, data);
                        var client = new Renneza.Service.Client.WebClient("http://203.0.113.10:5005/v1/", "yb_file_upload", "action");
                        string remithmis_oothFile = UploadFile(client, filePath);
                        dynamic buc_xsjl = ((dynamic)rec).buc_xsjl;
                        if (buc_xsjl == null)
                        {
                            buc_xsjl = new System.Dynamic.ExpandoObject();
                            buc_xsjl.PointOrgCode = His.his.PointOrgCode;
                        }
                        if (((dynamic)rec).isSingleZc == true)
                        {
                            buc_xsjl.buc_xsjt = remithmis_oothFile;
                            buc_xsjl.rid = ((dynamic)rec).rid;
                            ServiceClient.Process("service_yb", "yb_dfdz.update_xsjl_buc", buc_xsjl);
                        }
                        else
                        {
                            buc_xsjl.buc_new = remithmis_oothFile;
                            buc_xsjl.rid = ((dynamic)rec).rid;
                            ServiceClient.Process("service_yb", "yb_dfdz.update_xsjl_buc1", buc_xsjl);
                        }

                        uploadPreCall?.Invoke(100, rec);
                        continue;
                    }
                    uploadPreCall?.Invoke(80, rec);
                    // The inpatient row is marked 200 when tracing codes are required and the row
                    // has none.
                    if (onlyUploadBindingTRC && ((dynamic)rec).tracing_code == null)
                    {
                        ret = 2;
                        SQLHelper.Excute($"update zyjzd2204 set rycshzt='200' where zyjzlsh=? and PointOrgCode=?", ((dynamic)rec).zyjzlsh, His.his.PointOrgCode);
                        uploadPreCall?.Invoke(100, rec);
                    }
                    else if ((!onlyUploadBindingTRC && ((dynamic)rec).tracing_code == null) || data != null && ((string)data).Contains("成功"))
                    {
                        ret = 1;
                        SQLHelper.Excute($"update zyjzd2204 set rycshzt='300' where zyjzlsh=? and PointOrgCode=?", ((dynamic)rec).zyjzlsh, His.his.PointOrgCode);
                        uploadPreCall?.Invoke(100, rec);
                    }
                    else
                    {
                        uploadPreCall?.Invoke(100, rec);
                        // The stop-or-continue rule on failure is the same as on the outpatient
                        // path.
                        if (errContinu == false)
                        {
                            break;
                        }
                    }
                }
            }
            // ret reflects only the last status written, not a count of successes.
            return ret;
        }
    }
}
