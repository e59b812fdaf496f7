/*
 * A modal view model for editing a patient case's insurance settlement data: the case info fields
 * plus three editable lists of diagnoses, surgeries and blood transfusion records. Init must run
 * first. It stores the parent and the model, builds the code-to-name maps, builds the doctor list,
 * fills empty nursing days and loads the three lists from the services. The commands wired in the
 * constructor change the lists only in memory, and the edit dialogs get this view model through
 * SeltInfoFgmVm. Nothing is written back until SaveCommand checks the lists and sends the case
 * info and all three lists in one call.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Fragments;
using Renneza.Service.Client;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    #region 医保信息

    /// <summary>
    /// Every bindable property keeps its value in the ModalViewModel base through GetValue and
    /// SetValue, not in fields of this class.
    /// </summary>
    public class PatientYbSeltInfoFgmVm : ModalViewModel
    {

        /// <summary>
        /// Set by Init. The import commands read the HIS diagnosis and surgery lists from it.
        /// </summary>
        public PatientBLHomeFgmVM ParentVm
        {
            get => (PatientBLHomeFgmVM)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Setting Model also replaces PatientCaseInfo with its CaseInfo, or with null when the
        /// model is null. Most methods here read PatientCaseInfo without a null check, so the model
        /// must carry case info before any command runs.
        /// </summary>
        public PatientCaseModel Model
        {
            get => (PatientCaseModel)GetValue();
            set
            {
                SetValue(value);
                PatientCaseInfo = value?.CaseInfo;
            }
        }


        public PatientCaseInfo PatientCaseInfo
        {
            get => (PatientCaseInfo)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Maps base dictionary Id to Name, with both boxed as object. It is filled in Init from
        /// the local HIS cache.
        /// </summary>
        public Dictionary<Object, Object> HI_PAYMTDMap
        {
            get => (Dictionary<Object, Object>)GetValue();
            set => SetValue(value);
        }

        public Dictionary<Object, Object> IPT_MED_TYPEMap
        {
            get => (Dictionary<Object, Object>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<Object, Object> NWB_ADM_TYPEMap
        {
            get => (Dictionary<Object, Object>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<Object, Object> BLD_CATMap
        {
            get => (Dictionary<Object, Object>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<Object, Object> DIAG_TYPEMap
        {
            get => (Dictionary<Object, Object>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<Object, Object> ADM_COND_TYPEMap
        {
            get => (Dictionary<Object, Object>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<Object, Object> MAINDIAG_FLAGMap
        {
            get => (Dictionary<Object, Object>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<Object, Object> OPRN_OPRT_TYPEMap
        {
            get => (Dictionary<Object, Object>)GetValue();
            set => SetValue(value);
        }
        public Dictionary<Object, Object> ANST_WAYMap
        {
            get => (Dictionary<Object, Object>)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// Bound to OnAutoCalculateHuLiCommand, which refills the four nursing-level day counts.
        /// </summary>
        public ICommand AutoCalculateHuLiCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Bound to OnRefreshDetailNoCommand, which derives the next cost-detail serial number from
        /// the discharge year.
        /// </summary>
        public ICommand RefreshDetailNoCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public Dictionary<Object, Object> SP_PSN_TYPEMap
        {
            get => (Dictionary<Object, Object>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Static, so one successful fetch is shared by every instance for the rest of the process.
        /// Init requests it again only while it is still null. The surgery import uses it to turn a
        /// HIS anesthesia DictCode into a BaCode.
        /// </summary>
        private static List<BaseDict> AnesthesiaTypeList { get; set; }

        /// <summary>
        /// Fills the parent and model first, because the later steps read PatientCaseInfo and
        /// Model.Info. The awaited service calls run in order, so the three lists are assigned only
        /// after the earlier lookups finish.
        /// </summary>
        public async Task Init(PatientBLHomeFgmVM parentVm, PatientCaseModel model)
        {
            ParentVm = parentVm;
            Model = model;

            // ToDictionary throws if the cached dictionary holds the same Id twice, and Init then
            // stops at that point.
            HI_PAYMTDMap = HisLocalCacheUtil.LoadBaseDict("HI_PAYMTD").ToDictionary(k => (object)k.Id, v => (object)v.Name);
            IPT_MED_TYPEMap = HisLocalCacheUtil.LoadBaseDict("IPT_MED_TYPE").ToDictionary(k => (object)k.Id, v => (object)v.Name);
            NWB_ADM_TYPEMap = HisLocalCacheUtil.LoadBaseDict("NWB_ADM_TYPE").ToDictionary(k => (object)k.Id, v => (object)v.Name);
            BLD_CATMap = HisLocalCacheUtil.LoadBaseDict("BLD_CAT").ToDictionary(k => (object)k.Id, v => (object)v.Name);
            SP_PSN_TYPEMap = HisLocalCacheUtil.LoadBaseDict("SP_PSN_TYPE").ToDictionary(k => (object)k.Id, v => (object)v.Name);

            // The remote call happens only on the first Init, or after an earlier call left the
            // list null.
            if (AnesthesiaTypeList == null)
            {
                AnesthesiaTypeList = await ServiceRequestV2
                     .Get("/hospital/hosmrcng/query/queryGwSysCode")
                     .Arg("codeType", "ANESTHESIATYPE")
                     .RequestList<BaseDict>("operation");
            }

            // These fixed maps use string keys. The values stored in the diagnosis and surgery
            // records must match these keys as strings to find a name.
            DIAG_TYPEMap = new Dictionary<object, object>{
                {"1","主要诊断"},
                {"2","其他诊断" },
                {"3","入院病情诊断"},
            };

            ADM_COND_TYPEMap = new Dictionary<object, object>{
                {"1","已确定" },
                {"2","情况不明" },
                {"3","临床未作诊断" },
                {"4","不确定" }
            };

            MAINDIAG_FLAGMap = new Dictionary<object, object> {
                {"0" ,"其他诊断" },
                {"1" ,"主要诊断" },
            };

            OPRN_OPRT_TYPEMap = new Dictionary<object, object>
            {
                {"1","主要手术" },
                {"2","其他手术" },
            };

            // The empty key maps to an empty name. This gives a blank anesthesia way a matching
            // entry, and the surgery import writes "" when it cannot set a code.
            ANST_WAYMap = new Dictionary<object, object>
            {
                {"", "" },
                {"1" ,"全身麻醉"},
                {"021" ,"静脉全身麻醉"},
                {"022" ,"静吸复合全身麻醉"},
                {"023" ,"静脉复合局部麻醉"},
                {"003" ,"基础麻醉(神经安定镇痛麻醉)"},
                {"009" ,"椎管内麻醉"},
                {"091" ,"硬膜外腔麻醉"},
                {"4" ,"蛛网膜下腔麻醉"},
                {"2" ,"硬膜外腔-蛛网膜下腔联合麻醉"},
                {"002" ,"局部麻醉"},
                {"028" ,"表面麻醉"},
                {"029" ,"局部浸润麻醉"},
                {"031" ,"神经丛(神经干，神经根)阻滞麻醉"},
                {"032" ,"其它部位神经阻滞麻醉"},
                {"3" ,"局部浸润麻醉加神经阻滞麻醉"},
                {"004" ,"针灸麻醉"},
                {"005" ,"物理麻醉"},
                {"006" ,"药物性能量阻滞"},
                {"007" ,"复合麻醉"},
                {"008" ,"其它麻醉"},
                {"099" ,"无麻醉"}
            };
            // The blank doctor with Id 0 is inserted at the front before filtering. The FindAll
            // that follows keeps only entries whose IsDoctor is 1.
            var doctorList = HisLocalCacheUtil.LoadDoctorList(RenneZa.His.Common.His.his.HospitalCode);
            doctorList.Insert(0, new CachedDoctor { Id = 0, Name = "" });
            var keshiDocList = doctorList.FindAll(d => d.IsDoctor == 1);
            // Each doctor is projected to an ExpandoObject that carries only Id and Name.
            KeShiDoctorList = new List<Object>(keshiDocList.Select(d =>
            {
                dynamic doc = new ExpandoObject();
                doc.Id = d.Id;
                doc.Name = d.Name;
                return (Object)doc;
            }));

            // Nursing days are fetched only when all four levels are null, so any value already
            // entered is kept. The result is cast to Dictionary<string, int> and read by the keys
            // "0" to "3". A different type or a missing key throws and ends Init.
            if (PatientCaseInfo.HuliLv0 == null &&
                   PatientCaseInfo.HuliLv1 == null &&
                   PatientCaseInfo.HuliLv2 == null &&
                   PatientCaseInfo.HuliLv3 == null)
            {
                var d = (Dictionary<string, int>)(await Api.V2.Emr.Api.PatientCaseInfoApi.FindPatientNursingDays(PatientCaseInfo.PatientId));
                PatientCaseInfo.HuliLv0 = d["0"];
                PatientCaseInfo.HuliLv1 = d["1"];
                PatientCaseInfo.HuliLv2 = d["2"];
                PatientCaseInfo.HuliLv3 = d["3"];
            }

            // Both names embed the hospital code. For example, code "H1" gives
            // "init_params_H1_1.json" and "init_params_ch_H1_1.json".
            ZhenDuanParamsStr = "init_params_" + RenneZa.His.Common.His.his.HospitalCode + "_1.json";
            ZhenDuanParamsChStr = "init_params_ch_" + RenneZa.His.Common.His.his.HospitalCode + "_1.json";

            // A null service result becomes an empty list, so Any, Add and Concat in the commands
            // never see null.
            DiagList = (await YbPatientDiagApi.List(RenneZa.His.Common.His.his.HospitalCode, Model.Info.Id, Model.Info.PatientCode)) ?? new List<YbPatientDiag>();
            SurgeryList = (await YbPatientSurgeryApi.List(RenneZa.His.Common.His.his.HospitalCode, Model.Info.Id, Model.Info.PatientCode)) ?? new List<YbPatientSurgery>();
            BloodList = (await YbPatientBloodRecApi.List(RenneZa.His.Common.His.his.HospitalCode, Model.Info.Id, Model.Info.PatientCode)) ?? new List<YbPatientBloodRec>();
        }

        /// <summary>
        /// The checks run in order and stop at the first failure. Each failure clears earlier
        /// errors, records exactly one error under the field's key and returns false. Only when
        /// every check passes does the base validation decide.
        /// </summary>
        public override bool Validate()
        {
            if (String.IsNullOrEmpty(PatientCaseInfo?.HiPaymtd))
            {
                ClearError();
                AddError("HiPaymtd", "请录入医疗支付方式");
                return false;
            }
            if (String.IsNullOrEmpty(PatientCaseInfo?.IptMedType))
            {
                ClearError();
                AddError("IptMedType", "请录入新生儿入院");
                return false;
            }

            if (String.IsNullOrEmpty(PatientCaseInfo?.IptMedType))
            {
                ClearError();
                AddError("IptMedType", "请录入新生儿入院");
                return false;
            }

            // Once a blood amount is present, both the blood category and the unit are required.
            // The error is reported under BldCat even when only the unit is missing.
            if (PatientCaseInfo?.BldAmt != null)
            {
                if (String.IsNullOrEmpty(PatientCaseInfo.BldCat) || String.IsNullOrEmpty(PatientCaseInfo.BldUnt))
                {
                    ClearError();
                    AddError("BldCat", "填写输血量后，请补充血液品种、计量单位");
                    return false;
                }
            }

            // The base check runs only after all the settlement-specific checks have passed.
            return base.Validate();
        }
        public string ZhenDuanParamsStr { get => GetString(); set => SetValue(value); }
        public string ZhenDuanParamsChStr { get => GetString(); set => SetValue(value); }

        public List<YbPatientDiag> DiagList { get => (List<YbPatientDiag>)GetValue(); set => SetValue(value); }
        public YbPatientDiag SelectedDiag { get => (YbPatientDiag)GetValue(); set => SetValue(value); }

        public List<YbPatientSurgery> SurgeryList { get => (List<YbPatientSurgery>)GetValue(); set => SetValue(value); }
        public YbPatientSurgery SelectedSurgery { get => (YbPatientSurgery)GetValue(); set => SetValue(value); }


        public List<YbPatientBloodRec> BloodList { get => (List<YbPatientBloodRec>)GetValue(); set => SetValue(value); }
        public YbPatientBloodRec SelectedBlood { get => (YbPatientBloodRec)GetValue(); set => SetValue(value); }

        /// <summary>
        /// The user is asked to confirm only when at least one level already has a value. An
        /// all-null set is overwritten without asking.
        /// </summary>
        private async void OnAutoCalculateHuLiCommand(object obj)
        {
            if (PatientCaseInfo.HuliLv0 != null || PatientCaseInfo.HuliLv1 != null ||
                PatientCaseInfo.HuliLv2 != null || PatientCaseInfo.HuliLv3 != null)
                if (WdWinUtils.AskYesNo("已经存在护理天数信息，是否重新生成？", "提示") != MessageBoxResult.Yes)
                    return;

            // The insurance-side calculation by RegisterId is tried first. If it returns null, the
            // per-patient nursing-day lookup fills the four levels instead. An exception from
            // either path is shown, and the user is asked to correct the values by hand.
            try
            {
                dynamic res = await RenneZa.His.YiBao.Fragments.UploadCostDetailToYBMgrFgmVM.CalculateHuLiDays(Model.ZhuYuanInfo.RegisterId);
                if (res != null)
                {
                    PatientCaseInfo.HuliLv0 = res.HuliLv0;
                    PatientCaseInfo.HuliLv1 = res.HuliLv1;
                    PatientCaseInfo.HuliLv2 = res.HuliLv2;
                    PatientCaseInfo.HuliLv3 = res.HuliLv3;
                }
                else
                {
                    Dictionary<string, int> d = (Dictionary<string, int>)(await Api.V2.Emr.Api.PatientCaseInfoApi.FindPatientNursingDays(PatientCaseInfo.PatientId));
                    PatientCaseInfo.HuliLv0 = d["0"];
                    PatientCaseInfo.HuliLv1 = d["1"];
                    PatientCaseInfo.HuliLv2 = d["2"];
                    PatientCaseInfo.HuliLv3 = d["3"];
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("自动生成失败，请手工修改。" + e.Message);
            }
        }

        /// <summary>
        /// A discharge time is required because the serial number is built from the discharge year.
        /// </summary>
        private async void OnRefreshDetailNoCommand(object obj)
        {
            if (Model.ZhuYuanInfo.LeaveTime == null)
            {
                WdWinUtils.Alert("【出院时间】为空，无法自动获取收费明细流水号", "提示");
                return;
            }
            try
            {
                int year = Model.ZhuYuanInfo.LeaveTime.Value.Year;
                // The server is asked for the largest existing number from January 1 of the
                // previous year up to January 1 of the next year. The current number of this case
                // is also passed.
                var seqStr = await PatientCaseInfoApi.FindMaxYbCostDetailNo(RenneZa.His.Common.His.his.HospitalCode, new DateTime(year - 1, 1, 1), new DateTime(year + 1, 1, 1), PatientCaseInfo.YbCostDetailNo);
                // The floor for the year is the last two digits times 10,000,000, plus 1. A year
                // ending in 23 gives 230000001. Even 99 gives 990000001, which still fits in an
                // int.
                int minNo = year % 100 * 10000000 + 1;
                // If the server returns "230000057", the result is 230000058. A value below the
                // floor, such as "220000900", or an unparsable string (which TryParse turns into
                // 0) leaves the floor 230000001 in place.
                if (!String.IsNullOrEmpty(seqStr))
                {
                    int seqCodeThisYear;
                    int.TryParse(seqStr, out seqCodeThisYear);
                    if (seqCodeThisYear >= minNo)
                        minNo = seqCodeThisYear + 1;
                }
                // The number is stored back as its decimal string.
                PatientCaseInfo.YbCostDetailNo = minNo + "";

            }
            catch (Exception e)
            {
                ShowErrorMsg("生成收费明细流水号失败，请手工修改。" + e.Message);
            }
        }

        /// <summary>
        /// The new entry becomes the main diagnosis ("1") only when the list is empty. Otherwise it
        /// is "0". The date falls back from the discharge time to the admission time, and Value
        /// throws if both are null.
        /// </summary>
        private void OnAddZhenDuanCommand(object obj)
        {
            YbPatientDiag d = new YbPatientDiag() { MaindiagFlag = DiagList.Any() ? "0" : "1" };
            d.DiagDate = Model.ZhuYuanInfo.LeaveTime ?? Model.ZhuYuanInfo.EnterTime.Value;

            // The dialog edits d in place. On cancel, d is dropped and the list is untouched.
            EditYbDiagFgm f = new EditYbDiagFgm { Model = { DiagInfo = d, SeltInfoFgmVm = this } };
            var d1 = new FragmentDialogWindow(f);
            if (d1.ShowDialog() == true)
            {
                d.RegisterId = this.Model.ZhuYuanInfo.RegisterId;
                DiagList.Add(d);
                // Reassigning a new list gives the property a fresh reference through SetValue.
                // Add on its own changes the list without going through the setter.
                DiagList = new List<YbPatientDiag>(DiagList);
            }
        }

        private void OnEditZhenDuanCommand(object obj)
        {
            if (SelectedDiag == null) return;
            // A JSON round trip gives the dialog a separate copy. Edits reach the list only on OK,
            // and cancelling leaves the selected entry as it was.
            var newobj = JsonConvert.DeserializeObject<YbPatientDiag>(JsonConvert.SerializeObject(SelectedDiag));
            EditYbDiagFgm f = new EditYbDiagFgm { Model = { DiagInfo = newobj, SeltInfoFgmVm = this } };
            var d1 = new FragmentDialogWindow(f);
            if (d1.ShowDialog() == true)
            {
                // The edited copy replaces the original at the same position, so the order is
                // kept.
                var currentIndex = DiagList.IndexOf(SelectedDiag);
                DiagList.Remove(SelectedDiag);
                DiagList.Insert(currentIndex, newobj);
                DiagList = new List<YbPatientDiag>(DiagList);
            }
        }

        /// <summary>
        /// The entry is removed only after the user confirms in the dialog.
        /// </summary>
        private void OnDeleteZhenDuanCommand(object obj)
        {
            if (SelectedDiag == null) return;
            if (WdWinUtils.AskYesNo("请确认无误后，点【确定】执行删除操作", "提示") != MessageBoxResult.Yes)
                return;
            DiagList.Remove(SelectedDiag);
            DiagList = new List<YbPatientDiag>(DiagList);
        }

        /// <summary>
        /// The command parameter is an integer offset, such as -1 to move up or 1 to move down. The
        /// selected entry swaps places with the entry at that offset.
        /// </summary>
        private void OnMoveZhenDuanCommand(object obj)
        {
            if (SelectedDiag == null || obj == null) return;

            if (Int32.TryParse(obj.ToString(), out int offset))
            {
                int currentIndex = DiagList.IndexOf(SelectedDiag);
                int destIndex = currentIndex + offset;
                // Moves past either end do nothing. With three entries and the last one selected,
                // offset 1 gives index 3, which is greater than 2, so the method returns.
                if (destIndex < 0 || destIndex > DiagList.Count - 1)
                    return;
                var temp = DiagList[destIndex];
                DiagList[destIndex] = DiagList[currentIndex];
                DiagList[currentIndex] = temp;
                DiagList = new List<YbPatientDiag>(DiagList);
            }
        }

        /// <summary>
        /// The user is asked for confirmation only when diagnoses already exist. Answering no
        /// cancels the import, and answering yes appends the new entries to the existing ones.
        /// </summary>
        private void OnImportZhenDuanCommand(object obj)
        {
            if (DiagList.Any() && WdWinUtils.AskYesNo("当前存在诊断信息，是否追加新的诊断信息？", "提示") != MessageBoxResult.Yes)
                return;

            // HIS diagnoses without an insurance code are skipped.
            List<PatientDiagnosisRec> zhenDuanList = ParentVm.ZhenDuanVM.ZhenDuanList.ToList().FindAll(zd => !string.IsNullOrEmpty(zd.YbCode));//过滤出医保疾病编码不为空的诊断信息

            if (!zhenDuanList.Any())
            {
                ShowInfoMsg("诊断录入中，没有可用的医保诊断信息！");
                return;
            }

            List<YbPatientDiag> list = new List<YbPatientDiag>();

            // The search starts from whether the existing list already has a main diagnosis, so an
            // import never adds a second one.
            bool mianDiagFlag = DiagList.Any(x => "1".Equals(x.MaindiagFlag));
            string registerId = this.Model.ZhuYuanInfo.RegisterId;
            foreach (PatientDiagnosisRec zd in zhenDuanList)
            {
                YbPatientDiag d = new YbPatientDiag() { RegisterId = registerId };
                // A HIS type missing from HIS2YIBAO_DIAG_TYPE is imported as type "3".
                d.DiagType = HisEnumUtility.HIS2YIBAO_DIAG_TYPE.ContainsKey(zd.Type) ? HisEnumUtility.HIS2YIBAO_DIAG_TYPE[zd.Type] : "3";
                d.DiagCode = zd.YbCode;
                d.DiagName = zd.YbName;
                d.AdmCondType = zd.RuYuanStatus;
                d.MaindiagFlag = "0";

                // The date falls back from the HIS diagnosis date to the discharge time, then to
                // the admission time.
                d.DiagDate = zd.DiagDate ?? Model.ZhuYuanInfo.LeaveTime ?? Model.ZhuYuanInfo.EnterTime.Value;

                // While the list holds no main diagnosis, only the first imported entry whose mapped
                // type is "1" or "3" becomes the main diagnosis, so at most one import gets
                // MaindiagFlag "1". If none qualifies, every
                // imported entry stays "0".
                if (!mianDiagFlag && ("3".Equals(d.DiagType) || "1".Equals(d.DiagType)))//在没有主诊断的情况下，将第一个【门诊诊断或入院诊断】设置为【主诊断】
                {
                    mianDiagFlag = true;
                    d.MaindiagFlag = "1";
                }

                list.Add(d);
            }

            // The imported entries are appended to whatever DiagList held before.
            DiagList = new List<YbPatientDiag>(DiagList.Concat(list));
            // The count reports only the newly imported entries, not the total length of the list.
            ShowSuccessMsg($"成功导入{list.Count}条诊断");
        }
        #region 手术

        /// <summary>
        /// Mirrors the diagnosis import. Existing surgeries are kept, and the user is asked before
        /// appending to a non-empty list.
        /// </summary>
        private void OnImportSurgeryCommand(object obj)
        {
            if (SurgeryList.Any() && WdWinUtils.AskYesNo("当前存在手术列表信息，是否追加新的手术信息？", "提示") != MessageBoxResult.Yes)
                return;

            List<PatientSurgeryRec> surgeryList = ParentVm.SurgeryVM.SurgeryList.ToList().FindAll(s => !string.IsNullOrEmpty(s.YbCode));//过滤出医保疾病编码不为空的手术信息

            if (!surgeryList.Any())
            {
                ShowInfoMsg("手术列表中，没有可用的医保手术编码信息！");
                return;
            }

            List<YbPatientSurgery> list = new List<YbPatientSurgery>();

            // The main-surgery search starts from whether any existing surgery already has type
            // "1".
            bool surgeryFlag = SurgeryList.Any(x => "1".Equals(x.OprnOprtType));
            string registerId = this.Model.ZhuYuanInfo.RegisterId;
            foreach (PatientSurgeryRec s in surgeryList)
            {

                // The first imported surgery gets OprnOprtType "1" when the list holds no type "1"
                // yet, and every later one gets "2".
                // The save check allows at most one "1".
                YbPatientSurgery d = new YbPatientSurgery()
                {
                    RegisterId = registerId,
                    OprnOprtType = !surgeryFlag ? "1" : "2",
                    OprnOprtCode = s.YbCode,
                    OprnOprtName = s.YbName,
                    AnstWay = s.AnesthesiaType,
                    AnstDrCode = s.AnesthesiaDoctorId,
                    AnstDrName = s.AnesthesiaDoctor,
                    OperDrCode = s.DoctorId ?? 0,
                    OperDrName = s.Doctor,
                    OprnOprtBegntime = s.SgrBegin,
                    OprnOprtEndtime = s.SgrEnd,
                    AnstBegntime = s.AnesthesiaBegin,
                    AnstEndtime = s.AnesthesiaEnd
                };

                //将麻醉类别的汉字转化成医保码
                if (!String.IsNullOrEmpty(d.AnstWay) && AnesthesiaTypeList != null)
                {
                    // When a DictCode matches, it is replaced by the insurance BaCode. When
                    // nothing matches, the HIS value is kept unchanged.
                    BaseDict bd = AnesthesiaTypeList.Find(a => Object.Equals(a.DictCode, d.AnstWay));
                    if (bd != null)
                        d.AnstWay = bd.BaCode;
                }
                else { d.AnstWay = ""; }

                if (!surgeryFlag) surgeryFlag = true;

                list.Add(d);
            }

            // The imported surgeries are appended to whatever SurgeryList held before.
            SurgeryList = new List<YbPatientSurgery>(SurgeryList.Concat(list));
            ShowSuccessMsg($"成功导入{list.Count}条手术信息");
        }

        /// <summary>
        /// A surgery is added as main ("1") only when the list is completely empty. Otherwise it is
        /// "2", even when no existing entry is main.
        /// </summary>
        private void OnAddSurgeryCommand(object obj)
        {
            YbPatientSurgery d = new YbPatientSurgery() { OprnOprtType = SurgeryList.Any() ? "2" : "1" };

            EditYbSurgeryFgm f = new EditYbSurgeryFgm { Model = { SurgeryInfo = d, SeltInfoFgmVm = this } };
            var d1 = new FragmentDialogWindow(f);
            if (d1.ShowDialog() == true)
            {
                d.RegisterId = this.Model.ZhuYuanInfo.RegisterId;
                SurgeryList.Add(d);
                SurgeryList = new List<YbPatientSurgery>(SurgeryList);
            }
        }

        private void OnEditSurgeryCommand(object obj)
        {
            if (SelectedSurgery == null) return;
            // The JSON copy keeps dialog edits away from the listed surgery until the user clicks
            // OK.
            var newobj = JsonConvert.DeserializeObject<YbPatientSurgery>(JsonConvert.SerializeObject(SelectedSurgery));
            EditYbSurgeryFgm f = new EditYbSurgeryFgm { Model = { SurgeryInfo = newobj, SeltInfoFgmVm = this } };
            var d1 = new FragmentDialogWindow(f);
            if (d1.ShowDialog() == true)
            {
                var currentIndex = SurgeryList.IndexOf(SelectedSurgery);
                SurgeryList.Remove(SelectedSurgery);
                SurgeryList.Insert(currentIndex, newobj);
                SurgeryList = new List<YbPatientSurgery>(SurgeryList);
            }
        }

        /// <summary>
        /// The surgery is removed only after confirmation. The list is then reassigned as a new
        /// copy.
        /// </summary>
        private void OnDeleteSurgeryCommand(object obj)
        {
            if (SelectedSurgery == null) return;
            if (WdWinUtils.AskYesNo("请确认无误后，点【确定】执行删除操作", "提示") != MessageBoxResult.Yes)
                return;
            SurgeryList.Remove(SelectedSurgery);
            SurgeryList = new List<YbPatientSurgery>(SurgeryList);
        }

        /// <summary>
        /// Same offset-swap rule as the diagnosis move, with out-of-range targets ignored.
        /// </summary>
        private void OnMoveSurgeryCommand(object obj)
        {
            if (SelectedSurgery == null || obj == null) return;

            if (Int32.TryParse(obj.ToString(), out int offset))
            {
                int currentIndex = SurgeryList.IndexOf(SelectedSurgery);
                int destIndex = currentIndex + offset;
                if (destIndex < 0 || destIndex > SurgeryList.Count - 1)
                    return;
                var temp = SurgeryList[destIndex];
                SurgeryList[destIndex] = SurgeryList[currentIndex];
                SurgeryList[currentIndex] = temp;
                SurgeryList = new List<YbPatientSurgery>(SurgeryList);
            }
        }

        #endregion

        #region 输血
        /// <summary>
        /// A blood record starts with no defaults. Its RegisterId is set only after the dialog
        /// returns OK.
        /// </summary>
        private void OnAddBloodCommand(object obj)
        {
            YbPatientBloodRec d = new YbPatientBloodRec() { };

            EditYbBloodFgm f = new EditYbBloodFgm { Model = { BloodInfo = d, SeltInfoFgmVm = this } };
            var d1 = new FragmentDialogWindow(f);
            if (d1.ShowDialog() == true)
            {
                d.RegisterId = this.Model.ZhuYuanInfo.RegisterId;
                BloodList.Add(d);
                BloodList = new List<YbPatientBloodRec>(BloodList);
            }
        }

        /// <summary>
        /// The JSON copy is edited in the dialog and replaces the original at the same index on OK.
        /// </summary>
        private void OnEditBloodCommand(object obj)
        {
            if (SelectedBlood == null) return;
            var newobj = JsonConvert.DeserializeObject<YbPatientBloodRec>(JsonConvert.SerializeObject(SelectedBlood));
            EditYbBloodFgm f = new EditYbBloodFgm { Model = { BloodInfo = newobj, SeltInfoFgmVm = this } };
            var d1 = new FragmentDialogWindow(f);
            if (d1.ShowDialog() == true)
            {
                var currentIndex = BloodList.IndexOf(SelectedBlood);
                BloodList.Remove(SelectedBlood);
                BloodList.Insert(currentIndex, newobj);
                BloodList = new List<YbPatientBloodRec>(BloodList);
            }
        }

        /// <summary>
        /// The record is deleted only after the user confirms.
        /// </summary>
        private void OnDeleteBloodCommand(object obj)
        {
            if (SelectedBlood == null) return;
            if (WdWinUtils.AskYesNo("请确认无误后，点【确定】执行删除操作", "提示") != MessageBoxResult.Yes)
                return;
            BloodList.Remove(SelectedBlood);
            BloodList = new List<YbPatientBloodRec>(BloodList);
        }

        /// <summary>
        /// Same offset-swap rule as the other two lists, with out-of-range targets ignored.
        /// </summary>
        private void OnMoveBloodCommand(object obj)
        {
            if (SelectedBlood == null || obj == null) return;

            if (Int32.TryParse(obj.ToString(), out int offset))
            {
                int currentIndex = BloodList.IndexOf(SelectedBlood);
                int destIndex = currentIndex + offset;
                if (destIndex < 0 || destIndex > BloodList.Count - 1)
                    return;
                var temp = BloodList[destIndex];
                BloodList[destIndex] = BloodList[currentIndex];
                BloodList[currentIndex] = temp;
                BloodList = new List<YbPatientBloodRec>(BloodList);
            }
        }

        #endregion


        /// <summary>
        /// Plain auto-properties assigned once in the constructor. They do not go through GetValue
        /// or SetValue.
        /// </summary>
        public ICommand ImportZhenDuanCommand { get; set; }
        public ICommand AddZhenDuanCommand { get; set; }
        public ICommand EditZhenDuanCommand { get; set; }
        public ICommand DeleteZhenDuanCommand { get; set; }
        public ICommand MoveZhenDuanCommand { get; set; }


        public ICommand ImportSurgeryCommand { get; set; }
        public ICommand AddSurgeryCommand { get; set; }
        public ICommand EditSurgeryCommand { get; set; }
        public ICommand DeleteSurgeryCommand { get; set; }
        public ICommand MoveSurgeryCommand { get; set; }


        public ICommand AddBloodCommand { get; set; }
        public ICommand EditBloodCommand { get; set; }
        public ICommand DeleteBloodCommand { get; set; }
        public ICommand MoveBloodCommand { get; set; }

        public ICommand SaveCommand { get; set; }

        /// <summary>
        /// Wires every command to its private handler. None of the handlers touch the data, so this
        /// works before Init.
        /// </summary>
        public PatientYbSeltInfoFgmVm()
        {
            ImportZhenDuanCommand = new ActionCommand(OnImportZhenDuanCommand);
            AddZhenDuanCommand = new ActionCommand(OnAddZhenDuanCommand);
            EditZhenDuanCommand = new ActionCommand(OnEditZhenDuanCommand);
            DeleteZhenDuanCommand = new ActionCommand(OnDeleteZhenDuanCommand);
            MoveZhenDuanCommand = new ActionCommand(OnMoveZhenDuanCommand);

            ImportSurgeryCommand = new ActionCommand(OnImportSurgeryCommand);
            AddSurgeryCommand = new ActionCommand(OnAddSurgeryCommand);
            EditSurgeryCommand = new ActionCommand(OnEditSurgeryCommand);
            DeleteSurgeryCommand = new ActionCommand(OnDeleteSurgeryCommand);
            MoveSurgeryCommand = new ActionCommand(OnMoveSurgeryCommand);

            AddBloodCommand = new ActionCommand(OnAddBloodCommand);
            EditBloodCommand = new ActionCommand(OnEditBloodCommand);
            DeleteBloodCommand = new ActionCommand(OnDeleteBloodCommand);
            MoveBloodCommand = new ActionCommand(OnMoveBloodCommand);

            SaveCommand = new ActionCommand(OnSaveCommand);
            RefreshDetailNoCommand = new ActionCommand(OnRefreshDetailNoCommand);
            AutoCalculateHuLiCommand = new ActionCommand(OnAutoCalculateHuLiCommand);
        }

        /// <summary>
        /// Holds the Id and Name doctor objects built in Init.
        /// </summary>
        public List<Object> KeShiDoctorList { get => (List<Object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// The checks run before any service call: at most one main diagnosis, at most one main
        /// surgery and a begin time on every surgery. Lists with no main entry pass these checks.
        /// </summary>
        private async void OnSaveCommand(object obj)
        {
            if (DiagList.FindAll(d => "1".Equals(d.MaindiagFlag)).Count > 1)
            {
                WdWinUtils.Alert("数据保存失败,诊断列表中最多只允许存在一条主要诊断", "提示");
                return;
            }
            if (SurgeryList.FindAll(s => "1".Equals(s.OprnOprtType)).Count > 1)
            {
                WdWinUtils.Alert("数据保存失败,手术列表中最多只允许存在一条主要手术", "提示");
                return;
            }
            if (SurgeryList.FindAll(s => s.OprnOprtBegntime == null).Any())
            {
                WdWinUtils.Alert("数据保存失败,手术列表中存在一条手术开始时间为空", "提示");
                return;
            }
            // These three codes are changed from null to "" before sending. The change stays on
            // PatientCaseInfo even if the save fails.
            if (PatientCaseInfo.MjzYbDiagCode == null)
            {
                PatientCaseInfo.MjzYbDiagCode = "";
            }
            if (PatientCaseInfo.MjzYbDiagCodeCh == null)
            {
                PatientCaseInfo.MjzYbDiagCodeCh = "";
            }
            if (PatientCaseInfo.ZyysbzCode == null)
            {
                PatientCaseInfo.ZyysbzCode = "";
            }


            try
            {
                // The case info and all three lists go out together, keyed by patient Id. On an
                // exception, the message is shown and the in-memory data is kept for another try.
                await Api.V2.Emr.Api.PatientCaseInfoApi.SaveSeltInfo(PatientCaseInfo.PatientId, PatientCaseInfo, DiagList, SurgeryList, BloodList);
                ShowSuccessMsg("保存成功");
            }
            catch (Exception e)
            {
                ShowErrorMsg("保存失败：" + e.Message);
            }
        }
    }

    #endregion
}
