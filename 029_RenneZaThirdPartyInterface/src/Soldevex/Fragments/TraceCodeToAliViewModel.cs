using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.BribeFen;
using RenneZa.Common.Command;
using RenneZa.ThirdParty.Api;
using System.Windows;
using RenneZa.Common.Controls;
using Renneza.Service.Client.Data;
using System.Windows.Input;
using RenneZa.His.Common;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    /// <summary>
    /// 追溯码上传视图模型
    /// </summary>
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
        public DateTime Begin
        {
            get { return (DateTime)GetValue("Begin"); }
            set { SetValue(value, "Begin"); }
        }

        public DateTime End
        {
            get { return (DateTime)GetValue("End"); }
            set { SetValue(value, "End"); }
        }

        public string Key
        {
            get { return GetString("Key"); }
            set { SetValue(value, "Key"); }
        }

        public string MzOrZy
        {
            get { return GetString("MzOrZy"); }
            set { SetValue(value, "MzOrZy"); }
        }

        /// <summary>
        /// 上传状态映射
        /// </summary>
        public Dictionary<dynamic, dynamic> UploadStatusMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue("UploadStatusMap"); }
            set { SetValue(value, "UploadStatusMap"); }
        }
        public string UploadStatus
        {
            get { return GetString("UploadStatus"); }
            set { SetValue(value, "UploadStatus"); }
        }
        /// <summary>
        /// 完整数据列表
        /// </summary>
        public List<dynamic> DataList
        {
            get { return (List<dynamic>)GetValue("DataList"); }
            set
            {
                SetValue(value, "DataList");
                // Setting the full list immediately refilters the visible list.
                RecList = value;
            }
        }

        /// <summary>
        /// 过滤显示列表
        /// </summary>
        public List<dynamic> RecList
        {
            get { return (List<dynamic>)GetValue("RecList"); }
            // Every assignment is filtered here, so callers always assign the full DataList. A row
            // must pass all checks: fully refunded rows are always hidden, and each checked
            // category flag hides its 成药分类 value.
            set
            {
                if (value != null)
                {
                    value = value.FindAll(d =>
                    {
                        // When Key is set, the first check needs a case-sensitive match on patient
                        // number, name or drug name. When the box is focused, an exact 条码号 match
                        // is also accepted.
                        if (!string.IsNullOrEmpty(Key))
                        {
                            bool ret = d.患者编号.Contains(Key) ||
                                       d.发药明细.姓名.Contains(Key) ||
                                       d.药品名称.Contains(Key);
                            if (IsFocused)
                                ret = ret || d.条码号 == Key;
                            if (!ret) return false;
                        }
                        if (d.IsAllRefund)
                            return false;
                        if (IsXiYao && d.成药分类 == 9)
                            return false;
                        if (IsZhongChengYao && d.成药分类 == 10)
                            return false;
                        if (IsZhongCaoYao && d.成药分类 == 11)
                            return false;
                        if (IsCaiLiao && d.成药分类 == 99)
                            return false;
                        if (IsYiMiao && d.成药分类 == 12)
                            return false;
                        // The second key check is case-insensitive and also searches AliTradeCode
                        // and FromSerial. A row must pass both key checks.
                        if (Key != null && Key.Trim() != "")
                        {
                            if (((d.患者编号 + "").ToLower().Contains(Key.Trim().ToLower()) ||
                                (d.发药明细.姓名 + "").ToLower().Contains(Key.Trim().ToLower()) ||
                                (d.药品名称 + "").ToLower().Contains(Key.Trim().ToLower()) ||
                                (d.条码号 + "").Contains(Key.Trim().ToLower()) ||
                                (d.AliTradeCode + "").Contains(Key.Trim().ToLower()) ||
                                (d.FromSerial + "").Contains(Key.Trim().ToLower())
                                ))
                            {
                            }
                            else
                            {
                                return false;
                            }
                        }
                        // In this mode only rows with 上传状态 1 are shown. A DrugKey other than empty
                        // or "全部" also requires an exact drug-name match.
                        if(IsUseSoldevex)
                        {
                            if (string.IsNullOrEmpty(DrugKey) || DrugKey == "全部")
                            {
                                return d.上传状态 == 1;
                            }
                            else
                            {
                                return d.上传状态 == 1 && d.药品名称 == DrugKey;
                            }
                        }
                        return true;
                    });
                }
                SetValue(value, "RecList");
            }
        }

        /// <summary>
        /// 被选中的记录
        /// </summary>
        public dynamic SelectedRec
        {
            get { return GetValue("SelectedRec"); }
            set
            {
                SetValue(value, "SelectedRec");
                TraceCodeToAli(value);
            }
        }

        /// <summary>
        /// 被选中的追溯码记录
        /// </summary>
        public dynamic SelectedTracingCode
        {
            get { return GetValue("SelectedTracingCode"); }
            set { SetValue(value, "SelectedTracingCode"); }
        }

        public List<dynamic> PatientList
        {
            get { return (List<dynamic>)GetValue("PatientList"); }
            set { SetValue(value, "PatientList"); }
        }

        public dynamic Patient
        {
            get { return GetValue("Patient"); }
            set
            {
                SetValue(value, "Patient");
                QueryDataList(value);
            }
        }

        /// <summary>
        /// 门/住映射
        /// </summary>
        public Dictionary<dynamic, dynamic> MzOrZyMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue("MzOrZyMap"); }
            set { SetValue(value, "MzOrZyMap"); }
        }

        ///<summary>
        ///结算状态映射
        ///</summary>
        public Dictionary<dynamic, dynamic> SETL_STATUSMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue("SETL_STATUSMap"); }
            set { SetValue(value, "SETL_STATUSMap"); }
        }

        /// <summary>
        /// 上传状态映射
        /// </summary>
        public Dictionary<dynamic, dynamic> UploadStatusMap1
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue("UploadStatusMap1"); }
            set { SetValue(value, "UploadStatusMap1"); }
        }

        /// <summary>
        /// 患者费用种类映射
        /// </summary>
        public Dictionary<dynamic, dynamic> PatientCostTypeMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue("PatientCostTypeMap"); }
            set { SetValue(value, "PatientCostTypeMap"); }
        }

        public string PatientCostType
        {
            get { return GetString("PatientCostType"); }
            set { SetValue(value, "PatientCostType"); }
        }

        public bool IsXiYao
        {
            get { return GetBool("IsXiYao"); }
            set
            {
                SetValue(value, "IsXiYao");
                // Each filter flag re-runs the filter over the full list as soon as it changes.
                RecList = DataList;
            }
        }

        public bool IsZhongChengYao
        {
            get { return GetBool("IsZhongChengYao"); }
            set
            {
                SetValue(value, "IsZhongChengYao");
                RecList = DataList;
            }
        }

        public bool IsZhongCaoYao
        {
            get { return GetBool("IsZhongCaoYao"); }
            set
            {
                SetValue(value, "IsZhongCaoYao");
                RecList = DataList;
            }
        }

        public bool IsCaiLiao
        {
            get { return GetBool("IsCaiLiao"); }
            set
            {
                SetValue(value, "IsCaiLiao");
                RecList = DataList;
            }
        }

        public bool IsYiMiao
        {
            get { return GetBool("IsYiMiao"); }
            set
            {
                SetValue(value, "IsYiMiao");
                RecList = DataList;
            }
        }

        public bool IsAllRefund
        {
            get { return GetBool("IsAllRefund"); }
            set
            {
                SetValue(value, "IsAllRefund");
                RecList = DataList;
            }
        }

        public string DrugKey
        {
            get { return GetString("DrugKey"); }
            set
            {
                SetValue(value, "DrugKey");
                RecList = DataList;
            }
        }

        public bool IsUseSoldevex
        {
            // Defaults to true until LoadData reads the config.
            get { return GetBool(true, "IsUseSoldevex"); }
            set { SetValue(value, "IsUseSoldevex"); }
        }

        public async void InitData()
        {
            // The range runs from server today to server tomorrow, not from the local clock.
            await OnLoaded();
            DateTime today = (await HisCommonApi.GetSysDate()).Date;
            this.Begin = today;
            this.End = today.AddDays(1);
            await ListData(0);
        }

        public ICommand SearchCommand
        {
            get { return new ActionCommand(o => ListData(0), 500); }
        }

        public ICommand CommandPageChanged
        {
            get { return new ActionCommand(o => ListData((int)o)); }
        }

