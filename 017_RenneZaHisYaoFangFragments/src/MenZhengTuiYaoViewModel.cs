/*
 * Loads a patient's prescriptions and groups their detail lines into per-drug rows with a summed
 * count for display and editing. Every property is held in the base class's key-value store
 * through GetValue/SetValue and related helpers, using its own name as the key. A load starts
 * either from a prescription number, through the ChuFangCode setter or OnCommandLoadPatient, or
 * from a patient code found by GzHealthCodeVerify. Both paths end in LoadPatient, which calls the
 * PatientService DrugReFeeChufang method twice and fills PatientPrescriptionDatas,
 * PrescriptionDetailDatas and TuiYaoDatas in that order. Changing BeginDate or EndDate rebuilds
 * SboxParamOfControl from the same store-control settings that LoadPatient sends to the server.
 */
namespace RenneZa.His.YaoFang.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Dynamic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using global::Renneza.Service.Client;
    using Newtonsoft.Json.Linq;
    using RenneZa.Common;
    using RenneZa.Common.Constant;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Util;
    using RenneZa.His.Common;
    using RenneZa.His.Models.Db;
    using RenneZa.His.Models.Model;
    using RenneZa.His.Models.View;
    using RenneZa.His.YaoFang.Service;
    using RenneZa.ThirdParty.Api.GzHealthCode;

    public class MenZhengTuiYaoViewModel : ListViewModel<ExpandoObject>
    {
        public bool SearchKeyFocus
        {
            get { return this.GetBool("SearchKeyFocus"); }
            set { SetValue(value, "SearchKeyFocus"); }
        }

        public bool BeginDateFocus
        {
            get { return this.GetBool("BeginDateFocus"); }
            set { SetValue(value, "BeginDateFocus"); }
        }

        public Dictionary<object, object> BingRenTypeMap
        {
            get { return (Dictionary<object, object>)GetValue("BingRenTypeMap"); }
            set { SetValue(value, "BingRenTypeMap"); }
        }
        public Dictionary<object, object> HaveDispenseMap
        {
            get { return (Dictionary<object, object>)GetValue("HaveDispenseMap"); }
            set { SetValue(value, "HaveDispenseMap"); }
        }

        public Dictionary<object, object> ChufangStateMap
        {
            get { return (Dictionary<object, object>)GetValue("ChufangStateMap"); }
            set { SetValue(value, "ChufangStateMap"); }
        }
        public Dictionary<object, object> OperatorMap
        {
            get { return (Dictionary<object, object>)GetValue("OperatorMap"); }
            set { SetValue(value, "OperatorMap"); }
        }
        public string PatientTypeValue
        {
            get { return GetString("PatientTypeValue"); }
            set { this.SetString(value, "PatientTypeValue"); }
        }
        public Dictionary<object, object> ContainerNumberMap
        {
            get { return (Dictionary<object, object>)GetValue("ContainerNumberMap"); }
            set { SetValue(value, "ContainerNumberMap"); }
        }

        public Dictionary<object, object> MaterialModes
        {
            get { return (Dictionary<object, object>)GetValue("MaterialModes"); }
            set { SetValue(value, "MaterialModes"); }
        }

        /// <summary>
        /// Setting either date rebuilds SboxParamOfControl at once, so the parameter string follows
        /// every date change without any separate refresh call.
        /// </summary>
        public DateTime BeginDate
        {
            get { return GetDateTime(DateTime.Now, "BeginDate"); }
            set
            {
                SetDateTime(value, "BeginDate");
                this.SearchKeyInit();
            }
        }

        public DateTime EndDate
        {
            get { return GetDateTime(DateTime.Now, "EndDate"); }
            set
            {
                SetDateTime(value, "EndDate");
                this.SearchKeyInit();
            }
        }

        public string SboxParamOfControl
        {
            get { return GetString("SboxParamOfControl"); }
            set { this.SetString(value, "SboxParamOfControl"); }
        }

        public string SboxServiceID
        {
            get { return GetString("SboxServiceID"); }
            set { this.SetString(value, "SboxServiceID"); }
        }

        /// <summary>
        /// A value that is non-blank after trimming starts a load straight from the setter, so
        /// entering a number fires the request. Null, empty or whitespace-only values are stored
        /// without loading. OnCommandLoadPatient does not use the 0 passed to it.
        /// </summary>
        public string ChuFangCode
        {
            get { return GetString("ChuFangCode"); }
            set
            {
                this.SetString(value, "ChuFangCode");
                if (!"".Equals(value?.Trim() ?? ""))
                {
                    OnCommandLoadPatient(0);
                }
            }
        }

        public List<ExpandoObject> UtilTypes
        {
            get { return (List<ExpandoObject>)GetValue("UtilTypes"); }
            set { SetValue(value, "UtilTypes"); }
        }

        public string HisCode
        {
            get { return GetString("HisCode"); }
            set { this.SetString(value, "HisCode"); }
        }

        public List<MzSettlementExt> PatientPrescriptionDatas
        {
            get { return (List<MzSettlementExt>)GetValue("PatientPrescriptionDatas"); }
            set { SetValue(value, "PatientPrescriptionDatas"); }
        }

        public List<MzYaoFangPrescriptionDetail> PrescriptionDetailDatas
        {
            get { return (List<MzYaoFangPrescriptionDetail>)GetValue("PrescriptionDetailDatas"); }
            set { SetValue(value, "PrescriptionDetailDatas"); }
        }

        public ObservableCollection<TuiYaoModel> TuiYaoDatas
        {
            get { return (ObservableCollection<TuiYaoModel>)GetValue("TuiYaoDatas"); }
            set { SetValue(value, "TuiYaoDatas"); }
        }

        public string GboxChuFagn
        {
            get { return GetString("GboxChuFagn"); }
            set { SetString(value, "GboxChuFagn"); }
        }
        public Dictionary<object, object> OpenDeptMap
        {
            get { return (Dictionary<object, object>)GetValue("OpenDeptMap"); }
            set { SetValue(value, "OpenDeptMap"); }
        }

        public Dictionary<object, object> OpenDoctorMap
        {
            get { return (Dictionary<object, object>)GetValue("OpenDoctorMap"); }
            set { SetValue(value, "OpenDoctorMap"); }
        }


        public Dictionary<object, object> MedicinalUnitMap
        {
            get { return (Dictionary<object, object>)GetValue("MedicinalUnitMap"); }
            set { SetValue(value, "MedicinalUnitMap"); }
        }

        public List<ExpandoObject> Operator
        {
            get { return (List<ExpandoObject>)GetValue("Operator"); }
            set { SetValue(value, "Operator"); }
        }

        public List<ExpandoObject> CostType
        {
            get { return (List<ExpandoObject>)GetValue("CostType"); }
            set { SetValue(value, "CostType"); }
        }

        internal bool UseTracingCode
        {
            get { return GetBool("UseTracingCode"); }
            set { this.SetValue(value, "UseTracingCode"); }
        }

        public ICommand CommandClear
        {
            get { return (ICommand)GetValue("CommandClear"); }
            set { SetValue(value, "CommandClear"); }
        }

        public ICommand CommandSubmit
        {
            get { return (ICommand)GetValue("CommandSubmit"); }
            set { SetValue(value, "CommandSubmit"); }
        }

        public ICommand CommandLoadPatient
        {
            get { return (ICommand)GetValue("CommandLoadPatient"); }
            set { SetValue(value, "CommandLoadPatient"); }
        }

        public ICommand CommandGzHealthCodeVerify
        {
            get { return (ICommand)GetValue("CommandGzHealthCodeVerify"); }
            set { SetValue(value, "CommandGzHealthCodeVerify"); }
        }

        /// <summary>
        /// Produces the string type#id#begin#end. Begin is the start of BeginDate's day and end is
        /// EndDate passed through DateTimeUtil.DateTimeToEnd, both converted to long timestamps.
        /// The id is the current user when store control is on with type 1, the department when it
        /// is type 2, and otherwise 0. For example, type 2 with department 15 gives
        /// "2#15#&lt;begin&gt;#&lt;end&gt;".
        /// </summary>
        private void SearchKeyInit()
        {
            if (BeginDate == null || BeginDate == DateTime.MinValue)
                return;
            if (this.EndDate == null || this.EndDate == DateTime.MinValue)
                return;

            var endDate = DateTimeUtil.DateTimeToEnd(this.EndDate);
            var beginDate = DateTimeUtil.DateTimeToLongTimeStamp(this.BeginDate.Date);
            var endDateLong = DateTimeUtil.DateTimeToLongTimeStamp(endDate);

            long useUserOrDepId = 0;
            int controlKuFangType = SysConstant.ControlKuFangType;
            if (SysConstant.IsControlKuFang)
            {
                if (controlKuFangType == 1)
                {
                    useUserOrDepId = His.his.UserId;
                }
                else if (controlKuFangType == 2)
                {
                    useUserOrDepId = His.his.DepartmentIdInt;
                }
            }

            this.SboxParamOfControl = $"{controlKuFangType}#{useUserOrDepId}#{beginDate}#{endDateLong}";
        }



        /// <summary>
        /// Command handler for a lookup by prescription number. Nothing happens if Validate fails,
        /// and a blank ChuFangCode only shows a warning. This means LoadPatient is always called
        /// here with no patient code and searches by chufangno.
        /// </summary>
        public void OnCommandLoadPatient(object parameter)
        {
            if (Validate())
            {
                if ("".Equals(ChuFangCode?.Trim() ?? ""))
                {
                    ShowErrorMsg("请输入退药需要的处方流水号！", IconType.Warning);
                    return;
                }
                LoadPatient();
            }
        }

        /// <summary>
        /// Shared by the number path and the health-code path. An empty patientCode sends
        /// chufangno, and a non-empty one sends patientCode instead. Because the method is async
        /// void, callers cannot await it and carry on at once. It reports every outcome, including
        /// exceptions, through ShowErrorMsg, and the finally block hides the loading indicator
        /// after a failure too.
        /// </summary>
        private async void LoadPatient(string patientCode = "")
        {
            this.PatientPrescriptionDatas = null;//每次加载的时候，把处方列表数据清空 和 选中处方取消选中
            Loading.Show("正在加载相应病人的处方...");
            try
            {
                var request = ServiceRequestV2.Get(ServiceNames.PatientService + ".DrugReFeeChufang");

                if (string.IsNullOrEmpty(patientCode))
                {
                    request.Arg("chufangno", this.ChuFangCode);
                }
                else
                {
                    request.Arg("patientCode", patientCode);
                }
                // The first call reads the settlement list. A null or empty result stops the load
                // here with a warning, and PatientPrescriptionDatas stays null from the reset
                // above.
                var prescriptions = await request.RequestList<MzSettlementExt>("prescriptions");
                if (prescriptions == null || prescriptions.Count == 0)
                {
                    ShowErrorMsg("无当前可选处方的信息！", IconType.Warning);
                }
                else
                {
                    this.PatientPrescriptionDatas = prescriptions;

                    // A fresh request to the same service method is built for the detail lines. It
                    // carries the same lookup argument plus the store-control pair, worked out as
                    // in SearchKeyInit. Its result is read from the same prescriptions key but
                    // typed as detail rows.
                    request = ServiceRequestV2.Get(ServiceNames.PatientService + ".DrugReFeeChufang");
                    if (string.IsNullOrEmpty(patientCode))
                    {
                        request.Arg("chufangno", this.ChuFangCode);
                    }
                    else
                    {
                        request.Arg("patientCode", patientCode);
                    }

                    long useUserOrDepId = 0;
                    int controlKuFangType = SysConstant.ControlKuFangType;
                    if (SysConstant.IsControlKuFang)
                    {
                        if (controlKuFangType == 1)
                        {
                            useUserOrDepId = His.his.UserId;
                        }
                        else if (controlKuFangType == 2)
                        {
                            useUserOrDepId = His.his.DepartmentIdInt;
                        }
                    }
                    request.Arg("controlKuFangType", controlKuFangType);
                    request.Arg("useUserOrDepId", useUserOrDepId);

                    var allDetail = await request.RequestList<MzYaoFangPrescriptionDetail>("prescriptions");

                    // A null detail list is swapped for an empty one, so the loop is simply
                    // skipped. Each detail is passed to HisUtils.GetYbMatchItemByCode along with
                    // its ItemCode.
                    foreach (var drugItemStock in allDetail ?? new List<MzYaoFangPrescriptionDetail>())
                    {
                        // 医保诊疗项目匹配
                        HisUtils.GetYbMatchItemByCode(drugItemStock.ItemCode, drugItemStock);
                    }

                    this.PrescriptionDetailDatas = allDetail;

                    if (allDetail != null && allDetail.Count > 0)
                    {
                        // Details that share DrugStockId, ItemCode and ItemName collapse into one
                        // row, and DrugBackCount is the sum of their quantities, each cast to int
                        // first. For example, two lines of the same stock with 2 and 3 give one
                        // row of 5. If Quantity holds a fraction, the cast drops it before adding.
                        var tuiyaoDatas = allDetail.GroupBy(g => new
                        {
                            g.DrugStockId,
                            g.ItemCode,
                            g.ItemName,
                        }).Select(group => new TuiYaoModel
                        {
                            DrugStockId = group.Key.DrugStockId, //退药药品库存ID
                            ItemCode = group.Key.ItemCode, //退药药品编码
                            ItemName = group.Key.ItemName, //退药药品名称  
                            DrugBackCount = group.Sum(s => (int)s.Quantity),
                        });

                        // The grouping query is enumerated only here, into a new collection that
                        // replaces the rows from any earlier load.
                        this.TuiYaoDatas = new ObservableCollection<TuiYaoModel>(tuiyaoDatas);
                        this.ShowErrorMsg("加载病人处方成功！", IconType.Success);
                    }
                    else
                    {
                        // Reached when the settlement list was non-empty but the detail call
                        // returned nothing, so PrescriptionDetailDatas has just been set to null
                        // or an empty list.
                        this.ShowErrorMsg("该病人无处方数据！", IconType.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg($"操作失败：" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading.Hide();
            }
        }

        /// <summary>
        /// 健康码核验
        /// </summary>
        /// <param name="obj"></param>
        internal async void GzHealthCodeVerify(object obj)
        {
            // Verifies a health code, maps the GzCodeID it returns to a patient code, and loads by
            // that code. Unlike OnCommandLoadPatient, this path skips both Validate and the
            // ChuFangCode check.
            try
            {

                var response = await HealthCodeUtil.HealthCodeVerify("对应国家平台的健康二维码"); // 核验二维码健康码

                string patientCode = await HealthCodeUtil.FindGzHealthCodeCaseKey(response.GzCodeID, "3"); // 根据 核验二维码返回的GzCodeID 查询HIS平台自动匹配的 PatientCode

                if (!string.IsNullOrEmpty(patientCode))
                {
                    // LoadPatient is not awaited, and its own errors go to ShowErrorMsg. Failures
                    // in the two verification calls land in the catch below as a Messager warning
                    // instead.
                    LoadPatient(patientCode);
                }
                else
                {
                    // With the null-conditional call, a null Messager means this warning and the
                    // one in the catch are not shown at all.
                    Messager?.Warning("门诊病历资料未授权该健康码，请先获取患者授权！");
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }
    }
}
