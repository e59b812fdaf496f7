/*
 * View model for a modal dialog that edits one surgery record. The values live in the base class's
 * key-value store through GetValue and SetValue, and several setters also register a Validate rule
 * with a message. The constructor sets defaults, and LoadData fills the option lists and doctor
 * list from the local HIS cache. SetInfo copies a PatientSurgeryRec into the bound properties,
 * overwriting those defaults, and SaveInfo writes the edited values back into a record.
 * SelectedSurgery feeds YbCode and YbName from a picked tree node.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Emr.Models.Db;
using HisCache = RenneZa.His.Common.HisCache;
using RenneZa.His.Common.HisCache;
namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 编辑手术
    /// </summary>
    public class EditSurgeryFgmVM : ModalViewModel
    {
        /// <summary>
        /// 手术等级
        /// </summary>
        public Dictionary<string, string> SurgeryLevelList
        {
            // Filled by LoadData with dictionary id to display name from the surgery-level
            // category; unlike the incision, healing, anesthesia, type and danger lists it gets no
            // blank first entry.
            get { return (Dictionary<string, string>)GetValue("SurgeryLevelList"); }
            set { SetValue(value, "SurgeryLevelList"); }
            
        }

        /// <summary>
        /// 科室医生
        /// </summary>
        public List<object> KeShiDoctorList
        {
            // Holds ExpandoObject items with Id and Name, built by LoadData from cached doctors
            // whose IsDoctor is 1.
            get { return (List<object>)GetValue("KeShiDoctorList"); }
            set { SetValue(value, "KeShiDoctorList"); }
            
        }

        /// <summary>
        /// 切口等级
        /// </summary>
        public Dictionary<string, string> IncisionLevelList
        {
            get { return (Dictionary<string, string>)GetValue("IncisionLevelList"); }
            set { SetValue(value, "IncisionLevelList"); }
            
        }

        /// <summary>
        /// 愈合等级
        /// </summary>
        public Dictionary<string, string> HealingLevelList
        {
            get { return (Dictionary<string, string>)GetValue("HealingLevelList"); }
            set { SetValue(value, "HealingLevelList"); }
            
        }

        /// <summary>
        /// 麻醉方式
        /// </summary>
        public Dictionary<string, string> AnesthesiaTypeList
        {
            get { return (Dictionary<string, string>)GetValue("AnesthesiaTypeList"); }
            set { SetValue(value, "AnesthesiaTypeList"); }
            
        }

        /// <summary>
        /// 合理使用抗菌药物参数
        /// </summary>
        public string SurgeryParamsStr
        {
            // Query string assembled in LoadData; the ${ID}, ${NO} and ${DOCCODE} parts stay
            // literal text here, since this class never substitutes them.
            get { return GetString("SurgeryParamsStr"); }
            set { SetValue(value, "SurgeryParamsStr"); }
            
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? SurgeryBegin
        {
            get { return (DateTime?)GetValue("SurgeryBegin"); }
            set { SetValue(value, "SurgeryBegin"); }
            
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? SurgeryEnd
        {
            get { return (DateTime?)GetValue("SurgeryEnd"); }
            set { SetValue(value, "SurgeryEnd"); }
            
        }

        /// <summary>
        /// 用药天数
        /// </summary>
        public int? DrugDay
        {
            get { return (int?)GetValue("DrugDay"); }
            set { SetValue(value, "DrugDay"); }
            
        }

        /// <summary>
        /// 主刀医生id
        /// </summary>
        public string SurgeryDoctorId
        {
            // Doctor ids are kept as strings for binding; SaveInfo turns a non-null value back
            // into a number with long.Parse, so it must be null or a decimal integer string, and
            // an empty string throws there.
            get { return GetString("SurgeryDoctorId"); }
            set { SetValue(value, "SurgeryDoctorId"); }
            
        }

        /// <summary>
        /// 一助医生
        /// </summary>
        public string YiLeiDoctorId
        {
            get { return GetString("YiLeiDoctorId"); }
            set { SetValue(value, "YiLeiDoctorId"); }
            
        }

        /// <summary>
        /// 二助医生
        /// </summary>
        public string ErLeiDoctorId
        {
            get { return GetString("ErLeiDoctorId"); }
            set { SetValue(value, "ErLeiDoctorId"); }
            
        }

        /// <summary>
        /// 三助医生
        /// </summary>
        public string SanLeiDoctorId
        {
            get { return GetString("SanLeiDoctorId"); }
            set { SetValue(value, "SanLeiDoctorId"); }
            
        }

        /// <summary>
        /// 麻醉医生
        /// </summary>
        public string AnesthesiaDoctorId
        {
            get { return GetString("AnesthesiaDoctorId"); }
            set { SetValue(value, "AnesthesiaDoctorId"); }
            
        }

        /// <summary>
        /// Copied unchanged to and from the record's AnesthesiaBegin, like AnesthesiaEnd below.
        /// </summary>
        public DateTime? AnesthesiaBegin
        {
            get { return (DateTime?)GetValue("AnesthesiaBegin"); }
            set { SetValue(value, "AnesthesiaBegin"); }
            
        }

        public DateTime? AnesthesiaEnd
        {
            get { return (DateTime?)GetValue("AnesthesiaEnd"); }
            set { SetValue(value, "AnesthesiaEnd"); }
            
        }

        /// <summary>
        /// 手术分类列表
        /// </summary>
        public Dictionary<string, string> SurgeryTypeList
        {
            get { return (Dictionary<string, string>)GetValue("SurgeryTypeList"); }
            set { SetValue(value, "SurgeryTypeList"); }
            
        }

        /// <summary>
        /// Selected key from SurgeryTypeList; the values "3" and "4" lift the required checks on
        /// SurgeryLevel and SurgeryDoctor.
        /// </summary>
        public string SurgeryType
        {
            get { return GetString("SurgeryType"); }
            set { SetValue(value, "SurgeryType"); }
            
        }

        /// <summary>
        /// 手术危险等级列表
        /// </summary>
        public Dictionary<string, string> DangerLevelList
        {
            get { return (Dictionary<string, string>)GetValue("DangerLevelList"); }
            set { SetValue(value, "DangerLevelList"); }
            
        }

        /// <summary>
        /// 手术危险等级
        /// </summary>
        public string DangerLevel
        {
            get { return GetString("DangerLevel"); }
            set { SetValue(value, "DangerLevel"); }
            
        }

        /// <summary>
        /// 是否体内留植物
        /// </summary>
        public bool? IsInPlant
        {
            // SaveInfo stores this as the integer Inplant, 1 for true and 0 for false or null.
            get { return (bool?)GetValue("IsInPlant"); }
            set { SetValue(value, "IsInPlant"); }
            
        }

        /// <summary>
        /// Set either by SetInfo or by SelectedSurgery from the node's TreeNodeCode.
        /// </summary>
        public string YbCode
        {
            get { return GetString("YbCode"); }
            set { SetValue(value, "YbCode"); }
            
        }

        public string YbName
        {
            get { return GetString("YbName"); }
            set { SetValue(value, "YbName"); }
            
        }

        /// <summary>
        /// The constructor defaults this to true, and SetInfo keeps it true unless the record holds
        /// an explicit false, so a null in the record reads as true.
        /// </summary>
        public bool? IsUploadYb
        {
            get { return (bool?)GetValue("IsUploadYb"); }
            set { SetValue(value, "IsUploadYb"); }
            
        }

        public bool? IsUploadCase
        {
            get { return (bool?)GetValue("IsUploadCase"); }
            set { SetValue(value, "IsUploadCase"); }
            
        }

        /// <summary>
        /// Last non-empty value given to SurgeryICD; the getter falls back to it when the stored
        /// value is empty.
        /// </summary>
        private string _icd;
        /// <summary>
        /// Assigning SurgeryDate here already runs its validator, which passes because the value is
        /// the current time.
        /// </summary>
        public EditSurgeryFgmVM()
        {
            Title = "编辑手术";
            SurgeryDate = System.DateTime.Now;
            IsUploadYb = true;
            IsUploadCase = true;
        }

        /// <summary>
        /// Setting the validated properties here runs their rules. SurgeryLevel and SurgeryDoctor
        /// are assigned before SurgeryType, so their "3"/"4" exemption is judged against whatever
        /// SurgeryType held at that moment. An empty info.Code leaves _icd at its previous value.
        /// </summary>
        public void SetInfo(PatientSurgeryRec info)
        {
            SurgeryICD = info.Code;
            SurgeryDate = info.SurgeryDate;
            SurgeryLevel = info.SurgeryLevel;
            Surgery = info.Name;
            SurgeryDoctor = info.Doctor;
            YiLeiDoctor = info.Doctor1;
            ErLeiDoctor = info.Doctor2;
            SanLeiDoctor = info.Doctor3;
            IncisionLevel = info.IncisionLevel;
            HealingLevel = info.HealingLevel;
            AnesthesiaType = info.AnesthesiaType;
            AnesthesiaDoctor = info.AnesthesiaDoctor;
            Remark = info.Remark;
            SurgeryBegin = info.SgrBegin;
            SurgeryEnd = info.SgrEnd;
            AnesthesiaBegin = info.AnesthesiaBegin;
            AnesthesiaEnd = info.AnesthesiaEnd;
            SurgeryType = info.Type;
            // 1.Equals compares info.Inplant against the integer 1, so a null or any other value
            // gives false.
            IsInPlant = 1.Equals(info.Inplant);
            DangerLevel = info.DangerLevel;
            DrugDay = info.DrugDay;
            // Concatenating with "" turns the numeric id into text, while null stays null rather
            // than "", so SaveInfo's null check turns it back into null.
            SurgeryDoctorId = info.DoctorId == null ? null : info.DoctorId + "";
            YiLeiDoctorId = info.Doctor1Id == null ? null : info.Doctor1Id + "";
            ErLeiDoctorId = info.Doctor2Id == null ? null : info.Doctor2Id + "";
            SanLeiDoctorId = info.Doctor3Id == null ? null : info.Doctor3Id + "";
            AnesthesiaDoctorId = info.AnesthesiaDoctorId == null ? null : info.AnesthesiaDoctorId + "";
            YbCode = info.YbCode;
            YbName = info.YbName;
            IsUploadYb = info.IsUploadYb == false ? false : true;
            IsUploadCase = info.IsUploadCase == false ? false : true;
        }

        /// <summary>
        /// Each list comes from a named base-dictionary category in HisLocalCacheUtil and is turned
        /// into a dictionary with ToDictionary, which throws if two entries share an Id. That
        /// includes a cached entry whose Id is "", because it clashes with the blank entry inserted
        /// first.
        /// </summary>
        public void LoadData()
        {
            // HospitalCode comes from the shared His.Common.His.his object; Action is fixed at
            // 1001.
            SurgeryParamsStr = "HospitalCode=" + His.Common.His.his.HospitalCode + "&HospitalName=" + His.Common.His.his.HospitalCode + "&Action=1001&EncounterId=${ID}&PatientId=${NO}&DeptId=${DOCCODE}";
            SurgeryLevelList = His.Common.HisCache.HisLocalCacheUtil.LoadBaseDict("手术等级").ToDictionary((k => k.Id), (v => v.Name));
            var dlist = His.Common.HisCache.HisLocalCacheUtil.LoadDoctorList(His.Common.His.his.HospitalCode);
            dlist.Insert(0, new HisCache.CachedDoctor { Id = 0, Name = "" });
            // Only entries with IsDoctor equal to 1 reach KeShiDoctorList, so the inserted first
            // entry appears only if it passes that test.
            var ts = dlist.FindAll(d => d.IsDoctor == 1);
            // Projects each doctor into an ExpandoObject holding only Id and Name, so the bound
            // list carries no other cached doctor fields.
            KeShiDoctorList = new List<object>(ts.Select(d =>
            {
                dynamic model = new ExpandoObject();
                model.Id = d.Id;
                model.Name = d.Name;
                return model;
            }));
            // One blank entry with Id "" is inserted at the head of each list below, giving the
            // user an empty first choice that maps to the key "".
            var noPa = new HisCache.CachedBaseDict() { Id = "", Name = "" };
            var plist = His.Common.HisCache.HisLocalCacheUtil.LoadBaseDict("手术切口");
            plist.Insert(0, noPa);
            IncisionLevelList = plist.ToDictionary((k => k.Id), (v => v.Name));
            var hlist = His.Common.HisCache.HisLocalCacheUtil.LoadBaseDict("手术愈合");
            hlist.Insert(0, noPa);
            HealingLevelList = hlist.ToDictionary((k => k.Id), (v => v.Name));
            var alist = His.Common.HisCache.HisLocalCacheUtil.LoadBaseDict("麻醉方式");
            alist.Insert(0, noPa);
            AnesthesiaTypeList = alist.ToDictionary((k => k.Id), (v => v.Name));
            var tlist = His.Common.HisCache.HisLocalCacheUtil.LoadBaseDict("手术分类");
            tlist.Insert(0, noPa);
            SurgeryTypeList = tlist.ToDictionary((k => k.Id), (v => v.Name));
            var dtlist = His.Common.HisCache.HisLocalCacheUtil.LoadBaseDict("手术危险等级");
            dtlist.Insert(0, noPa);
            DangerLevelList = dtlist.ToDictionary((k => k.Id), (v => v.Name));
        }

        /// <summary>
        /// Writes every edited property into the given record without creating or saving anything
        /// itself. The cast of SurgeryDate throws if it is null, so the date rule must hold first,
        /// and non-null doctor ids must parse as long.
        /// </summary>
        public void SaveInfo(PatientSurgeryRec info)
        {
            info.Code = SurgeryICD;
            info.SurgeryDate = (DateTime)SurgeryDate;
            info.SurgeryLevel = SurgeryLevel;
            info.Name = Surgery;
            info.Doctor = SurgeryDoctor;
            info.Doctor1 = YiLeiDoctor;
            info.Doctor2 = ErLeiDoctor;
            info.Doctor3 = SanLeiDoctor;
            info.IncisionLevel = IncisionLevel;
            // An empty or null healing level is stored as "I"; for example, choosing the blank ""
            // option saves "I".
            info.HealingLevel = string.IsNullOrEmpty(HealingLevel) ? "I" : HealingLevel;
            info.AnesthesiaType = AnesthesiaType;
            info.AnesthesiaDoctor = AnesthesiaDoctor;
            info.Remark = Remark;
            info.SgrBegin = SurgeryBegin;
            info.SgrEnd = SurgeryEnd;
            info.AnesthesiaBegin = AnesthesiaBegin;
            info.AnesthesiaEnd = AnesthesiaEnd;
            info.Type = SurgeryType;
            // IsInPlant true gives 1; false or null gives 0.
            info.Inplant = IsInPlant == true ? 1 : 0;
            info.DangerLevel = DangerLevel;
            info.DrugDay = DrugDay;
            // A null id stays null; any other string goes through long.Parse, for example "1024"
            // becomes 1024L and "" throws FormatException.
            info.DoctorId = SurgeryDoctorId == null ? null : long.Parse(SurgeryDoctorId);
            info.Doctor1Id = YiLeiDoctorId == null ? null : long.Parse(YiLeiDoctorId);
            info.Doctor2Id = ErLeiDoctorId == null ? null : long.Parse(ErLeiDoctorId);
            info.Doctor3Id = SanLeiDoctorId == null ? null : long.Parse(SanLeiDoctorId);
            info.AnesthesiaDoctorId = AnesthesiaDoctorId == null ? null : long.Parse(AnesthesiaDoctorId);
            info.YbCode = YbCode;
            info.YbName = YbName;
            info.IsUploadYb = IsUploadYb;
            info.IsUploadCase = IsUploadCase;
        }

        /// <summary>
        /// The property name comes from the caller through GetString() and SetValue(value); the
        /// rule fails for null or empty text.
        /// </summary>
        [Validate]
        public string Surgery
        {
            get => GetString();
            set
            {
                SetValue(value);
                // Validate takes the check, the message and the property name; the check closes
                // over the incoming value.
                Validate(() =>
                {
                    return !string.IsNullOrEmpty(value);
                }, "请输入要编辑的手术", nameof(Surgery));
            }
        }

        /// <summary>
        /// Returns the stored code, or the last non-empty code when the stored one is empty. For
        /// example, setting "A" and then "" stores "", but the getter still returns "A", and
        /// SaveInfo writes "A".
        /// </summary>
        public string SurgeryICD
        {
            get
            {
                var dic = GetString();
                if (!string.IsNullOrEmpty(dic)) return dic;
                return _icd;
            }
            set
            {
                SetValue(value);
                // The rule still flags an empty value even though the getter goes on returning the
                // earlier code.
                Validate(() =>
                {
                    return !string.IsNullOrEmpty(value);
                }, "请输入要编辑的手术", nameof(SurgeryICD));
                // Only non-empty values replace the fallback, so clearing the field never erases
                // it.
                if (!string.IsNullOrEmpty(value)) _icd = value;
            }
        }

        [Validate]
        public DateTime? SurgeryDate
        {
            get => (DateTime?)GetValue();
            set
            {
                SetValue(value);
                Validate(() =>
                {
                    // Only null fails; any date, past or future, passes.
                    return value != null;
                }, "请选择手术日期", nameof(SurgeryDate));
            }
        }

        [Validate]
        public string SurgeryLevel
        {
            get => GetString();
            set
            {
                SetValue(value);
                Validate(() =>
                {
                    // SurgeryType is read when the level is set, so changing SurgeryType
                    // afterwards does not re-run this rule. When SurgeryType is "3" or "4", an
                    // empty level passes.
                    return "3".Equals(SurgeryType) || "4".Equals(SurgeryType) || !string.IsNullOrEmpty(value);
                }, "请选择手术级别", nameof(SurgeryLevel));
            }
        }

        [Validate]
        public string SurgeryDoctor
        {
            get => GetString();
            set
            {
                SetValue(value);
                Validate(() =>
                {
                    // Same exemption as SurgeryLevel: with SurgeryType "3" or "4", an empty
                    // surgeon passes; otherwise a name is required.
                    return "3".Equals(SurgeryType) || "4".Equals(SurgeryType) || !string.IsNullOrEmpty(value);
                }, "请选择主刀医生", nameof(SurgeryDoctor));
            }
        }

        /// <summary>
        /// Assistant and anesthesia doctor names, incision, healing, anesthesia type and remark
        /// have no rules and pass straight to the store.
        /// </summary>
        public string YiLeiDoctor
        {
            get => GetString();
            set
            {
                SetValue(value);
            }
        }

        public string ErLeiDoctor
        {
            get => GetString();
            set
            {
                SetValue(value);
            }
        }

        public string SanLeiDoctor
        {
            get => GetString();
            set
            {
                SetValue(value);
            }
        }

        public string IncisionLevel
        {
            get => GetString();
            set
            {
                SetValue(value);
            }
        }

        public string HealingLevel
        {
            get => GetString();
            set
            {
                SetValue(value);
            }
        }

        public string AnesthesiaType
        {
            get => GetString();
            set
            {
                SetValue(value);
            }
        }

        public string AnesthesiaDoctor
        {
            get => GetString();
            set
            {
                SetValue(value);
            }
        }

        public string Remark
        {
            get => GetString();
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// Accepts any object, but only one that implements IDictionary&lt;string, object&gt;, as
        /// an ExpandoObject does, updates YbCode and YbName. Any other non-null value is stored
        /// without touching them.
        /// </summary>
        public dynamic SelectedSurgery
        {
            get => GetValue();
            set
            {
                SetValue(value, "SelectedSurgery");
                if (value != null)
                {
                    var ybnode = value as IDictionary<string, object>;
                    if (ybnode != null)
                    {
                        // The dictionary indexer throws if TreeNodeCode or TreeNodeName is absent;
                        // a present key whose value is null gives null through ?.ToString().
                        YbCode = ybnode["TreeNodeCode"]?.ToString();
                        YbName = ybnode["TreeNodeName"]?.ToString();
                    }
                }
            }
        }
    }
}
