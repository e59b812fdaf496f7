/*
 * Fills the patient case home page view model with the lookup data its form needs. It first waits
 * for the local HIS cache to load. It then builds id-to-name maps from cached base dictionaries,
 * the hospital's departments and its doctors and nurses, and fetches QC doctors and sickrooms from
 * remote APIs. It also creates the DIP API clients and wires their events. Last, it loads the
 * field validation rules from a hospital-wide rule config and from an optional embedded JSON file,
 * and merges them by field path into RuleObject.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using BribeFen.TValidate;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.GxDip;
using RenneZa.ThirdParty.Interface.WnDip;


namespace RenneZa.Emr.Main.Fragments.BingLi {
    public partial class PatientBLHomeFgmVM : ModalViewModel {
        /// <summary>
        /// Runs its steps in order and awaits each remote call in turn, so every property below is
        /// set only after the earlier ones.
        /// </summary>
        private async Task LoadDictData(RenneZa.Emr.Models.Model.PatientCaseModel model) {
            // Awaited first so that every cache-backed lookup below reads a loaded local cache.
            await HisLocalCacheUtil.WaitCacheLoaded(null);
            string leaveDeptId = model?.ZhuYuanInfo?.LeaveDeptId;
            // The department comes from the leave department, then the enter department, then the
            // current login department.
            if (leaveDeptId == null) {
                leaveDeptId = model?.ZhuYuanInfo?.EnterDeptId ?? His.Common.His.his.DepartmentId;
            }
            string text = leaveDeptId;
            // string.Concat turns a null into "", so ZhuYuanDoctorParams is never null. For
            // example, "1024" stays "1024".
            ZhuYuanDoctorParams = string.Concat(text, "");
            // Each map is keyed by the dictionary entry Id. ToDictionary throws if the cache
            // returns two entries with the same Id.
            SexList = HisLocalCacheUtil.LoadBaseDict("性别").ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            NationalityList = HisLocalCacheUtil.LoadBaseDict("国籍").ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            EthnicGroupCodeList = HisLocalCacheUtil.LoadBaseDict("民族").ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            CertificateTypeList = HisLocalCacheUtil.LoadBaseDict("证件类型").ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            OccupationList = HisLocalCacheUtil.LoadBaseDict("从业类型").ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            MaritalStatusCodeList = HisLocalCacheUtil.LoadBaseDict("婚姻状况").ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            ParticipantCodeList = HisLocalCacheUtil.LoadBaseDict("结算类型").ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            PayCodeList = HisLocalCacheUtil.LoadBaseDict("付费方式").ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            RuYuanTypeList = HisLocalCacheUtil.LoadBaseDict("入院类型").ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            // Departments are filtered to the current hospital code and keyed by their numeric Id.
            RuYuanKeBieList = LocalCachedQuery<CachedDepartment>.New().Where("HospitalCode", His.Common.His.his.HospitalCode).Query()
                .ToDictionary<CachedDepartment, long, string>((CachedDepartment p) => p.Id, (CachedDepartment p) => p.Name);
            RuYuanBingQingMap = HisLocalCacheUtil.LoadBaseDict("诊疗级别").ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            ZhiLiaoResultTypeMap = HisLocalCacheUtil.LoadBaseDict("治疗结果").ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            List<CachedBaseDict> list = HisLocalCacheUtil.LoadBaseDict("血型");
            // Puts an empty-Id entry first, so the blood group map starts with it. ToDictionary
            // throws if the cache already holds an entry with Id "".
            list.Insert(0, new CachedBaseDict() { Id = "", Name = "未查" });
            BloodGroupList = list.ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            RHList = HisLocalCacheUtil.LoadBaseDict("RH").ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            AutopsyMap = new Dictionary<int, string>() { { -1, "末选择" }, { 1, "申请" }, { 0, "不申请" } };
            // Placeholder row with Id 0 and an empty name, used as the first entry of the
            // department doctor choices.
            CachedDoctor cachedDoctor1 = new CachedDoctor()
            {
                Id = 0,
                Name = ""
            };
            List<CachedDoctor> medDoctors = HisLocalCacheUtil.LoadDoctorList(His.Common.His.his.HospitalCode);
            HospDoctorList = medDoctors.ToDictionary<CachedDoctor, long, string>((CachedDoctor p) => p.Id, (CachedDoctor p) => p.Name);
            // Rows are dynamic, so ID and UserName are read at run time. The entry for key 0 is
            // then set to an empty name.
            AllUserMap = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Doctor_Info).ToDictionary<dynamic, object, object>((dynamic p) => p.ID, (dynamic p) => p.UserName);
            AllUserMap[0] = "";
            List<dynamic> deptDoctors = HisLocalCacheUtil.ListBySqlId("byDeptId", new object[] { text });
            DeptDoctorList = deptDoctors;
            // Copies the rows so that inserting the placeholder does not change DeptDoctorList.
            List<dynamic> keShiDoctors = new List<dynamic>(deptDoctors);
            dynamic placeholderDoctor = new ExpandoObject();
            placeholderDoctor.ID = cachedDoctor1.Id;
            placeholderDoctor.UserName = cachedDoctor1.Name;
            keShiDoctors.Insert(0, placeholderDoctor);
            // The resulting map starts with 0 mapped to "", followed by the department doctors. A
            // row whose ID cannot convert to long fails at run time.
            KeShiDoctorList = keShiDoctors.ToDictionary<dynamic, long, string>((dynamic p) => p.ID, (dynamic p) => p.UserName);
            List<CachedBaseDict> qualityLevels = HisLocalCacheUtil.LoadBaseDict("病案质量水平");
            // An empty choice is put first, as with blood group.
            qualityLevels.Insert(0, new CachedBaseDict() { Id = "", Name = "" });
            DocQualityList = qualityLevels.ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            List<dynamic> result = await EmrUserApi.ListQcDoctors(His.Common.His.his.HospitalCode);
            DocQualityControlDoctorList = result;
            List<object> objs2 = new List<object>();
            // Nurses are taken from the hospital doctor list already loaded, by an exact WorkName
            // match.
            List<CachedDoctor> keShiNurses = medDoctors.FindAll((CachedDoctor p) => p.WorkName == "护士");
            KeShiNurseMap = keShiNurses.ToDictionary<CachedDoctor, object, object>((CachedDoctor p) => p.Id, (CachedDoctor p) => p.Name);
            // Builds rows with the same ID/UserName shape as the department doctor rows, plus
            // LevelOne holding the work name.
            foreach (CachedDoctor cachedDoctor2 in keShiNurses) {
                dynamic obj = new ExpandoObject();
                obj.ID = cachedDoctor2.Id;
                obj.UserName = cachedDoctor2.Name;
                obj.LevelOne = cachedDoctor2.WorkName;
                objs2.Add(obj);
            }
            DeptNurseList = objs2;
            // Entries are sorted by Code before the map is built, so they are added in Code order.
            LeaveHospitalTypeList = HisLocalCacheUtil.LoadBaseDict("离院方式").OrderBy<CachedBaseDict, string>((CachedBaseDict p) => p.Code).ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            ZhiLiaoTypeList = HisLocalCacheUtil.LoadBaseDict("治疗类别").OrderBy<CachedBaseDict, string>((CachedBaseDict p) => p.Code).ToDictionary<CachedBaseDict, string, string>((CachedBaseDict p) => p.Id, (CachedBaseDict p) => p.Name);
            ShiShiLinChuangLuJingMap = new Dictionary<int, string>() { { 0, "不申请" }, { 1, "创面转入临床" }, { 2, "创面愈合" }, { 3, "创面未愈合，压疮转入创面中心治疗" } };
            EmptyValueDefault = RenneZa.His.Common.HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100117, "", false);
            // A missing parameter value becomes "" so later string use does not meet null.
            if (EmptyValueDefault == null) {
                EmptyValueDefault = "";
            }
            // Only the exact value "1" turns this on. Any other value, or null, leaves it off.
            IsIgnoreEmptyValue = "1".Equals(RenneZa.His.Common.HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100120, "", false));
            List<ZyDictSickroom> sickrooms = await ZyDictSickroomApi.List(His.Common.His.his.HospitalCode);
            SickroomList = sickrooms;
            // Sickroom ids are turned into strings to key the map.
            SickroomMap = SickroomList.ToDictionary<ZyDictSickroom, string, string>((ZyDictSickroom p) => p.Id.ToString(), (ZyDictSickroom p) => p.SickRoomName);
            WnDipApi = new WnDipApi(Fragment);
            GxDipApi = new GxDipApi();
            // The DIP client gets the parent fragment, or null when Fragment is null. Its
            // request-data and message events are routed to this view model.
            YxDipApi = new RenneZa.His.YiBao.Dip.HljYxDip.YxDipApi(Fragment?.ParentFragment);
            YxDipApi.OnGetRequestDataEvent += OnGetRequestData;
            YxDipApi.OnShowMessageEvent += OnShowMessage;
            // The rule config is fetched only when none is held yet or when it was loaded for a
            // different hospital code.
            if (HOME_RULE_CONF == null || !Equals(His.Common.His.his.HospitalCode, HOME_RULE_CONF.HospCode)) {
                HOME_RULE_CONF = await DictRuleConfApi.FindByType(His.Common.His.his.HospitalCode, "未查");
                if (HOME_RULE_CONF == null) {
                    // When nothing is found, a disabled config for this hospital is stored, so the
                    // next call for the same hospital does not fetch again.
                    HOME_RULE_CONF = new DictRuleConf() { HospCode = His.Common.His.his.HospitalCode, IsEnable = new bool?(false) };
                }
            }
            DictRuleConf dictRuleConf1 = HOME_RULE_CONF;
            // A null IsEnable counts as false.
            IsShowRule = dictRuleConf1 == null ? false : dictRuleConf1.IsEnable.GetValueOrDefault();
            if (IsShowRule) {
                TRuleValidation tRuleValidation = TRuleManager.Load(HOME_RULE_CONF.Conf);
                RuleValidations.Add(tRuleValidation);
            }
            // When the parameter contains "门诊", a rule set is added from a JSON resource embedded
            // in this assembly.
            if (RenneZa.His.Common.HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100287, "", false).Contains("门诊")) {
                using (Stream stream = Assembly.GetAssembly(typeof(PatientBLHomeFgmVM)).GetManifestResourceStream("RenneZa.Emr.Main.Fragments.BingLi.门诊首页规则表达式.json")) {
                    using (StreamReader streamReader = new StreamReader(stream, Encoding.UTF8)) {
                        string str = streamReader.ReadToEnd();
                        RuleValidations.Add(TRuleManager.Load(str));
                    }
                }
            }
            // Merges all rule sets into one object keyed by field path. The first rule for a path
            // is kept unless the stored level is "Warning", in which case a later rule replaces
            // it. For example, Warning then Error gives Error, while Error then Warning keeps
            // Error.
            IDictionary<string, dynamic> validations = new ExpandoObject();
            foreach (TRuleValidation ruleValidation in RuleValidations) {
                foreach (TFieldRule current in ruleValidation.Fields) {
                    bool flag = !validations.ContainsKey(current.FieldPath);
                    if (!flag) {
                        if (!(flag || "Warning".Equals(validations[current.FieldPath].CheckLevel))) {
                            continue;
                        }
                    }
                    dynamic item = new ExpandoObject();
                    item.CheckLevel = current.CheckLevel;
                    validations[current.FieldPath] = item;
                }
            }
            RuleObject = validations;
            // Recomputed from the loaded rule sets, so the embedded rules alone are enough to turn
            // it on.
            IsShowRule = RuleValidations.Count > 0;
            string hospitalCode = His.Common.His.his.HospitalCode;
            // True when the hospital code starts with either prefix. A null code gives false.
            ShowSeltInfo = (hospitalCode?.StartsWith("结算类型") ?? false) || (hospitalCode?.StartsWith("330302256308855") ?? false);
        }
    }
}