#if false // another version's upload commands: they read rows and results of another shape (上传状态, HospitalId, preRet.Success/Message/TracingCodes, which UploadTracingCodeResult lacks), a cost-type table through HisApiHelper.ListCostTypeConfig, cprintf and Opertration, which exist nowhere; the page uploads through UpLoadTraceItems (.4)
        public ICommand RefreshPatientStatusCommand
        {
            get { return new ActionCommand(o => UpdatePatientStatus(o)); }
        }

        public ICommand CommandUploadPatientToSoldevex
        {
            get
            {
                return new ActionCommand(async o =>
                {
                    if (RecList == null || RecList.Count == 0)
                    {
                        HintBox.ShowError("请先查找需要上传的数据");
                        return;
                    }
                    Dictionary<string, bool> ret = new Dictionary<string, bool>();
                    int count1 = 0;
                    int count2 = 0;
                    int sum = 0;
                    this.AsyncProcessing = true;
                    try
                    {
                        //先遍历，进行快速验证，以防中间出现错误。
                        HashSet<string> preCodes = new HashSet<string>();
                        foreach (var rec in RecList)
                        {
                            if (rec.上传状态 != 0)
                                continue;
                            var patient = PatientList.Find(d => d.HospitalId == rec.住院编码 || d.HospitalId == rec.门诊编码);
                            if (patient == null)
                                continue;
                            List<string> codes = await TraceCodeToAliHelper.GetTraceCode(rec.条码号);

                            if (preCodes.Overlaps(codes))
                            {
                                HintBox.ShowError("当前选择的条码号有相同的单位追溯码，请人工检查。");
                                return;
                            }
                            preCodes.UnionWith(codes);
                        }

                        // The second pass uploads the rows the first pass accepted. A row only
                        // counts as uploaded after AfterRowUploaded has marked it.
                        foreach (var rec in RecList)
                        {
                            if (rec.上传状态 != 0)
                                continue;
                            var patient = PatientList.Find(d => d.HospitalId == rec.住院编码 || d.HospitalId == rec.门诊编码);
                            if (patient == null)
                                continue;
                            var retSave = rec.条码号 + " _ ";
                            try
                            {
                                var preRet = await UploadRowToSoldevex(patient, rec, true);
                                if(preRet != null)
                                {
                                    retSave += preRet.Message + "$";
                                }
                                if (preRet.Success)
                                {
                                    count1++;
                                }
                                else
                                {
                                    // Rows with Success false skip sum++, so sum covers successful
                                    // rows and rows whose upload threw. For example, 3 successes,
                                    // 1 failure and 1 exception show 3 succeeded, 1 failed, 4 in
                                    // total.
                                    count2++;
                                    continue;
                                }
                                await AfterRowUploaded(patient, rec, codes: preRet.TracingCodes, uploadAll: true, refreshPatient: false);

                            }
                            catch (Exception ex)
                            {
                                retSave += ex.Message + "$";
                                HintBox.ShowError("异常" + ex.Message);
                            }
                            sum++;
                            cprintf("act={0},当前条码{1},退药条码号{2}", "上传阿里门诊", rec.条码号, rec.退药条码);
                            ret[retSave] = true;
                        }
                        // Reloads page 0 so rows marked uploaded drop out of or change in the
                        // list.
                        await LoadData(0);
                    }
                    finally
                    {
                        this.AsyncProcessing = false;
                    }

                    HintBox.ShowInfo(string.Format(@"上传成功{0}条，上传失败{1}条，共{2}条;", count1, count2, sum), "上传系统提示", 7);
                    Opertration.DisplayMsg(this, string.Format(@"期间上传成功{0}条，上传失败{1}条，共{2}条;", count1, count2, sum));
                });
            }
        }

        public ICommand CommandUploadRowToSoldevex
        {
            get
            {
                return new ActionCommand(async o =>
                {
                    if (PatientList == null || PatientList.Count == 0)
                    {
                        HintBox.ShowError("请先在患者视图界面选择需要上传的患者");
                        return;
                    }
                    string typeKey = null;
                    bool? fl = false;
                    AsyncProcessing = true;
                    try
                    {
                        // A command parameter uploads just that row; without one, every row in the
                        // filtered list is tried.
                        List<dynamic> recList = o != null ? new List<dynamic> { o } : RecList;
                        // The "暂无数据" placeholder row is never uploaded.
                        if (SelectedRec?.条码号 == "暂无数据")
                        {
                            return;
                        }
                        foreach (var rec in recList)
                        {
                            if ((int)rec.上传状态 != 0)
                                continue;
                            // First throws when no patient matches the row's 住院编码 or 门诊编码; finally
                            // still clears AsyncProcessing.
                            var patient = PatientList.First(d => d.HospitalId == rec.住院编码 || d.HospitalId == rec.门诊编码);
                            dynamic parent;
                            // The row's own cost type is used, falling back to the patient's
                            // CostTypeId. Rows whose cost type is not in PatientCostTypeMap are
                            // skipped.
                            if (rec.患者费用种类Id == null)
                            {
                                parent = PatientCostTypeMap.FirstOrDefault(d => d.Value.ItemId == patient.CostTypeId).Value;
                            }
                            else
                            {
                                parent = PatientCostTypeMap.FirstOrDefault(d => d.Value.ItemId == rec.患者费用种类Id).Value;
                            }

                            if (parent == null)
                                continue;
                            // The first mapped row fixes typeKey, so one run uploads only rows of
                            // a single cost type.
                            typeKey = typeKey ?? parent.Key;
                            if (parent.Key != typeKey)
                                continue;
                            // The cost-type config is checked until fl becomes true. An empty
                            // config sets fl and skips this row, and later rows upload without the
                            // check. A matching EntityCode sets fl, while a mismatch still uploads
                            // the row and repeats the check on the next one.
                            if (fl != true)
                            {
                                var code = parent.Extend["CostTypeCode"];

                                var c = await HisApiHelper.ListCostTypeConfig(code);
                                if (c.Data.Count == 0)
                                {
                                    fl = true;
                                    continue;
                                }
                                else
                                {
                                    if (c.Data[0]["EntityCode"] == parent.Text)
                                        fl = true;
                                }
                            }
                            var preRet = await UploadRowToSoldevex(patient, rec, false);

                            HintBox.ShowInfo(preRet.Message);
                            if (preRet.Success)
                            {
                                await AfterRowUploaded(patient, rec, codes: preRet.TracingCodes, uploadAll: true, refreshPatient: false);
                                // Reloads the patient's cost list so the uploaded item drops out
                                // of PatientList.
                                await LoadPatientCostList(patient);
                            }
                        }
                        RefreshPatientStatusCommand.Execute(Patient);
                    }
                    finally
                    {
                        AsyncProcessing = false;
                    }
                });
            }
        }
