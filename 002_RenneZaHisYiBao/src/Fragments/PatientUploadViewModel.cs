using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class PatientUploadViewModel : ListViewModel<object>
    {
        private RaldaVioMgrPanelVM mgrPanelVm;

        public RaldaVioMgrPanelVM MgrPanelVm
        {
            get { return mgrPanelVm; }
            set { mgrPanelVm = value; }
        }

        /// <summary>
        /// Default range: Begin is midnight one month back and End is the last second of today. For
        /// example, at 14:00 End is today at 23:59:59. Each map pairs display text with a code, and
        /// 全部 (all) maps to "0".
        /// </summary>
        public PatientUploadViewModel()
        {
            Begin = DateTime.Now.Date.AddMonths(-1);
            End = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            UploadStatusMap = new Dictionary<object, object>();
            UploadStatusMap.Add("全部", "0");
            UploadStatusMap.Add("上传成功", "1");
            UploadStatusMap.Add("上传失败", "2");
            UploadStatus = "全部";
            UploadStatusMap1 = new Dictionary<object, object>();
            UploadStatusMap1.Add("上传成功", "1");
            UploadStatusMap1.Add("上传失败", "2");
            MzOrZyMap = new Dictionary<object, object>();
            MzOrZyMap.Add("全部", "0");
            MzOrZyMap.Add("门诊", "1");
            MzOrZyMap.Add("住院", "2");
            // Set to display text, not a code. It is later passed as the type code to
            // the search, the tracing-code lookup and the upload.
            OutpatientNo = "全部";
            SETL_STATUSMap = new Dictionary<object, object>();
            SETL_STATUSMap.Add("上传成功", "1");
            SETL_STATUSMap.Add("上传失败", "2");
            // Rows per page passed to GetData.
            PageSize = 50;
        }

        public DateTime? Begin
        {
            get { return (DateTime?)GetValue(nameof(Begin)); }
            set { SetValue(value, nameof(Begin)); }
        }

        public DateTime? End
        {
            get { return (DateTime?)GetValue(nameof(End)); }
            set { SetValue(value, nameof(End)); }
        }

        public string Key
        {
            get { return GetString(nameof(Key)); }
            set { SetValue(value, nameof(Key)); }
        }

        public string OutpatientNo
        {
            get { return GetString(nameof(OutpatientNo)); }
            set { SetValue(value, nameof(OutpatientNo)); }
        }

        public Dictionary<object, object> UploadStatusMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(UploadStatusMap)); }
            set { SetValue(value, nameof(UploadStatusMap)); }
        }

        public string UploadStatus
        {
            get { return GetString(nameof(UploadStatus)); }
            set { SetValue(value, nameof(UploadStatus)); }
        }

        public List<object> RecList
        {
            get { return (List<object>)GetValue(nameof(RecList)); }
            set { SetValue(value, nameof(RecList)); }
        }

        /// <summary>
        /// Setting a record starts a trace-code lookup without waiting for it, so Code and CodeList
        /// may still be unset right after the set.
        /// </summary>
        public dynamic SelectedRec
        {
            get { return GetValue(nameof(SelectedRec)); }
            set
            {
                SetValue(value, nameof(SelectedRec));
                Init(value, Key, OutpatientNo);
            }
        }

        public List<object> PatientList
        {
            get { return (List<object>)GetValue(nameof(PatientList)); }
            set { SetValue(value, nameof(PatientList)); }
        }

        /// <summary>
        /// Setting a patient reloads RecList with the patient's sale lines. Load errors appear as a
        /// message and leave the previous list in place.
        /// </summary>
        public dynamic Patient
        {
            get { return GetValue(nameof(Patient)); }
            set
            {
                SetValue(value, nameof(Patient));
                ListRecord(value);
            }
        }

        public Dictionary<object, object> MzOrZyMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(MzOrZyMap)); }
            set { SetValue(value, nameof(MzOrZyMap)); }
        }

        public Dictionary<object, object> SETL_STATUSMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(SETL_STATUSMap)); }
            set { SetValue(value, nameof(SETL_STATUSMap)); }
        }

        public Dictionary<object, object> UploadStatusMap1
        {
            get { return (Dictionary<object, object>)GetValue(nameof(UploadStatusMap1)); }
            set { SetValue(value, nameof(UploadStatusMap1)); }
        }

        public ICommand SearchCommand { get { return new ActionCommand(Search, 500); } }

        public ICommand UploadCommand { get { return new ActionCommand(Upload, 500); } }

