/*
 * Backs an admission-to-ward registration form for an inpatient stay. Init fetches the
 * registration record by hospital code and ZhuYuanNo and hands it to PatientVM. It then builds the
 * picker parameters and nurse lists, and reads system parameters that decide which fields are
 * required. Property setters re-run their own validation and keep the matching "YB" code fields in
 * step. SaveData layers these fields onto PatientVM's model, and OnAddZhenDuan keeps the two
 * diagnosis slots in step with changes to a diagnosis list. PatientVM and ZhuYuanNo, plus KeShiId
 * for bed lookup, must be set before Init runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// Modal view model whose validated setters rely on ValidateFields, which stays empty until
    /// Init has read the required-field parameter.
    /// </summary>
    public class PatientRuKeFgmVM : ModalViewModel
    {
        public PatientRuKeFgmVM()
        {
            Title = "入科登记";
            // Both doctor lookup strings start from the current hospital code; only the outpatient
            // one carries a trailing semicolon separator.
            MenZhenDoctorParams = His.Common.His.his.HospitalCode + ";";
            ZhuYuanDoctorParams = His.Common.His.his.HospitalCode;
        }

        /// <summary>
        /// Filled in Init from SYS_PA_100317, defaulting to "0", and used as the third segment of
        /// BedParams.
        /// </summary>
        public string ShareBed { get; private set; }

        public string BedParams
        {
            get => GetString();
            set => SetValue(value);
        }

        public Dictionary<string, string> RuYuanStatusList
        {
            get => (Dictionary<string, string>) GetValue();
            set => SetValue(value);
        }

        public string MenZhenDoctorParams
        {
            get => GetString();
            set => SetValue(value);
        }

        public string ZhuYuanDoctorParams
        {
            get => GetString();
            set => SetValue(value);
        }

        public Dictionary<object, object> KeShiNurseMap
        {
            get => (Dictionary<object, object>) GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Holds field keys such as "BedId", "CurBingQing" or "NurseIds", which follow the saved
        /// model's names rather than these property names. A setter enforces its required check
        /// only when its key is present here.
        /// </summary>
        public HashSet<string> ValidateFields { get; set; } = new HashSet<string>();

        public string Name
        {
            get => GetString();
            set => SetString(value);
        }

        public string KeShi
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// Plain property with no change notification, read once by Init when BedParams is built.
        /// </summary>
        public string KeShiId { get; set; }

        public string Bed
        {
            get => (string) GetValue();
            set => SetValue(value);
        }

        [Validate]
        public long? BedId
        {
            get => (long?) GetValue();
            set
            {
                SetValue(value);
                // Passes when "BedId" is not configured as required or a bed has been chosen.
                Validate(() => !ValidateFields.Contains("BedId") || value.HasValue, error: "床位不能为空",
                    propertyName: nameof(BedId));
            }
        }

        public string RuYuanStatus
        {
            get => GetString();
            set => SetValue(value);
        }

        [Validate]
        public string NowStatus
        {
            get => GetString();
            set
            {
                SetValue(value);
                Validate(() => !ValidateFields.Contains("CurBingQing") || !string.IsNullOrEmpty(value),
                    error: "病情状况不能为空", propertyName: nameof(NowStatus));
            }
        }

        public string RuYuanZhenDuan
        {
            get => GetString();
            set => SetValue(value);
        }

        [Validate]
        public string RuYuanZhenDuanCode
        {
            get => GetString();
            set
            {
                SetValue(value);
                Validate(() => !ValidateFields.Contains("EnterDiagId") || !string.IsNullOrEmpty(value),
                    error: "入院诊断不能为空", propertyName: nameof(RuYuanZhenDuanCode));
            }
        }

        public string OtherZhenDuan
        {
            get => GetString();
            set => SetValue(value);
        }

        [Validate]
        public string OtherZhenDuanId
        {
            get => GetString();
            set
            {
                SetValue(value);
                Validate(() => !ValidateFields.Contains("OtherDiagId") || !string.IsNullOrEmpty(value),
                    error: "其他诊断不能为空", propertyName: nameof(OtherZhenDuanId));
            }
        }

        public string MenZhenDoctor
        {
            get => GetString();
            set => SetValue(value);
        }

        [Validate]
        public long? MenZhenDoctorId
        {
            get => (long?) GetValue();
            set
            {
                SetValue(value);
                Validate(() => !ValidateFields.Contains("DoctorId") || value.HasValue, error: "门诊医生不能为空",
                    propertyName: nameof(MenZhenDoctorId));
                // Recomputed on every set, so clearing the doctor id also refreshes the job-number
                // field from a null id.
                MenZhenDoctorYB = HisUtils.FindJobNumberById(value?.ToString(), "");
            }
        }

        public string ZhuYuanDoctor
        {
            get => GetString();
            set => SetValue(value);
        }

        [Validate]
        public long? ZhuYuanDoctorId
        {
            get => (long?) GetValue();
            set
            {
                SetValue(value);
                // Unlike the other fields, the inpatient doctor is always required, whatever
                // ValidateFields holds.
                Validate(() => value.HasValue, error: "住院医生不能为空", propertyName: nameof(ZhuYuanDoctorId));
                ZhuYuanDoctorYB = HisUtils.FindJobNumberById(value?.ToString(), "");
            }
        }

        public string GuanChuangNurse
        {
            get => GetString();
            set => SetValue(value);
        }

        [Validate]
        public string GuanChuangNurseId
        {
            get => GetString();
            set
            {
                SetValue(value);
                Validate(() => !ValidateFields.Contains("BedNurseId") || !string.IsNullOrEmpty(value),
                    error: "管床护士不能为空", propertyName: nameof(GuanChuangNurseId));
                // Keeps the bed nurse's job number in step with the selected id.
                GuanChuangNurseYB = HisUtils.FindJobNumberById(value, "");
            }
        }

        public string HuLiLevel
        {
            get => GetString();
            set => SetValue(value);
        }

        [Validate]
        public string HuLiLevelId
        {
            get => GetString();
            set
            {
                SetValue(value);
                Validate(() => !ValidateFields.Contains("NurseLevel") || !string.IsNullOrEmpty(value),
                    error: "护理等级不能为空", propertyName: nameof(HuLiLevelId));
            }
        }

        [Validate]
        public string CanYuNurses
        {
            get => GetString();
            set
            {
                SetValue(value);
                // Passes when the field is not required, or when either participating nurses or a
                // bed nurse is present. The bed nurse is read at the moment of this set, so
                // changing it later does not re-run this check.
                Validate(() => !ValidateFields.Contains("NurseIds") || !string.IsNullOrEmpty(value) || !string.IsNullOrEmpty(GuanChuangNurseId),
                    error: "参与护理不能为空", propertyName: nameof(CanYuNurses));
                if (!string.IsNullOrEmpty(value))
                {
                    // Ids are semicolon separated. Each id with a job number adds "number;", and
                    // ids without one are skipped, so "12;15" where only 12 has number J12 gives
                    // "J12;".
                    var ids = value.Split(';');
                    string names = "";
                    foreach (var id in ids)
                    {
                        string ybCode = HisUtils.FindJobNumberById(id, "");
                        if (!string.IsNullOrEmpty(ybCode))
                        {
                            names = names + ybCode + ";";
                        }
                        else
                        {
                            names = names + "";
                        }
                    }

                    CanYuNursesYB = names;
                    return;
                }

                // An empty or null nurse list clears the job-number list as well.
                CanYuNursesYB = "";
            }
        }

        public string BingZhongType
        {
            get => GetString();
            set => SetValue(value);
        }

        public string BingZhongName
        {
            get => GetString();
            set => SetValue(value);
        }

        public string BingZhongCode
        {
            get => GetString();
            set => SetValue(value);
        }

        public string BingQing
        {
            get => GetString();
            set => SetValue(value);
        }

        public string RuYuanZhenDuanYB
        {
            get => GetString();
            set => SetValue(value);
        }

        public string OtherZhenDuanYB
        {
            get => GetString();
            set => SetValue(value);
        }

        public string MenZhenDoctorYB
        {
            get => GetString();
            set => SetValue(value);
        }

        public string ZhuYuanDoctorYB
        {
            get => GetString();
            set => SetValue(value);
        }

        public string GuanChuangNurseYB
        {
            get => GetString();
            set => SetValue(value);
        }

        public string CanYuNursesYB
        {
            get => GetString();
            set => SetValue(value);
        }

        public dynamic SelectedRuYuanZhenDuan
        {
            get => GetValue();
            set
            {
                SetValue(value, nameof(SelectedRuYuanZhenDuan));
                // The value is dynamic, so ProYbCode is bound at runtime. A null selection gives a
                // null code, and so does a null ProYbCode member.
                RuYuanZhenDuanYB = value?.ProYbCode?.ToString();
            }
        }

        public dynamic SelectedOtherZhenDuan
        {
            get => GetValue();
            set
            {
                SetValue(value, nameof(SelectedOtherZhenDuan));
                // Same runtime-bound lookup as the admission diagnosis, feeding the
                // other-diagnosis code.
                OtherZhenDuanYB = value?.ProYbCode?.ToString();
            }
        }

        public PatientInfoFgmVM PatientVM
        {
            get => (PatientInfoFgmVM) GetValue();
            set => SetValue(value);
        }

        public PatientZhenDuanMgrFgmVM ZhenDuanVM { get; set; }

        /// <summary>
        /// Registration number used by Init to fetch the patient's record. It must be set before
        /// Init.
        /// </summary>
        public string ZhuYuanNo { get; set; }

        public bool CanEditRuYuanDateTime { get; set; }

        /// <summary>
        /// Async void, so callers cannot await it. Every failure is caught inside and shown as an
        /// error message, and the wait message is cleared in all cases.
        /// </summary>
        public async void Init()
        {
            try
            {
                WaitMessage = "数据加载中。。。";
                var patient = await ZyRegisterInfoApi.GetModel(His.Common.His.his.HospitalCode, ZhuYuanNo);
                // PatientVM receives the fetched record before its own Init runs, then is opened
                // for editing the admission date.
                PatientVM.SetData(patient);
                await PatientVM.Init();
                PatientVM.CanEditRuYuanDateTime = true;
                ShareBed = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100317, "0");
                // Example: hospital code H, department D and share flag "0" give "H;D;0;1;".
                BedParams = His.Common.His.his.HospitalCode + ";" + KeShiId + ";"+ ShareBed + ";1;";
                // Duplicate dictionary ids would make ToDictionary throw, which the outer catch
                // reports as an initialisation failure.
                RuYuanStatusList = HisLocalCacheUtil.LoadBaseDict("DIC_RY_STATU").ToDictionary(k => k.Id, v => v.Name);
                List<RenneZa.His.Common.HisCache.CachedDoctor> doctors = LocalCachedQuery<CachedDoctor>.New().Query() ?? new List<CachedDoctor>();
                if (patient.MzDoctorId != null)
                {
                    // The outpatient doctor's name comes from the fetched record's id. An id
                    // missing from the cache leaves the name null.
                    MenZhenDoctor = doctors.Find(d => d.Id == patient.MzDoctorId)?.Name;
                }

                if (ZhuYuanDoctorId != null)
                {
                    // The inpatient doctor's name uses the id already held by this view model, not
                    // the fetched record.
                    ZhuYuanDoctor = doctors.Find(d => d.Id == ZhuYuanDoctorId)?.Name;
                }

                // The current nurse list is held here and assigned back below, once the nurse map
                // exists, so its setter re-runs validation and the job-number rebuild.
                var canyuNurses = CanYuNurses;
                List<RenneZa.His.Common.HisCache.CachedDoctor> doctors2 = LocalCachedQuery<CachedDoctor>.New().Query() ?? new List<CachedDoctor>();
                var hisNurses = new List<RenneZa.His.Common.HisCache.CachedDoctor>(doctors2.OrderBy(n => n.DeptCode));
                // Only cached entries with IsHead equal to 1 are kept. Ids become string keys so
                // they match the string GuanChuangNurseId, and a repeated id throws.
                KeShiNurseMap = hisNurses.FindAll(d => d.IsHead == 1).ToDictionary<CachedDoctor, object, object>(k => k.Id.ToString(), v => v.Name);

                CanYuNurses = canyuNurses;
                if (!string.IsNullOrEmpty(GuanChuangNurseId) && KeShiNurseMap.ContainsKey(GuanChuangNurseId))
                {
                    GuanChuangNurse = KeShiNurseMap[GuanChuangNurseId].ToString();
                }

                // An empty parameter splits into a single empty entry, which matches no field key.
                foreach (var s in HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100131, "").Split(';'))
                {
                    ValidateFields.Add(s);
                }

                // When SYS_PA_100171 is "1" and no nurses are set, every nurse in the map becomes
                // a participant by default.
                if ("1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100171, "")) &&
                    string.IsNullOrEmpty(CanYuNurses))
                {
                    var stringBuilder = new System.Text.StringBuilder();
                    foreach (var keyValuePair in KeShiNurseMap)
                    {
                        stringBuilder.Append(keyValuePair.Key).Append(";");
                    }

                    if (stringBuilder.Length > 0)
                    {
                        var length = stringBuilder.Length;
                        // Drops the trailing separator, so keys 3 and 7 produce "3;7;" and then
                        // "3;7".
                        stringBuilder.Length = length - 1;
                        CanYuNurses = stringBuilder.ToString();
                    }
                }
                
                // Code lookups sit in their own try so that a failed lookup is only logged and
                // does not fail the whole Init.
                try
                {
                    if (!string.IsNullOrEmpty(RuYuanZhenDuanCode))
                    {
                        // The stored diagnosis code is passed as the YB code, and the first
                        // match's IcdCode, or null, becomes the YB field.
                        var match = await YbIcdDiagMatchApi.FindByYbCode(RuYuanZhenDuanCode);
                        RuYuanZhenDuanYB = match?.FirstOrDefault()?.IcdCode;
                    }

                    if (!string.IsNullOrEmpty(OtherZhenDuanId))
                    {
                        var match = await YbIcdDiagMatchApi.FindByYbCode(OtherZhenDuanId);
                        OtherZhenDuanYB = match?.FirstOrDefault()?.IcdCode;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("初始化失败：" + e.Message);
            }
            finally
            {
                WaitMessage = null;
            }
        }

        public ZyRegisterInfoModel SaveData()
        {
            // Starts from PatientVM's model and overwrites the admission fields from this form.
            // The inpatient doctor id is stored as text.
            ZyRegisterInfoModel patient = PatientVM.SaveData();
            patient.BedNo = Bed;
            patient.BedId = BedId;
            patient.NurseIds = CanYuNurses;
            patient.ZyDoctorId = ZhuYuanDoctorId?.ToString();
            patient.CurBingQing = NowStatus;
            patient.RuYuanStatus = RuYuanStatus;
            patient.EnterDiagName = RuYuanZhenDuan;
            patient.EnterDiagCode = RuYuanZhenDuanCode;
            patient.MzDoctorId = MenZhenDoctorId;
            patient.OtherDiagName = OtherZhenDuan;
            patient.OtherDiagCode = OtherZhenDuanId;
            patient.NurseLevel = HuLiLevel;
            patient.BedNurseId = GuanChuangNurseId;
            patient.HospitalCode = His.Common.His.his.HospitalCode;
            // Every record saved from this form is marked with department operation type 1.
            patient.DeptOpRecType = 1;
            patient.BingQing = BingQing;
            patient.BingZhongCode = BingZhongCode;
            patient.BingZhongName = BingZhongName;
            patient.BingZhongType = BingZhongType;
            // The full diagnosis list is saved as JSON only when a diagnosis view model is
            // attached; otherwise the field is null.
            patient.RuYuanZhengDuan = ZhenDuanVM == null ? null : JsonConvert.SerializeObject(ZhenDuanVM.ZhenDuanList);
            return patient;
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, clearing earlier errors so
        /// that only one message is shown.
        /// </summary>
        public override bool Validate()
        {
            if (!PatientVM.ValidateWithMessage() && PatientVM.Errors.Count() > 0)
            {
                ClearError();
                // Only the first of PatientVM's errors is surfaced, filed under the PatientVM key.
                AddError(PatientVM.Errors.First(), nameof(PatientVM));
                return false;
            }

            if (!PatientVM.RuYuanDateTime.HasValue)
            {
                ClearError();
                AddError("入院日期不能为空", nameof(PatientVM.RuYuanDateTime));
                return false;
            }

            // Runs this class's own property validations only after the patient checks pass.
            return base.Validate();
        }

        /// <summary>
        /// Handles a change to a diagnosis list. The entry's code is looked up through the ICD
        /// match API, and nothing changes when there are no matches. Errors are only written to the
        /// console.
        /// </summary>
        public async void OnAddZhenDuan(PatientZhenDuanMgrFgmVM vm, PatientDiagnosisRec zd,
            NotifyCollectionChangedAction action)
        {
            try
            {
                List<YbIcdDiagMatch> match = await YbIcdDiagMatchApi.FindByIcd(zd.Code);
                if (match != null && match.Count > 0)
                {
                    var is2Ten = false;
                    // Type "1" selects the admission diagnosis slot. Any other type uses the
                    // other-diagnosis slot.
                    var code = string.Equals("1", zd.Type)
                        ? RuYuanZhenDuanCode
                        : OtherZhenDuanId;
                    var name = "";
                    // Add fills the slot only while it is empty. Replace always overwrites it.
                    // Remove clears it only when the admission code already equals the first
                    // match's code.
                    if (action == NotifyCollectionChangedAction.Add && string.IsNullOrEmpty(code))
                    {
                        code = match[0].DiagnosisCode;
                        name = match[0].DiagnosisName;
                        is2Ten = true;
                    }
                    else if (action == NotifyCollectionChangedAction.Replace)
                    {
                        code = match[0].DiagnosisCode;
                        name = match[0].DiagnosisName;
                        is2Ten = true;
                    }
                    else if (action == NotifyCollectionChangedAction.Remove &&
                             string.Equals(RuYuanZhenDuanCode, match[0].DiagnosisCode))
                    {
                        code = null;
                        name = null;
                        is2Ten = true;
                    }

                    // A slot is written only when one of the three branches above applied. The
                    // slot's YB field always takes the changed entry's own code, even when the
                    // code and name are cleared.
                    if (is2Ten)
                    {
                        if (string.Equals("1", zd.Type))
                        {
                            RuYuanZhenDuanCode = code;
                            RuYuanZhenDuan = name;
                            RuYuanZhenDuanYB = zd.Code;
                        }
                        else
                        {
                            OtherZhenDuanId = code;
                            OtherZhenDuan = name;
                            OtherZhenDuanYB = zd.Code;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only logged, and the diagnosis fields stay as they were.
                Console.WriteLine(e.Message);
            }
        }
    }
}