#endif

        /// <summary>
        /// Gets the codes for one row. In batch mode the dispensed quantity is passed as length; a
        /// single-row upload omits it. When a tracing-code row is selected whose SerialNo differs
        /// from this record's, its comma-separated AliTradeTracingCode replaces the fetched codes.
        /// </summary>
        private async Task<UploadTracingCodeResult> UploadRowToSoldevex(dynamic patient, dynamic rec, bool isBatch = false)
        {
            List<string> codes;
            if(isBatch)
            {
                codes = await TraceCodeToAliHelper.GetTraceCode(rec.条码号, length: rec.发药数量);
            }
            else
            {
                codes = await TraceCodeToAliHelper.GetTraceCode(rec.条码号);
            }
            if (SelectedTracingCode != null && SelectedTracingCode.SerialNo != rec.SerialNo)
                codes = ((string)SelectedTracingCode.AliTradeTracingCode).Split(',').ToList();

            return await TraceCodeToAliHelper.UploadTracingCodeToSoldevex(rec, patient.MedicalCode, codes, patient);
        }

#if false // after-upload and status refresh of another version (HisApiHelper.SoldevexDispenseUpdate, List.Compact/UrlEncode, TraceCodeToAliHelper.PlanListHospitalTrace/GetTraceCodeInfo2/UpdatePatientByTrace, Api.SystemTime exist nowhere); called only by the commands above
        /// <summary>
        /// 单行数据上传后
        /// </summary>
        private async Task AfterRowUploaded(dynamic patient, dynamic rec, List<string> codes, bool uploadAll, bool refreshPatient)
        {
            //已上传追溯码
            DateTime now = await Api.SystemTime();

            await HisApiHelper.SoldevexDispenseUpdate(new
            {
                dispenseDetailIds = rec.药品模块医嘱ID,
                tracingCode = codes.Compact().UrlEncode()
            });
            await TraceCodeToAliHelper.PlanListHospitalTrace(rec.药品模块医嘱ID, patient.HospitalId, rec.终端, now);
            rec.上传状态 = 1;
        }
        private async Task UpdatePatientStatus(dynamic patient)
        {
            // The query covers 7 days before to 3 days after server today, a 10-day window capped
            // at 700 results.
            DateTime now = await Api.SystemTime();
            var data = await TraceCodeToAliHelper.GetTraceCodeInfo2(new
            {
                Hospital = patient.Hospital,
                HospitalId = patient.HospitalId,
                ResultCount = 700,
                Begin = now.Date.AddDays(-7),
                End = now.Date.AddDays(3),
                PsubCode = patient.PsubCode,
            }, true);
            TraceCodeToAliHelper.UpdatePatientByTrace(data, patient);
        }