#if false // another version of the 3505 sale upload: a transaction client (Yb.PutData) and its row type PriberixXMZ, with the lookup of the other-version LoadTracingCode, that stand nowhere; the program uploads the records through UploadYbXiaoPriberixAsync (.7)
        /// <summary>
        /// Uploads the sale receipt of each eligible record with transaction 0x3505 and returns how
        /// many the platform accepted (result Code "0"). A null or empty list throws. With
        /// errContinu false, the first record that is already uploaded or that the platform rejects
        /// ends the run by throwing, and records sent before it stay uploaded. A type code other
        /// than "1" or "2" throws whenever an eligible record reaches it, whatever errContinu is.
        /// </summary>
        public async static Task<int> UploadXiaoShou(string mzOrZy, string registerId, List<object> recList, bool onlyUploadBindingTRC = true, Action<int, object> uploadPreCall = null, bool errContinu = false)
        {
            var sucNum = 0;
            if (recList == null || recList.Count == 0) throw new Exception("无可上传数据");
            // Starts at -1 because it is incremented before any skip, so it always equals the
            // item's position in recList. For example, the third item gets 2 even when the first
            // two were skipped. uploadPreCall receives this index.
            var i = -1;
            foreach (dynamic item in recList)
            {
                i++;
                // Only items flagged "1" are uploaded. LoadPatientCostList sets this flag on every
                // row except those from query 290214.
                if (item.EXT_FLAG2 != "1") continue;
                // Looks up a trace code only when TRACINGCODE is blank. A failed lookup sets it to
                // "", so the record is skipped by the next check.
                await LoadTracingCode(mzOrZy, registerId, item);
                if (item.TRACINGCODE == null || item.TRACINGCODE == "")
                {
                    if (onlyUploadBindingTRC) continue;
                    else continue;
                }

                // Runs before the already-uploaded check, so it also sees records that are
                // rejected just below.
                uploadPreCall?.Invoke(i, (object)item);
                // "1" is the code that the status maps pair with 上传成功 (upload succeeded).
                if (item.UPLOAD_STATUS == "1")
                {
                    if (errContinu) continue;
                    throw new Exception("数据已经上传不应该再进行此操作");
                }
                else if (mzOrZy == "1")
                {
                    // Outpatient receipts are keyed by MED_FEEDETAIL_SN and inpatient ones (below)
                    // by HOSP_FEEDETAIL_SN. Both send a single-row payload.
                    var obj = new PriberixXMZ();
                    obj.SFXMZXXXH = item.MED_FEEDETAIL_SN;
                    var result1 = await new Yb().PutData(obj.GetType(), 0x3505, 0, item, new
                    {
                        rows = new[] { obj }
                    }, "1");

                    if (result1.Code == "0") {
                        sucNum = sucNum + 1;
                    }
                    else {
                        if (errContinu) continue;
                        throw new Exception($"门诊三无民费上传小票出错{result1.Msg}");
                    }
                }
                else if (mzOrZy == "2")
                {
                    var obj = new PriberixXMZ();
                    obj.SFXMZXXXH = item.HOSP_FEEDETAIL_SN;
                    var result1 = await new Yb().PutData(obj.GetType(), 0x3505, 0, item, new
                    {
                        rows = new[] { obj }
                    }, "1");

                    if (result1.Code == "0") {
                        sucNum = sucNum + 1;
                    }
                    else {
                        if (errContinu) continue;
                        throw new Exception($"住院出院三无民费上传小票出错{result1.Msg}");
                    }
                }
                else throw new Exception("门诊/住院指针错误");
            }

            return sucNum;
        }
#endif

        public ICommand CommandPage { get { return new ActionCommand(GoToPage, 500); } }

#if false // another version of the paged search: a list framework's GetData/Page/SearchTerm over a SQL catalogue (Goip.GetSQL) that stand nowhere; the program searches the tab's patients through FindPatientData (.4)
        /// <summary>
        /// A blank card number only shows a warning and returns. An empty type throws, and the
        /// caller turns that into an error message.
        /// </summary>
        private async Task LoadData(int index)
        {
            if (string.IsNullOrWhiteSpace(Key))
            {
                ShowErrorMsg("请输入卡号", IconType.Warning);
                return;
            }

            if (OutpatientNo == null || OutpatientNo == "")
            {
                throw new Exception("请选择门诊或住院");
            }

            // Loads page "index" of query 3505 with PageSize rows.
            await GetData("", "c", data => new Goip().GetSQL("3505", data), "", index, SearchTerm, PageSize);
            if (Page.Data != null)
            {
                // RecList is replaced only when a page came back, so a null Data result keeps the
                // previous rows on screen.
                RecList = new List<object>();
                foreach (dynamic item in Page.Data)
                {
                    // Gives every row an IPT_TYPE, taken from MED_TYPE when the row has none.
                    if (item.IPT_TYPE == null) item.IPT_TYPE = item.MED_TYPE;
                    RecList.Add(item);
                }

                if (Page.Data != null && Page.Data.Length < 1)
                {
                    ShowErrorMsg("无数据", IconType.Information);
                    return;
                }
            }
        }
