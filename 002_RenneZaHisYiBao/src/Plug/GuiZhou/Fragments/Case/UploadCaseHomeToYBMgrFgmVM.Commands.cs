/*
 * Backs a page that loads cost records from a server endpoint, merges them into PatientList by
 * patient and by cost type, and uploads each row as a YBUploadCostDetail. LoadData pulls pages
 * using the filters from BuildQueryData, and the static CostMap renames each record's Meta keys
 * into row columns. Upload picks one of four detail builders from the row's area code, the Type
 * filter and the organization's area settings. It then posts the detail, or in debug mode writes
 * its JSON into tbR. Other commands change a visit's status through HeV2, copy admission numbers,
 * print, open settings and export the grid, and all view state passes through GetValue/SetValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case {
	public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Fills the shared lookup tables once for the type. Each CostMap key is a key of a
        /// record's Meta, and each value is the column LoadData writes on the merged cost entry.
        /// For example, Meta["TotalAmount"] is written to the "ZFY" column.
        /// </summary>
        static UploadCaseHomeToYBMgrFgmVM()
        {
            CostMap = new Dictionary<string, string>()
            {
                {"TotalAmount","ZFY"},//总费用
                {"CoveredExpenses","TCZFY"},//统筹支付费用
                {"OutOfPocketExpenses","ZFEE"},//自付金额
                {"PersonalAccountPaymentForFamilyMembers","GFZH"},//个账支付-本人现金账户
                {"MedicalSchemePayment","MZJJZF"},//医疗救助支付
                {"CivilServantSupplementPayment","GWYBZK"},//公务员补助　支付
                {"BigDiseasesPayments","DBJZF"},//大病救助支付
                {"ElectronicVoucherPayment","ConsumptionAmount"},//电子凭证支付金额
                {"PoorPopulationPayments","HZDBX"},//困难人员补充(扶贫)支付
                {"EnterpriseAnnuity","EnterpriseAnnuity"},//企业年金
                {"OtherPaymentForInstitutions","JGBCZF"},//单位补充支付
                {"FullPersonalCash", "XJZF"},//现金支付
                {"PersonalFundingVoucherPayment", "DZPZFY"},//电子票据支付
                {"ChineseFormulaGranulesFees", "KLFY"}//颗粒费
            };
            // DefaultValues starts empty, so with only this setup the copy loop in LoadData writes
            // nothing.
            DefaultValues = new Dictionary<string, object>();
        }

        /// <summary>
        /// Setting IsShowDebug makes Upload show the built JSON in tbR instead of posting it, and
        /// stops OnUploadCommand from showing its success warning.
        /// </summary>
        void EnableDebugMode(object obj)
        {
            IsShowDebug = true;
        }
        /// <summary>
        /// Passed unchanged as the "chuYuanCaseUpdateStatus" filter in BuildQueryData.
        /// </summary>
        public string ChuYuanCaseUpdateStatus
        {
            get { return GetString("ChuYuanCaseUpdateStatus"); }
            set { SetValue(value, "ChuYuanCaseUpdateStatus"); }
        }

        public WnDipApiProxy WnDipApi
        {
            get { return (WnDipApiProxy)GetValue("WnDipApi"); }
            set { SetValue(value, "WnDipApi"); }
        }
        /// <summary>
        /// Chooses PatientType (1 or 2) in the row templates, InsuType in most detail builders, and
        /// the status pair used by OnUpdateStatusCommand.
        /// </summary>
        public bool IsGzOrgYb
        {
            get { return GetBool("IsGzOrgYb"); }
            set { SetValue(value, "IsGzOrgYb"); }
        }
        public CaseUploadApi CaseUploadApi
        {
            get { return (CaseUploadApi)GetValue("CaseUploadApi"); }
            set { SetValue(value, "CaseUploadApi"); }
        }
        public bool IsShowDebug
        {
            get { return GetBool("IsShowDebug"); }
            set { SetValue(value, "IsShowDebug"); }
        }
        public Dictionary<string, string> TimeTypeMap
        {
            get { return (Dictionary<string, string>)GetValue("TimeTypeMap"); }
            set { SetValue(value, "TimeTypeMap"); }
        }
        public ICommand CopyCommand
        {
            get { return (ICommand)GetValue("CopyCommand"); }
            set { SetValue(value, "CopyCommand"); }
        }
        /// <summary>
        /// Sent as the "timeType" filter. When it equals "SettlementTime", the row templates set
        /// SettleMonth to the current year and month.
        /// </summary>
        public string TimeType
        {
            get { return GetString("TimeType"); }
            set { SetValue(value, "TimeType"); }
        }

        /// <summary>
        /// Only creates CopyCommand, on a worker task. When the command runs, it puts each row's
        /// AdmissionControl on the clipboard in list order and shows each one through Messager, so
        /// only the last row's number is left on the clipboard afterwards.
        /// </summary>
        public async void Init()
        {
            await Task.Factory.StartNew(() =>
            {
                this.CopyCommand = new RenneZa.Common.Command.ActionCommand((o) =>
                {
                    PatientList?.ForEach(s =>
                    {
                        System.Windows.Clipboard.SetText(s.AdmissionControl);
                        this.Fragment.Messager?.Info(s.AdmissionControl);
                    });

                });
            });

        }


        /// <summary>
        /// Requests page index with the current filters and merges every returned record in place.
        /// A record whose PatientId matches an existing row is added to that row's Items and takes
        /// the row's UpdateStatus. Only page 0 creates new rows for unknown patients, and later
        /// pages drop records that match no row.
        /// </summary>
        void LoadData(int index)
        {
            RenneZaApiCaller.post<dynamic>("/copy/his/plug/jianhuguan/compute/upload/cost/findByPage2", BuildQueryData(), async (records) =>
            {
                foreach (var item in records)
                {
                    dynamic pt = null;
                    if (PatientList != null)
                    {
                        foreach (var patient in PatientList)
                        {
                            if (patient.PatientId == item.PatientId)
                            {
                                if (patient.Items == null)
                                {
                                    patient.Items = new List<dynamic>();
                                }
                                // A record that joins an existing row inherits that row's
                                // UpdateStatus. OnUploadCommand checks this status (2) when it
                                // skips rows.
                                item.UpdateStatus = patient.UpdateStatus;
                                patient.Items.Add(item);
                                pt = patient;
                                break;
                            }
                        }
                    }
                    // New rows are built from the context patient through BuildInfo, not from the
                    // record, and start with UpdateStatus 0.
                    if (pt == null && index == 0)
                    {
                        if (PatientList == null)
                        {
                            PatientList = new List<object>();
                        }
                        item.UpdateStatus = 0;
                        var template = await BuildInfo();
                        template.Items = new List<dynamic> { item };
                        PatientList.Add(template);
                        pt = template;
                    }
                    if (pt != null)
                    {
                        dynamic cost = null;
                        // The record was already added to pt.Items above, so this search finds the
                        // first entry with the same CostType and CostSubType. At the latest it
                        // finds the record itself.
                        foreach (var c in pt.Items)
                        {
                            if (c != null && c.CostType == item.CostType && c.CostSubType == item.CostSubType)
                            {
                                cost = c;
                                break;
                            }
                        }
                        if (cost == null)
                        {
                            cost = await BuildInfo();
                            pt.Items.Add(cost);
                        }
                        // Writes Meta values under the CostMap column names. If Meta is null, the
                        // entry is left unchanged.
                        foreach (var kv in CostMap)
                        {
                            var meta = item.Meta;
                            if (meta != null)
                            {
                                cost[kv.Value] = meta[kv.Key];
                            }
                        }
                        var v = item.Meta;
                        if (v != null)
                        {
                            // Meta's TotalAmount minus its CoveredExpenses and OutOfPocketExpenses
                            // entries (the sources of TCZFY and ZFEE); for example 1000 - 700 - 200
                            // gives 100.
                            cost["GFGKZF"] = v["TotalAmount"] - v["CoveredExpenses"] - v["OutOfPocketExpenses"];
                            foreach (var kv in DefaultValues)
                            {
                                cost[kv.Key] = kv.Value;
                            }

                        }
                    }
                }
                // A page with fewer than 100 records ends the chain. Otherwise the next index is
                // requested. For example, pages returning 100 and then 37 records make two calls,
                // with index 0 and index 1.
                if (records != null && records.Count < 100)
                {

                }
                else
                {
                    LoadData(index + 1);
                }
            }, index);
        }
        /// <summary>
        /// Builds the filter sent by LoadData. A null Begin or End is sent as null.
        /// </summary>
        public Dictionary<string, object> BuildQueryData()
        {
            var condition = new Dictionary<string, object>()
            {
                {"hospitalCode",RenneZa.His.Common.His.his.HospitalCode}
            };
            condition.Add("begin", Begin?.Date);
            // Moves End to the last second of its day, for example to 23:59:59, so records from
            // anywhere on that day still match.
            condition.Add("end", End?.Date.AddDays(1).AddSeconds(-1));
            condition.Add("keshiId", DepartmentId);
            condition.Add("doctorId", DoctorId);
            condition.Add("key", Key);
            condition.Add("chuYuanCaseUpdateStatus", ChuYuanCaseUpdateStatus);
            condition.Add("updateStatus", UpdateStatus);
            condition.Add("type", Type); //ChuYuanCase, ZhuYuanJieSuan
            condition.Add("timeType", TimeType);
            return condition;
        }

        /// <summary>
        /// Always starts at page 0, the only page that can add rows. Rows already in PatientList
        /// are kept, and new records are merged into them.
        /// </summary>
        void OnSearchCommand(object obj)
        {
            this.LoadData(0);
        }

        /// <summary>
        /// Ignores any parameter that is not a boxed int. An index above 0 only merges into
        /// existing rows.
        /// </summary>
        void OnCommandPage(object parameter)
        {
            if (parameter is int)
            {
                this.LoadData((int)parameter);
            }
        }



        /// <summary>
        /// Runs the action off the UI thread while the page's loading indicator shows.
        /// </summary>
        async Task _runTaskWithWaiting(Action action)
        {
            LoadingEx?.Show();
            try
            {
                await Task.Run(action);
            }
            finally
            {
                // Runs in finally, so the indicator is hidden even when the action throws.
                LoadingEx?.Hide();
            }
        }

        /// <summary>
        /// Rows with UpdateStatus 2 are skipped with a message, and every other row goes to Upload.
        /// The success warning appears only when debug mode is off.
        /// </summary>
        async void OnUploadCommand(object obj)
        {
            await _runTaskWithWaiting(() =>
            {
                PatientList?.ForEach(async s =>
                {
                    if (s.UpdateStatus == 2)
                    {
                        this.Fragment.Messager?.Info(s.PatientId + "已冲红不可上传");
                        return;
                    }
                    await Upload(s);
                });
            });
            if (!IsShowDebug)
            {
                Fragment.Messager?.Warning("上传成功");
            }
        }
        /// <summary>
        /// Picks a builder in this order. An AreaCode containing "520111" anywhere uses
        /// BuildInfo3Yd. Otherwise the Type filter chooses between the inpatient and outpatient
        /// pair. Within each pair, the nonlocal builder is used when IsYd accepts either
        /// organization setting, or when the row's prefixed area code differs from OrgAreaCode.
        /// </summary>
        async Task Upload(dynamic patient)
        {
            YBUploadCostDetail detail;
            string childrenAreaCode = patient.AreaCode;
            // Keeps the row's type as a string ("" when it is null) so it can be written back
            // after the post.
            String type = patient.type + "";
            String areaType = YBAccount.MyOrganization.YLJGZS_NO;
            String areaType2 = YBAccount.MyOrganization.CaseResidence;
            if (childrenAreaCode.IndexOf("520111") > -1)
            {
                detail = await BuildInfo3Yd(patient);
            }
            //住院
            else if (Type == "ZhuYuanJieSuan" || Type == "ChuYuanCase")
            {
                //异地或全外地
                if ((IsYd(areaType) || IsYd(areaType2)) || !WdMarkup.ToHpAreaCodeType(patient.AreaCode).PrefixedAreaCode.Equals(YBAccount.MyOrganization.OrgAreaCode))
                {
                    detail = await BuildZyNonlocalInfo(patient);
                }
                else
                {
                    detail = await BuildInfo3(patient);
                }
            }
            //门诊或门诊急诊
            else
            {
                //异地或全外地
                if ((IsYd(areaType) || IsYd(areaType2)) || !WdMarkup.ToHpAreaCodeType(patient.AreaCode).PrefixedAreaCode.Equals(YBAccount.MyOrganization.OrgAreaCode))
                {
                    detail = await BuildMzNonlocalInfo(patient);
                }
                else
                {
                    detail = await BuildMzInfo3(patient);
                }
            }
            // Replaces the Year and Month that each builder derived from discharge or settlement
            // time with the row's own values.
            detail.Year = patient.Year;
            detail.Month = patient.Month;
            if (IsShowDebug)
            {

                this.Fragment.tbR.Text = Newtonsoft.Json.JsonConvert.SerializeObject(detail, Newtonsoft.Json.Formatting.None);
            }
            else
            {
                var res = await RenneZaApiCaller.post_delegate<App_Result>("/copy/his/plug/jianhuguan/compute/upload/cost/cost", detail);
                // Stores the server result on the row, and writes the saved type back as a string.
                patient.actionResult = res.res;
                patient.type = type;
            }
        }
        /// <summary>
        /// Turns on debug mode through the waiting helper, so later uploads only show JSON. It then
        /// always uses BuildInfo3 for the clicked row, whatever Type or area code applies.
        /// </summary>
        async void OnEditCommand(object obj)
        {
            await _runTaskWithWaiting(() =>
            {
                IsShowDebug = true;
            });
            var x = await BuildInfo3(obj);
            this.Fragment.tbR.Text = Newtonsoft.Json.JsonConvert.SerializeObject(x, Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Builds a row template from the context patient (Patient), not from the server row. Several
        /// fields are set twice, and the later value stays: PatientType ends as "0" and
        /// DischargeMsg as "0".
        /// </summary>
        async Task<dynamic> BuildInfo()
        {
            dynamic ret = new RenneZa.Common.Model.WDExpandoObject();
            ret.PatientId = Patient.PatientId;
            ret.PatientName = Patient.PatientName;
            ret.Sex = Patient.PatientSex == 0 ? "1" : "2";
            ret.SocialId = Patient.SocialId;
            ret.RbjcdxlbCode = 200;
            ret.UploadLocation = "本省内统筹统计上传";
            // Looks up the diagnosis name for the context patient's DiseaseCode. Appending ""
            // turns a missing entry or name into an empty string.
            ret.Diagnosis = (await ICD10Dict.Instance.Get(Patient.DiseaseCode))?.GetString("Name") + "";
            ret.DiagnosisCode = Patient.DiseaseCode + "";
            ret.YibaoMz = "";
            // Age is the current year minus the birth year, so month and day are ignored. An
            // unparsable birth date falls back to new DateTime(), whose year is 1.
            ret.Age = (DateTime.Now.Year - WdDateTimeUtils.TryParseDate(Patient.PatientBirth, new DateTime()).Year);
            ret.PatientType = IsGzOrgYb ? 1 : 2;
            ret.Residence = "";
            ret.ZhenyganDoctor = Patient.DocterName;
            ret.ShenheDoctor = Patient.MajorDocterName;
            ret.Division = "";
            ret.DivisionAreaCode = "";
            ret.DivisionArea = "";
            ret.AreaName = RenneZa.His.Common.HisCache.HisLocalCacheUtil.FindAddress(Patient.AreaCode + "")?.ADDRESS_NAME?.ToString() ?? "";
            ret.AreaCode = Patient.AreaCode;
            ret.AreaType = 0;
            ret.AddressCode16 = "0";
            ret.Address16 = "本省内";
            ret.SettleMonth = TimeType == "SettlementTime" ? DateTime.Now.ToString("yyyy-MM") : "";
            ret.Place = "";
            ret.AdmissionDate = Patient.AdmissionTime;
            ret.HospitalizedNumber = Patient.AdmissionControl;
            ret.DischargeDate = Patient.DischargeTime;
            ret.DischargeMsg = "";
            ret.TotalAmount = 0;
            ret.CoveredExpenses = 0;
            ret.OutOfPocketExpenses = 0;
            ret.SeriousIllnessRelief = 0;
            ret.CivilServantSupplement = 0;
            ret.MedicalSchemePayment = 0;
            ret.OtherPaymentForInstitutions = 0;
            ret.PersonalAccountPaymentForFamilyMembers = 0;
            ret.PoorPopulationPayments = 0;
            ret.PersonalFundingVoucherPayment = 0;
            ret.EnterpriseAnnuity = 0;
            ret.DiscountedOwnExpense = 0;
            ret.AccumulatedPersonalAccountExpenses = 0;
            ret.OutPocketExpenses = 0;
            ret.ForeignExchangeRemittance = 0;
            ret.CommercialInsurance = 0;
            ret.ElectronicVoucherPayment = "0";
            ret.GuaranteeProject = 0;
            ret.GuaranteeName = "";
            ret.MedicalInsuranceTaxRefund = 0;
            ret.PriorityPoorSttlInfOut = 0;
            ret.PriorityPoorSelfInfOut = 0;
            ret.BigDiseasesPayments = 0;
            ret.CaseHospitalNumber = "";
            ret.PlaceDetail = "";
            ret.PatientType = "0";
            ret.AdmittedTo = Patient.DeptName;
            ret.AdmittedToCode = Patient.DeptId + "";
            ret.DischargeMsg = "0";
            return ret;
        }
        /// <summary>
        /// Outpatient version of the BuildInfo template, also taken from the context patient. It
        /// has no upload location, diagnosis, doctors, address code, admission number or department
        /// fields, and sets PatientType first to 1 or 2 and then to "0".
        /// </summary>
        async Task<dynamic> BuildMzInfo()
        {
            dynamic ret = new RenneZa.Common.Model.WDExpandoObject();
            ret.PatientId = Patient.PatientId;
            ret.PatientName = Patient.PatientName;
            ret.Sex = Patient.PatientSex == 0 ? "1" : "2";
            ret.SocialId = Patient.SocialId;
            ret.RbjcdxlbCode = 200;
            ret.YibaoMz = "";
            ret.Age = (DateTime.Now.Year - WdDateTimeUtils.TryParseDate(Patient.PatientBirth, new DateTime()).Year);
            ret.PatientType = IsGzOrgYb ? 1 : 2;
            ret.Residence = "";
            ret.Division = "";
            ret.DivisionAreaCode = "";
            ret.DivisionArea = "";
            ret.Place = "";
            ret.AreaName = RenneZa.His.Common.HisCache.HisLocalCacheUtil.FindAddress(Patient.AreaCode + "")?.ADDRESS_NAME?.ToString() ?? "";
            ret.AreaCode = Patient.AreaCode;
            ret.AreaType = 0;
            ret.SettleMonth = TimeType == "SettlementTime" ? DateTime.Now.ToString("yyyy-MM") : "";
            ret.AdmissionDate = Patient.AdmissionTime;
            ret.DischargeDate = Patient.DischargeTime;
            ret.DischargeMsg = "";
            ret.TotalAmount = 0;
            ret.CoveredExpenses = 0;
            ret.OutOfPocketExpenses = 0;
            ret.SeriousIllnessRelief = 0;
            ret.CivilServantSupplement = 0;
            ret.MedicalSchemePayment = 0;
            ret.OtherPaymentForInstitutions = 0;
            ret.PersonalAccountPaymentForFamilyMembers = 0;
            ret.PoorPopulationPayments = 0;
            ret.PersonalFundingVoucherPayment = 0;
            ret.EnterpriseAnnuity = 0;
            ret.DiscountedOwnExpense = 0;
            ret.AccumulatedPersonalAccountExpenses = 0;
            ret.OutPocketExpenses = 0;
            ret.ForeignExchangeRemittance = 0;
            ret.CommercialInsurance = 0;
            ret.ElectronicVoucherPayment = "0";
            ret.GuaranteeProject = 0;
            ret.GuaranteeName = "";
            ret.MedicalInsuranceTaxRefund = 0;
            ret.PriorityPoorSttlInfOut = 0;
            ret.PriorityPoorSelfInfOut = 0;
            ret.BigDiseasesPayments = 0;
            ret.CaseHospitalNumber = "";
            ret.PlaceDetail = "";
            ret.PatientType = "0";
            return ret;
        }
        /// <summary>
        /// Inpatient detail for a local patient, built from the row's merged amounts and the
        /// patient record from GetPatientGzYb. The period is DischargeTime plus 10 seconds, so a
        /// discharge at 23:59:55 on a month's last day counts toward the next month. Age uses only
        /// that year minus the birth year.
        /// </summary>
        async Task<YBUploadCostDetail> BuildInfo3(dynamic patient)
        {
            var lastMonthEnd = WdDateTimeUtils.TryParseDate(patient.DischargeTime, new DateTime()) + TimeSpan.FromSeconds(10);
            var p = await HeV2.Instance.GetPatientGzYb(patient.PatientId, patient.AdmissionControl);
            var ret = new YBUploadCostDetail();
            // IsOutArea is true only when the first message with MsgType San has a MsgDesc equal
            // to the literal here. With no such message the comparison is false.
            ret.IsOutArea = ((IEnumerable<dynamic>)p.MsgList).Where(s => s.MsgType == FristMsgType.San)?.FirstOrDefault()?.MsgDesc == "外地";
            ret.Admdvs = p.YlType.PrefixedAreaCode;
            ret.Age = (lastMonthEnd.Year - WdDateTimeUtils.TryParseDate(patient.PatientBirth, new DateTime()).Year);
            ret.IsInTown = true;
            ret.YJDXZLB = 0;
            ret.SPECIAL_TYPE = "";
            ret.CollectNo = "KS1801";
            ret.Year = lastMonthEnd.Year;
            ret.Month = lastMonthEnd.Month;
            ret.Stype = 1;
            // FloatMethod is set to 1 only when the record's birth date is at least one full year
            // before now. The check uses the current time, not the discharge time.
            if (IsOneYearOld(WdDateTimeUtils.TryParseDate(p.PatientBirth), DateTime.Now)) 
            {
                ret.FloatMethod = 1;
            }
            ret.UploadAmt = ret.DetailSum = NumberUtil.ToDouble(patient.TotalAmount);
            ret.OutPocketAmt = ret.Zfy = NumberUtil.ToDouble(patient.OutOfPocketExpenses);
            // SelfPay is 1 when the patient is marked disabled or the 18th birthday comes before
            // the admission time. Otherwise it is 2.
            ret.SelfPay = (p.IsDisability || WdDateTimeUtils.TryParseDate(p.PatientBirth).AddYears(18) < WdDateTimeUtils.TryParseDate(p.AdmissionTime)) ? 1 : 2;
            // Bab348 sums three row amounts. CivilServantSupplement is counted both here and in
            // Bab362.
            ret.Bab348 = NumberUtil.ToDouble(patient.PersonalFundingVoucherPayment + patient.EnterpriseAnnuity + patient.CivilServantSupplement);
            ret.Bab357 = NumberUtil.ToDouble(patient.OtherPaymentForInstitutions);
            ret.Bab359 = NumberUtil.ToDouble(patient.PoorPopulationPayments);
            ret.Bab361 = NumberUtil.ToDouble(patient.SeriousIllnessRelief);
            ret.Bab362 = NumberUtil.ToDouble(patient.CivilServantSupplement);
            ret.Bab363 = NumberUtil.ToDouble(patient.MedicalSchemePayment);
            ret.Bab355 = NumberUtil.ToDouble(patient.PersonalAccountPaymentForFamilyMembers);
            ret.Bab269 = NumberUtil.ToDouble(patient.CoveredExpenses);
            return ret;
        }
        /// <summary>
        /// Returns true once end is on or after start's first anniversary. Examples: born in March
        /// of year Y, a February date in Y+1 gives false, the same March day in Y+1 gives true, and
        /// any date in Y+2 gives true. For someone born on Feb 29, Feb 28 of the next year gives
        /// false and Mar 1 gives true.
        /// </summary>
        static Boolean IsOneYearOld(DateTime start, DateTime end)
        {
            int fullAge = end.Year - start.Year;
            if (fullAge < 1)
            {
                return false;
            }
            if (fullAge == 1)
            {
                if (end.Month < start.Month || (end.Month == start.Month && end.Day < start.Day))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Used for area codes containing "520111". IsOutArea is fixed to false, InsuType is fixed
        /// to 1 whatever IsGzOrgYb is, and SPECIAL_TYPE comes from the row. The period comes
        /// straight from DischargeTime with no 10-second shift, and no FloatMethod is set.
        /// </summary>
        async Task<YBUploadCostDetail> BuildInfo3Yd(dynamic patient)
        {
            var p = await HeV2.Instance.GetPatientGzYb(patient.PatientId, patient.AdmissionControl);
            var ret = new YBUploadCostDetail();
            ret.IsOutArea = false;
            ret.SPECIAL_TYPE = patient.SPECIAL_TYPE;
            ret.SPECIAL_TYPE_TEXT = patient.SPECIAL_TYPE_TEXT;
            ret.InsuType = 1;
            ret.Admdvs = p.YlType.PrefixedAreaCode;
            ret.Age = (WdDateTimeUtils.TryParseDate(patient.DischargeTime).Year - WdDateTimeUtils.TryParseDate(patient.PatientBirth, new DateTime()).Year);
            // The row counts as in town only when its AreaCode starts with "520100".
            ret.IsInTown = patient.AreaCode.StartsWith("520100");
            ret.MedType = patient.MedType;
            ret.CollectNo = "KS1801";
            ret.Year = WdDateTimeUtils.TryParseDate(patient.DischargeTime).Year;
            ret.Month = WdDateTimeUtils.TryParseDate(patient.DischargeTime).Month;
            ret.UploadAmt = ret.DetailSum = NumberUtil.ToDouble(patient.TotalAmount);
            ret.OutPocketAmt = ret.Zfy = NumberUtil.ToDouble(patient.OutOfPocketExpenses);
            ret.SelfPay = (p.IsDisability || WdDateTimeUtils.TryParseDate(p.PatientBirth).AddYears(18) < WdDateTimeUtils.TryParseDate(p.AdmissionTime)) ? 1 : 2;
            ret.Bab348 = NumberUtil.ToDouble(patient.PersonalFundingVoucherPayment + patient.EnterpriseAnnuity + patient.CivilServantSupplement);
            ret.Bab357 = NumberUtil.ToDouble(patient.OtherPaymentForInstitutions);
            ret.Bab359 = NumberUtil.ToDouble(patient.PoorPopulationPayments);
            ret.Bab361 = NumberUtil.ToDouble(patient.SeriousIllnessRelief);
            ret.Bab362 = NumberUtil.ToDouble(patient.CivilServantSupplement);
            ret.Bab363 = NumberUtil.ToDouble(patient.MedicalSchemePayment);
            ret.Bab355 = NumberUtil.ToDouble(patient.PersonalAccountPaymentForFamilyMembers);
            ret.Bab269 = NumberUtil.ToDouble(patient.CoveredExpenses);
            return ret;
        }

        /// <summary>
        /// Inpatient nonlocal detail. Every amount and the period come from
        /// patient.Divide.PatientDivide, not from the row's own columns, and the period is
        /// SettlementTime plus 10 seconds.
        /// </summary>
        async Task<YBUploadCostDetail> BuildZyNonlocalInfo(dynamic patient)
        {
            var _begin = WdDateTimeUtils.TryParseDate(patient.Divide.PatientDivide.SettlementTime, new DateTime()) + TimeSpan.FromSeconds(10);
            var p = await HeV2.Instance.GetPatientGzYb(patient.PatientId, patient.AdmissionControl);
            var ret = new YBUploadCostDetail();
            ret.IsOutArea = ((IEnumerable<dynamic>)p.MsgList).Where(s => s.MsgType == FristMsgType.San)?.FirstOrDefault()?.MsgDesc == "外地";
            ret.SPECIAL_TYPE = "";
            ret.InsuType = IsGzOrgYb ? 1 : 2;
            ret.Admdvs = p.YlType.PrefixedAreaCode;
            // IzHealthRec is 1 when the medical examination total, converted to an int, is above
            // zero.
            ret.IzHealthRec = NumberUtil.ToInt(patient.Divide.PatientDivide.MedicalExaminationFeeTotal) > 0 ? 1 : 0;
            ret.Age = _begin.Year - WdDateTimeUtils.TryParseDate(patient.PatientBirth, new DateTime()).Year;
            // PatientStatus 10 means in town with MedType 11. Any other status means not in town
            // with MedType 21.
            ret.IsInTown = patient.PatientStatus == 10 ? true : false;
            ret.MedType = patient.PatientStatus == 10 ? 11 : 21;
            ret.CollectNo = "KS1801";
            ret.Year = _begin.Year;
            ret.Month = _begin.Month;
            ret.UploadAmt = ret.DetailSum = NumberUtil.ToDouble(patient.Divide.PatientDivide.TotalAmount);
            ret.OutPocketAmt = ret.Zfy = NumberUtil.ToDouble(patient.Divide.PatientDivide.OutOfPocketExpenses);
            ret.SelfPay = (p.IsDisability || WdDateTimeUtils.TryParseDate(p.PatientBirth).AddYears(18) < WdDateTimeUtils.TryParseDate(p.AdmissionTime)) ? 1 : 2;
            ret.Bab348 = NumberUtil.ToDouble(patient.Divide.PatientDivide.PersonalFundingVoucherPayment + patient.Divide.PatientDivide.EnterpriseAnnuity + patient.Divide.PatientDivide.CivilServantSupplement);
            ret.Bab357 = NumberUtil.ToDouble(patient.Divide.PatientDivide.OtherPaymentForInstitutions);
            ret.Bab359 = NumberUtil.ToDouble(patient.Divide.PatientDivide.PoorPopulationPayments);
            ret.Bab361 = NumberUtil.ToDouble(patient.Divide.PatientDivide.SeriousIllnessRelief);
            ret.Bab362 = NumberUtil.ToDouble(patient.Divide.PatientDivide.CivilServantSupplement);
            ret.Bab363 = NumberUtil.ToDouble(patient.Divide.PatientDivide.MedicalSchemePayment);
            ret.Bab355 = NumberUtil.ToDouble(patient.Divide.PatientDivide.PersonalAccountPaymentForFamilyMembers);
            ret.Bab269 = NumberUtil.ToDouble(patient.Divide.PatientDivide.CoveredExpenses);
            return ret;
        }
        /// <summary>
        /// Outpatient local detail. The period is SettlementTime plus 10 seconds. NTOutPocketFlag
        /// and IsBlackList depend on exact matches with the literals shown. MedType is "41" when
        /// OutpatientType is "-1" and "42" otherwise, and is assigned as a string here.
        /// </summary>
        async Task<YBUploadCostDetail> BuildMzInfo3(dynamic patient)
        {
            var lastMonthEnd = WdDateTimeUtils.TryParseDate(patient.SettlementTime, new DateTime()) + TimeSpan.FromSeconds(10);
            var p = await HeV2.Instance.GetPatientGzYb(patient.PatientId, patient.AdmissionControl);
            var ret = new YBUploadCostDetail();
            ret.IsOutArea = ((IEnumerable<dynamic>)p.MsgList).Where(s => s.MsgType == FristMsgType.San)?.FirstOrDefault()?.MsgDesc == "外地";
            ret.NTOutPocketFlag = patient.ConsultItemCode == "702032600";
            ret.IsBlackList = patient.ZhongDuFeyongTrazsferType == "市内";
            ret.YJDXZLB = patient.YJDXZLB;
            ret.InsuType = IsGzOrgYb ? 1 : 2;
            ret.Admdvs = p.YlType.PrefixedAreaCode;
            ret.Age = lastMonthEnd.Year - WdDateTimeUtils.TryParseDate(patient.PatientBirth, new DateTime()).Year;
            ret.IsInTown = patient.PatientStatus == 10 ? true : false;
            ret.MedType = patient.OutpatientType == "-1" ? "41" : "42";
            ret.ExceedAmt = NumberUtil.ToDouble(patient.BeyondScopeMedicalFee);
            ret.CollectNo = "KS1801";
            if (IsOneYearOld(WdDateTimeUtils.TryParseDate(p.PatientBirth), DateTime.Now))
            {
                ret.FloatMethod = 1;
            }
            ret.Year = lastMonthEnd.Year;
            ret.Month = lastMonthEnd.Month;
            ret.UploadAmt = ret.DetailSum = NumberUtil.ToDouble(patient.TotalAmount);
            ret.OutPocketAmt = ret.Zfy = NumberUtil.ToDouble(patient.OutOfPocketExpenses);
            ret.SelfPay = (p.IsDisability || WdDateTimeUtils.TryParseDate(p.PatientBirth).AddYears(18) < WdDateTimeUtils.TryParseDate(p.AdmissionTime)) ? 1 : 2;
            ret.Bab348 = NumberUtil.ToDouble(patient.PersonalFundingVoucherPayment + patient.EnterpriseAnnuity + patient.CivilServantSupplement);
            ret.Bab357 = NumberUtil.ToDouble(patient.OtherPaymentForInstitutions);
            ret.Bab359 = NumberUtil.ToDouble(patient.PoorPopulationPayments);
            ret.Bab361 = NumberUtil.ToDouble(patient.SeriousIllnessRelief);
            ret.Bab362 = NumberUtil.ToDouble(patient.CivilServantSupplement);
            ret.Bab363 = NumberUtil.ToDouble(patient.MedicalSchemePayment);
            ret.Bab355 = NumberUtil.ToDouble(patient.PersonalAccountPaymentForFamilyMembers);
            ret.Bab269 = NumberUtil.ToDouble(patient.CoveredExpenses);
            return ret;
        }
        /// <summary>
        /// Outpatient nonlocal detail. IzHealthRec is always 1. An OutpatientType of "-1" sets both
        /// IsInTown to true and MedType to 11, and any other value gives false and 21.
        /// </summary>
        async Task<YBUploadCostDetail> BuildMzNonlocalInfo(dynamic patient)
        {
            var lastMonthEnd = WdDateTimeUtils.TryParseDate(patient.SettlementTime, new DateTime()) + TimeSpan.FromSeconds(10);
            var p = await HeV2.Instance.GetPatientGzYb(patient.PatientId, patient.AdmissionControl);
            var ret = new YBUploadCostDetail();
            ret.IsOutArea = ((IEnumerable<dynamic>)p.MsgList).Where(s => s.MsgType == FristMsgType.San)?.FirstOrDefault()?.MsgDesc == "外地";
            ret.SPECIAL_TYPE = "";
            ret.InsuType = IsGzOrgYb ? 1 : 2;
            ret.Admdvs = p.YlType.PrefixedAreaCode;
            ret.IzHealthRec = 1;
            ret.Age = lastMonthEnd.Year - WdDateTimeUtils.TryParseDate(patient.PatientBirth, new DateTime()).Year;
            ret.IsInTown = patient.OutpatientType == "-1" ? true : false;
            ret.MedType = patient.OutpatientType == "-1" ? 11 : 21;
            ret.CollectNo = "KS1801";
            ret.Year = lastMonthEnd.Year;
            ret.Month = lastMonthEnd.Month;
            ret.UploadAmt = ret.DetailSum = NumberUtil.ToDouble(patient.TotalAmount);
            ret.OutPocketAmt = ret.Zfy = NumberUtil.ToDouble(patient.OutOfPocketExpenses);
            ret.SelfPay = (p.IsDisability || WdDateTimeUtils.TryParseDate(p.PatientBirth).AddYears(18) < WdDateTimeUtils.TryParseDate(p.AdmissionTime)) ? 1 : 2;
            ret.Bab348 = NumberUtil.ToDouble(patient.PersonalFundingVoucherPayment + patient.EnterpriseAnnuity + patient.CivilServantSupplement);
            ret.Bab357 = NumberUtil.ToDouble(patient.OtherPaymentForInstitutions);
            ret.Bab359 = NumberUtil.ToDouble(patient.PoorPopulationPayments);
            ret.Bab361 = NumberUtil.ToDouble(patient.SeriousIllnessRelief);
            ret.Bab362 = NumberUtil.ToDouble(patient.CivilServantSupplement);
            ret.Bab363 = NumberUtil.ToDouble(patient.MedicalSchemePayment);
            ret.Bab355 = NumberUtil.ToDouble(patient.PersonalAccountPaymentForFamilyMembers);
            ret.Bab269 = NumberUtil.ToDouble(patient.CoveredExpenses);
            return ret;
        }
        /// <summary>
        /// Runs only for ButtonItem parameters, and writes the result of ToDelayedJSPatientInfo as
        /// compact JSON into tbD.
        /// </summary>
        async void OnPrintCommand(object obj)
        {
            ButtonItem item = obj as ButtonItem;
            if (item != null)
            {
                this.Fragment.tbD.Text = Newtonsoft.Json.JsonConvert.SerializeObject((await ToDelayedJSPatientInfo(item)), Newtonsoft.Json.Formatting.None);
            }
        }

        void OnSettingsCommand(object obj)
        {
            this.Fragment.FragmentStackPush(new FragmentHolder(new RenneZa.His.YiBao.Fragments.UploadCostSettingsFgm(), false));
        }

        /// <summary>
        /// True only for exactly "4" or "8". Null or any other value gives false.
        /// </summary>
        bool IsYd(String areaType)
        {
            return "4".Equals(areaType) || "8".Equals(areaType);
        }

        /// <summary>
        /// Organizations with IsGzOrgYb use the status pair "3" to "2". Otherwise a row with
        /// OutpatientType "-1" uses "2" to "11", and any other row uses "3" to "2". Every path
        /// passes upload status "1". Any exception is shown as a warning and logged instead of
        /// being passed on.
        /// </summary>
        async void OnUpdateStatusCommand(object obj)
        {
            try
            {
                dynamic patient = obj;
                if (IsGzOrgYb)
                {
                    await UpdateYBStatus(obj, "3", "2", "1");
                }
                else if ("-1".Equals(patient.OutpatientType))
                {
                    await UpdateYBStatus(obj, "2", "11", "1");
                }
                else
                {
                    await UpdateYBStatus(obj, "3", "2", "1");
                }

            }
            catch (Exception e)
            {
                Fragment.Messager?.Warning(e.Message);
                // The log entry uses Patient.PatientId, the context patient, not the row passed in.
                Info.write("setStatusErr:" + Patient.PatientId, e);
            }
        }

        /// <summary>
        /// Saves the visit status first and then the out-of-town mark. If SaveVisitStatus throws,
        /// the mark is not written and the exception goes to the caller's catch.
        /// </summary>
        async Task UpdateYBStatus(dynamic patient, string from, string to, string uploadStatus)
        {
            dynamic newVisitData = new RenneZa.Common.Model.WDExpandoObject();
            var patientId = patient.PatientId;
            var visitId = patient.AdmissionControl;

            // IzInTown is true for every OutpatientType other than "-1".
            newVisitData.IzInTown = !"-1".Equals(patient.OutpatientType);
            newVisitData.IzRefixPerson = 0;

            await HeV2.Instance.SaveVisitStatus(from, to, patientId, visitId, NumberUtil.ToInt(uploadStatus));

            //更改病人表的状态
            await HeV2.Instance.setPatientOutTownMark(patientId, visitId, 21, newVisitData);

            // Reports Patient.PatientId, not the row's patient id.
            this.Fragment.Messager?.Info(Patient.PatientId + "状态调整完成");

            // The log line uses the row's own patient id together with the from and to values.
            Info.write("setStatus:" + patientId + " from:" + from + " to:" + to);
        }

        /// <summary>
        /// Exports the current CaseDataGrid and shows the alert after the export call returns.
        /// </summary>
        void OnExcelCommand(object obj)
        {
            RenneZa.Controls.Excel.ExcelExport.ExportExcel(null, Fragment.CaseDataGrid);
            WdWinUtils.Alert("导出成功");
        }
    }
}