#endif
#if false // another version's loaders (HisApiHelper.ListDrugReceiveDetail/ListOutputDetail/GetDataDictItem, Api.Config/GetDataDictAsDictionary/ListPatientXiaoShouDetailFromHis, paging members ListViewModel lacks); the page lists patients through ListData (.11) and a patient's sale lines through QueryDataList (.12), both on 026's AliHealthTraceCodeApi
        /// <summary>
        /// 加载发药明细列表
        /// </summary>
        private async Task LoadData(int index)
        {
            // CurrentPage is set before the request so Page/CurrentPage are read for the requested
            // page. It is then overwritten with the page the server actually returned.
            this.CurrentPage = index;
            int size = this.Page;
            int page = this.CurrentPage;
            // The mode is re-read from config on every load, defaulting to true, and decides both
            // the data source and the row shape.
            IsUseSoldevex = await Api.Config<bool>("CONFIG_FZF_USE_SOLDEVEX", true);
            Paged<dynamic> recPaged;
            if (IsUseSoldevex)
            {
                recPaged = await HisApiHelper.ListDrugReceiveDetail(new
                {
                    关键字 = Key,
                    begin = Begin,
                    end = End,
                    发药标志 = 1,
                    审核标志 = 1,//已审核
                    药品模块医嘱id未关联 = 1,//未关联
                }, size, page);
            }
            else
            {
                recPaged = await HisApiHelper.ListOutputDetail(new
                {
                    关键字 = Key,
                    begin = Begin,
                    end = End,
                    发药标志 = 1,
                    审核标志 = 1,//已审核
                    药品模块医嘱id未关联 = 1,//未关联
                }, size, page);
            }
            this.Total = recPaged.TotalRecord;
            this.TotalPage = recPaged.TotalPage;
            this.CurrentPage = recPaged.Page.Current;
            List<dynamic> recList = recPaged.Data;
            List<object> all = new List<object>();
            // An empty result still yields one placeholder row, so the list is never empty; the
            // upload command checks for this row.
            if (recList.Count == 0)
                all.Add(new { 条码号 = "暂无数据" });
            if (IsUseSoldevex)
            {
                // "全部" gets a value only once a row is read. With no rows every entry stays null
                // and DrugKey ends up null.
                Dictionary<string, dynamic> drug = new Dictionary<string, dynamic>() { { "全部", null }, { "暂无数据", null } };


                var preData = await Api.Config<List<dynamic>>("TraceCodeToAliViewModel", RecList);
                if (preData != null)
                {
                    foreach (var rec in recList)
                    {
            
                        // One dictionary request is awaited per row, so load time grows with page
                        // size.
                        var doctor = (await HisApiHelper.GetDataDictItem("DOCTOR", rec.开药者));
                        string doctorName = doctor == null ? "" : doctor.Name + "";
                        drug["全部"] = "全部";
                        drug[rec.药品名称] = rec.药品名称;
                        // Rows are added only when RecList already exists.
                        if (RecList != null && (RecList.Count() == 0 || !RecList.Contains(new { rec.条码号 })))
                            all.Add(new
                            {
                                医生 = doctor == null ? null : doctor.DESCRIPTION,
                                科室 = doctor != null && doctor.Name == "示例药房" ? doctor.REMARK : null,
                                门诊编码 = rec.门诊编码,
                                住院编码 = rec.住院编码,
                                患者名称 = rec.患者名称,
                                年龄 = rec.年龄,
                                诊断 = rec.诊断描述,
                                过敏史 = rec.过敏史描述,
                                处方脸相 = rec.处方脸相,
                                医嘱内容 = rec.医嘱内容,
                                药品名称 = rec.药品名称,
                                上传状态 = rec.上传状态,
                                SerialNo = rec.SerialNo,
                                发药数量 = rec.发药数量,
                                发药时间 = rec.发药时间,
                                发药人签名 = rec.发药人签名,
                                发药人 = rec.发药人,
                                双签时间 = rec.双签时间,
                                发药标志 = rec.发药标志,
                                发药明细编码 = rec.发药明细编码,
                                发药明细 = rec.FilterToPropertyNames("ItemID&SerialNo&Code&...发药明细").发药明细,
                                医嘱明细 = rec.FilterToPropertyNames("ItemID&SerialNo&Code&...医嘱明细").医嘱明细,
                                合计 = rec.合计,
                                退药标志 = rec.退药标志,
                                备药标志 = rec.备药标志,
                                处方类型 = rec.处方类型,
                                总次数 = rec.总次数,
                                币种类型 = rec.币种类型,
                                顾客应付 = rec.顾客应付,
                                医保结算 = rec.医保结算,
                                本次发药 = rec.本次发药,
                                打印流水号 = rec.打印流水号,
                                成药分类 = rec.成药分类,
                                处方费用 = rec.处方费用,
                                条码号 = rec.条码号 ?? "未知",
                                是否退药 = rec.是否退药,
                                总森禾退款编码 = rec.总森禾退款编码,
                                总森禾退货明细编码 = rec.总森禾退货明细编码,
                                药品模块医嘱ID = rec.药品模块医嘱ID,
                                TracingCodes = JArray.Parse(preData.First(d => d.SerialNo == rec.SerialNo)?.TracingCodes + "") ?? new JArray(),
                                全部退款 = rec.IsAllRefund,
                            });
                    }
                }
                // SetValue bypasses the DataList setter, so RecList is not refiltered here. The
                // DrugKey assignment below triggers the refilter instead.
                this.SetValue(all, "DataList");

                this.DrugKey = null;
                // DrugKey takes the first non-null value, which is "全部" whenever any row was read.
                // This resets the drug filter on each load.
                foreach (var d in drug)
                {
                    this.DrugKey = this.DrugKey ?? d.Value;
                }

                this.PatientCostType = (await Api.Config<IEnumerable<object>>("PatientCostType"))?.FirstOrDefault()?.ToString();
                this.PatientCostTypeMap = await Api.GetDataDictAsDictionary("PatientCostType");

                this.SETL_STATUSMap = await Api.GetDataDictAsDictionaryNew("SETL_STATUS");
                this.UploadStatusMap = await Api.GetDataDictAsDictionaryNew("AliStatus");
                this.UploadStatusMap1 = await Api.GetDataDictAsDictionary("AliStatus");
            }
            else
            {
                // This source keeps the values under other field names. They are copied onto the
                // names the filter and upload code read, such as 条码号 and 成药分类.
                foreach (var rec in recList)
                {
                    var doctor = (await HisApiHelper.GetDataDictItem("DOCTOR", rec.开药者));
                    string doctorName = doctor == null ? "" : doctor.Name + "";
                    all.Add(new
                    {
                        医生 = doctor == null ? null : doctor.DESCRIPTION,
                        科室 = doctor != null && doctor.Name == "示例药房" ? doctor.REMARK : null,
                        成药分类 = rec.成药分类,
                        患者姓名 = rec.患者姓名,
                        发药数量 = rec.数量,
                        发药时间 = rec.发药时间,
                        药品名称 = rec.药品名称,
                        药品ID = rec.处方体温,
                        药品重量 = rec.单位重量,
                        药品编码 = rec.药品编码,
                        药品分类 = rec.药品分类,
                        药品规格 = rec.规格,
                        数量 = rec.数量,
                        单位 = rec.发药单位,
                        用量 = rec.脉搏,
                        发药人 = rec.发药人姓名,
                        发药标志 = rec.扫码发药标志,
                        秤重数量 = rec.秤重数量,
                        条码号 = rec.急诊留观治疗,
                        是否退药 = rec.是否退药,
                        退药申请批次号 = rec.收集范围,
                        退药明细编码 = rec.退药明细编码,
                        药品模块医嘱ID = rec.药品模块医嘱ID,
                        用药天数 = rec.总次数,
                    });
                }
            }
            // This also runs for the second source, again without refiltering RecList.
            this.SetValue(all, "DataList");
        }

        private async Task LoadPatientCostList(dynamic patient)
        {
            // PatientList is filled only when IsUseSoldevex is false, and only with the first 200
            // items.
            if (patient == null || IsUseSoldevex)
                return;
            var ret = await Api.ListPatientXiaoShouDetail(new
            {
                管理机构编号 = patient.Hospital,
                住院编码 = patient.HospitalId,
                患者费用种类ID = PatientCostType,
            }, 200, 1);
            DateTime now = await Api.SystemTime();
            // Only items that CheckCanUpload accepts at server time become uploadable patients.
            PatientList = ret.Data.FindAll(d =>
            {
                return TraceCodeToAliHelper.CheckCanUpload(d, now);
            });

        }

        /// <summary>
        /// 获取患者费用明细(药品)
        /// </summary>
        public static async Task<Paged<dynamic>> ListPatientXiaoShouDetail(Dictionary<string, dynamic> data, int size, int page)
        {
            // A null 住院编码 returns an empty page without a request. A missing key throws
            // KeyNotFoundException.
            if (data["住院编码"] == null)
            {
                return new Paged<dynamic>(new List<dynamic>(), 0, 0, 0);
            }

            return await Api.ListPatientXiaoShouDetailFromHis(data, size, page);
        }
#endif
    }
}