#endif

#if false // another version of the patient's detail list: a SQL catalogue (Goip.GetSQL) run on local and remote rows through a client context (API.Context), and a pager (Paged with DataList/Paging) that stand nowhere; the program lists a patient's sale lines through ListRecord (.4) and DoQuery (.3)
        /// <summary>
        /// Accepts the type as a code or as display text ("1"/门诊, "2"/住院). The list is built from
        /// three queries per type, and SEQ runs on across them. For example, 3 rows and then 2 rows
        /// are numbered 1 to 5. PatientList is assigned only after all three queries succeed.
        /// </summary>
        private async void LoadPatientCostList(dynamic patient)
        {
            try
            {
                Loading.Show("正在刷新项目明细");
                // REGISTER_ID is used first, and IPT_NO when it is null.
                var registerId = patient.REGISTER_ID ?? patient.IPT_NO;
                var mzOrZy = patient.MED_TYPE ?? patient.IPT_TYPE;
                if (mzOrZy == "1" || mzOrZy == "门诊")
                {
                    var dataList = new List<object>();
                    var res = new Goip().GetSQL("290214", new
                    {
                        registerId = registerId
                    });
                    var i = 0;
                    var data = (await API.Context.GetLocalRowsAsync(res.SQL, res.RefDataBase, res.DB_Provider, res, false, -1, 100));
                    foreach (var item in data)
                    {
                        item.SEQ = ++i;
                        // Rows from this query get AMOUNT -1 and no EXT_FLAG2, so UploadXiaoShou
                        // skips them unless the source row already carries the flag.
                        item.AMOUNT = -1;
                        item.DOSE_UNIT = item.ITEM_SPEC;
                        item.DOSE_MODAL += "(" + item.DRUG_DOSEFORM + ")";
                        item.USING_RATE_NAME = item.INVOICE_MATCH;
                        item.FEE_OCCURS_TIME = item.FEE_DATE;
                        item.SPCL_FLAG = item.REIM_TYPE;
                        dataList.Add(item);
                    }

                    res = new Goip().GetSQL("290215", new
                    {
                        registerId = registerId
                    });
                    data = (await API.Context.GetLocalRowsAsync(res.SQL, res.RefDataBase, res.DB_Provider, res, false, -1, 100));
                    foreach (var item in data)
                    {
                        item.SEQ = ++i;
                        // double.Parse uses the current culture and throws on a null or
                        // non-numeric AMOUNT. That aborts the whole load and shows an error.
                        item.AMOUNT = double.Parse(item.AMOUNT);
                        item.EXT_FLAG2 = "1";
                        item.PRICE = item.UNIT_PRICE;
                        item.USING_RATE_NAME = item.INVOICE_MATCH;
                        item.FEE_OCCURS_TIME = item.FEE_DATE;
                        item.SPCL_FLAG = item.REIM_TYPE;
                        dataList.Add(item);
                    }

                    res = new Goip().GetSQL("2902153", new
                    {
                        registerId = registerId
                    });
                    data = (await API.Context.GetLocalRowsAsync(res.SQL, res.RefDataBase, res.DB_Provider, res, false, -1, 100));
                    foreach (var item in data)
                    {
                        item.SEQ = ++i;
                        item.AMOUNT = double.Parse(item.AMOUNT);
                        item.EXT_FLAG2 = "1";
                        item.PRICE = item.UNIT_PRICE;
                        item.USING_RATE_NAME = item.INVOICE_MATCH;
                        item.FEE_OCCURS_TIME = item.FEE_DATE;
                        item.SPCL_FLAG = item.REIM_TYPE;
                        dataList.Add(item);
                    }

                    PatientList = dataList;
                }
                else if (mzOrZy == "2" || mzOrZy == "住院")
                {
                    var dataList = new List<object>();
                    var res = new Goip().GetSQL("290216", new
                    {
                        registerId = registerId
                    });
                    var i = 0;
                    var data = (await API.Context.GetLocalRowsAsync(res.SQL, res.RefDataBase, res.DB_Provider, res, false, -1, 100));
                    foreach (var item in data)
                    {
                        item.SEQ = ++i;
                        item.AMOUNT = double.Parse(item.AMOUNT);
                        item.EXT_FLAG2 = "1";
                        item.PRICE = item.UNIT_PRICE;
                        item.USING_RATE_NAME = item.INVOICE_MATCH;
                        item.FEE_OCCURS_TIME = item.FEE_DATE;
                        item.SPCL_FLAG = item.REIM_TYPE;
                        dataList.Add(item);
                    }

                    res = new Goip().GetSQL("290217", new
                    {
                        registerId = registerId
                    });
                    data = (await API.Context.GetLocalRowsAsync(res.SQL, res.RefDataBase, res.DB_Provider, res, false, -1, 100));
                    foreach (var item in data)
                    {
                        item.SEQ = ++i;
                        item.AMOUNT = double.Parse(item.AMOUNT);
                        item.EXT_FLAG2 = "1";
                        item.PRICE = item.UNIT_PRICE;
                        item.USING_RATE_NAME = item.INVOICE_MATCH;
                        item.FEE_OCCURS_TIME = item.FEE_DATE;
                        item.SPCL_FLAG = item.REIM_TYPE;
                        dataList.Add(item);
                    }

                    res = new Goip().GetSQL("2902173", new
                    {
                        registerId = registerId
                    });
                    data = (await API.Context.GetLocalRowsAsync(res.SQL, res.RefDataBase, res.DB_Provider, res, false, -1, 100));
                    foreach (var item in data)
                    {
                        item.SEQ = ++i;
                        item.AMOUNT = double.Parse(item.AMOUNT);
                        item.EXT_FLAG2 = "1";
                        item.PRICE = item.UNIT_PRICE;
                        item.USING_RATE_NAME = item.INVOICE_MATCH;
                        item.FEE_OCCURS_TIME = item.FEE_DATE;
                        item.SPCL_FLAG = item.REIM_TYPE;
                        dataList.Add(item);
                    }

                    PatientList = dataList;
                }
                else
                {
                    ShowErrorMsg("门诊/住院类型错误", IconType.Error);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("刷新项目明细失败：" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading.Hide();
            }
        }

        public async static Task<Paged<dynamic>> ListPatientXiaoShouDetail(Dictionary<string, object> data, int size, int page)
        {
            var r = (await API.Context.GetRemoteRowsAsync(new
            {
                sqlPath = "290216",
                data = data,
                size = size,
                page = page
            }));
            r = new Paged<dynamic>((res) =>
            {
                res.Data = r.Data;
                res.Size = r.Size;
                res.Page = r.Page;
                res.Total = r.Total;
                return;
            }, new DataList<dynamic>(), new Paging());
            return r;
        }
#endif

#if false // another version of the record's tracing-code lookup: a SQL catalogue (Goip.GetSQL) run through a client context (API.Context.GetRemoteRowsAsync) that stands nowhere; the program loads a record's tracing codes through Init (.5) and LoadXiaoShouDetailsAsync (.7)
        /// <summary>
        /// Queries only when the code is null or "". A miss is stored as "", so every later call
        /// queries again. When several rows match, the first row's code is taken.
        /// </summary>
        private async static Task LoadTracingCode(string mzOrZy, string registerId, dynamic rec)
        {
            if (rec.TRACINGCODE == null || rec.TRACINGCODE == "")
            {
                var res = new Goip().GetSQL("17Gwjqxq", new
                {
                    registerId = registerId,
                    feeTypeCode = rec.MED_FEEDETAIL_SN,
                    itemCodg = rec.ITEM_CODE,
                    amount = rec.AMOUNT
                });
                var r = (await API.Context.GetRemoteRowsAsync(res));
                if (r.Data != null && r.Data.Length > 0)
                {
                    rec.TRACINGCODE = r.Data[0].TRACINGCODE;
                }
                else
                {
                    rec.TRACINGCODE = "";
                }
            }
        }

        private async Task LoadTracingCode(dynamic rec)
        {
            // The card number in Key is passed as the register id.
            await LoadTracingCode(OutpatientNo, Key, rec);
        }
#endif

        /// <summary>
        /// A search always starts at page index 0.
        /// </summary>
        private async void Search(object param)
        {
            try
            {
                Loading.Show("正在加载数据");
                await FindPatientData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message, IconType.Error);
            }
            finally
            {
                Loading.Hide();
            }
        }

        private async void Upload(object param)
        {
            try
            {
                Loading.Show("正在上传数据");
                // OutpatientNo is passed as the type code and Key as the register id; only records
                // with tracing codes are sent, and the first failure ends the run.
                await UploadYbXiaoPriberixAsync(RecList, false, true, OutpatientNo, Key);
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message, IconType.Error);
            }
            finally
            {
                Loading.Hide();
            }
        }

        private async void GoToPage(object param)
        {
            try
            {
                Loading?.Show("正在加载数据");
                // Any parameter that is not an int loads page index 0.
                if (param is int index)
                    await FindPatientData(index);
                else
                    await FindPatientData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("提示：" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
