/*
 * Prepares the medical record home page export screen. It waits for the local cache, then fills
 * the view model's lookup maps (departments, insurance cost types, doctors, nurses, sex, users,
 * and DIP, DRG and insurance upload statuses) and their default selections from configuration,
 * system parameters and cached dictionaries. It ends by calling LoadData(0) for the first page.
 * Hospital code prefixes decide which CSV styles and which DIP, DRG or insurance controls are
 * offered. Any error is shown as a message, and WaitMessage is cleared either way.
 * LoadHospitalDipInfo fetches the hospital DIP configuration once and keeps it in HospitalDipInfo.
 */
using System.Windows;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;

    using RenneZa.Common.Util;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Interfaces;
    using RenneZa.Common.Constant;
    using RenneZa.Common.Converter;

    using RenneZa.His.Common;
    using RenneZa.His.Common.HisCache;
    using RenneZa.His.Common.Util;

    using Newtonsoft.Json;
    using System.Threading.Tasks;
    using Newtonsoft.Json.Linq;
    using RenneZa.Api.V2.His.Api;
    using RenneZa.His.Models.Db;
    using RenneZa.ThirdParty.Api;

    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Callers of an async void method have nothing to await, so errors thrown in the body are
        /// caught here and shown to the user instead of escaping.
        /// </summary>
        public async void LoadDataAsync()
        {
            try
            {
                this.WaitMessage = "正在加载，请稍等...";
                // The department, doctor, user and dictionary queries below read the local cache,
                // so they must wait until it has finished loading.
                await HisLocalCacheUtil.WaitCacheLoaded(null);
                // The configured hospital name wins, and the His instance's HospitalName is used
                // only when it is empty. Parameter 100353 near the end may replace it again.
                this.HospName = HisConfiguration.GetConfig(PatientBLHomeExportFgmVM._HospitalName, "");
                if (string.IsNullOrEmpty(this.HospName))
                {
                    this.HospName = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalName;
                }
                this.DefaultAddress = HisConfiguration.GetConfig(_DefaultAddress, "");
                // Maps each export style id to a CSV file name.
                var csvStyleMap = new Dictionary<string, string> {
                    {emrToExcel,"住院病历－示例病人样本2.csv" },
                    {emrToExcelSingle,"住院病历－示例病人样本2(单行文本内容).csv" },
                    {emrToExcelChild,"住院病历－示例病人样本2(子表).csv" },
                    {emr2MetLife,"住院病历－示例病人样本（美东-病历首页明细数据）.csv" },
                    {life2Emr,"住院病历－示例病人样本（病历首页明细数据-美东）.csv" },
                    {emr2MetEtl,"住院病历－示例病人样本（清洗-病案首页明细数据）.csv" },
                    {etl2Emr,"住院病历－示例病人样本（病案首页明细数据-清洗）.csv" },
                    {emr2Metlife2,"住院病历_美德乐4.0（批量解析用）.csv" },
                    {newKYEMR,"住院病历_科研(专业版）.csv" },
                    {newKYEMR2,"住院病历_科研(新版）.csv" },
        };

                // The three emrToExcel styles are kept only for hospital codes with the JALVANEX
                // prefix.
                if (!((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode.StartsWith(HisConstants.HIS_HOSP_CODE_JALVANEX))
                {
                    csvStyleMap.Remove(emrToExcel);
                    csvStyleMap.Remove(emrToExcelSingle);
                    csvStyleMap.Remove(emrToExcelChild);
                }
                this.CsvStyleMap = csvStyleMap;
                // The default style is emrToExcel for JALVANEX hospitals and emr2MetEtl otherwise,
                // so the default is always a key that is still in the map.
                this.CsvStyle = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode.StartsWith(HisConstants.HIS_HOSP_CODE_JALVANEX) ? emrToExcel : emr2MetEtl;

                this.IsCheckRule = true;
                this.IsExportHeader = true;
                this.IsIgnoreCheckError = false;
                // For example, hospital code "H001" gives "H001,1".
                this.DoctorParams = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode + ",1";

                // Builds a department id-to-name dictionary from cached departments filtered by
                // IsDisabled0 and the hospital code. ToDictionary throws if two departments share
                // an id.
                var keShiDict = Enumerable.ToDictionary<RenneZa.His.Common.HisCache.CachedDepartment, string, string>(
                    LocalCachedQuery<CachedDepartment>.New().Where(IsDisabled0, ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode).Query(),
                    (CachedDepartment dept) => dept.Id.ToString(), (Func<CachedDepartment, string>)((CachedDepartment dept) => dept.Name));
                // The "" key maps to Types and acts as the "all" entry. Setting KeShiId to ""
                // below selects it.
                var keShiMap = new Dictionary<object, object>()
                {
                    { "", Types },
                };
                foreach (var keShi in keShiDict)
                {
                    keShiMap[keShi.Key] = keShi.Value;
                }
                this.KeShiMap = keShiMap;
                this.KeShiId = "";

                var yiBaoDatas = HisLocalCacheUtil.HospitalYiBaoDatas();
                // When the cache returns null, CostTypeMap is null as well.
                this.CostTypeMap = yiBaoDatas != null ? yiBaoDatas.ToDictionary(a => (object)((dynamic)a).Id, a => a) : null;

                var hospDoctorList = HisLocalCacheUtil.LoadDoctorList(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode);
                HospDoctorList = hospDoctorList;
                // Doctors are chosen by IsDoctor == 1 and nurses by WorkName "护士". Both lists come
                // from the same hospital list, so one person can appear in both maps.
                var doctors = hospDoctorList.FindAll(doctor => doctor.IsDoctor == 1);
                this.DoctorMap = doctors?.ToDictionary(x => (object)x.Id, x => (object)x.Name);
                var nurses = hospDoctorList.FindAll(doctor => doctor.WorkName == "护士");
                this.NurseMap = (nurses as List<CachedDoctor>).ToDictionary(x => (object)x.Id, x => (object)x.Name);
                // The converter gets the same NurseMap with ";" as its split character.
                this.NurseConverter = new KeyValueConverter();
                this.NurseConverter.KeyValues = this.NurseMap;
                this.NurseConverter.SplitChar = ";";

                this.SexMap = Enumerable.ToDictionary<CachedBaseDict, object, object>(
                    HisLocalCacheUtil.LoadBaseDict(HisConstants.HisCacheType9DicTypeSex),
                    (CachedBaseDict dept) => (object)dept.Code, (Func<CachedBaseDict, object>)((CachedBaseDict dept) => (object)dept.Name));
                // Keyed by user account, not by id.
                this.UserMap = Enumerable.ToDictionary<CachedUser, object, object>(
                    LocalCachedQuery<CachedUser>.New().Query(),
                    (CachedUser dept) => (object)dept.UserAcct, (Func<CachedUser, object>)((CachedUser dept) => (object)dept.Name));
                // DipStatusMap and DipUploadStatusMap use the same status codes but different
                // labels. The TypesCode entry, mapped to Types, is the default selection.
                this.DipStatusMap = new Dictionary<object, object>
                {
                    {TypesCode, Types},
                    { HisInsurance.TYPE_CODE_DIP_UPLOAD_STATUS_0, HisInsurance.TYPE_NAME_DIP_UPLOAD_STATUS_0},
                    { HisInsurance.TYPE_CODE_DIP_UPLOAD_STATUS_1, HisInsurance.TYPE_NAME_DIP_UPLOAD_STATUS_1},
                    { HisInsurance.TYPE_CODE_DIP_UPLOAD_STATUS_2,HisInsurance.TYPE_NAME_DIP_UPLOAD_STATUS_2},
                };
                this.DipStatus = TypesCode;
                this.DrgStatus = TypesCode;

                this.DipUploadStatusMap = new Dictionary<object, object>
                {
                    {TypesCode, Types},
                    { HisInsurance.TYPE_CODE_DIP_UPLOAD_STATUS_0, "未处理"},
                    { HisInsurance.TYPE_CODE_DIP_UPLOAD_STATUS_1,"已上传"},
                    { HisInsurance.TYPE_CODE_DIP_UPLOAD_STATUS_2,"已手动提交或不能上传"},
                };
                this.DipUploadStatus = TypesCode;
                this.IsMatchAddress = true;

                // The date type is "入院日期" only when the parameter is exactly that text. Any other
                // value, including empty, gives "出院日期".
                var dateType = HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100283, "", false);
                this.DateType = "入院日期".Equals(dateType) ? ("入院日期") : ("出院日期");

                // The "all" entry has Id = Types and Name = "". It is inserted at the front of the
                // cached list after CostTypeMap was built, so it appears in PatientCostTypeList
                // but not in CostTypeMap.
                dynamic all = new System.Dynamic.ExpandoObject();
                all.Name = "";

                all.Id = Types;
                if (yiBaoDatas != null)
                {
                    yiBaoDatas.Insert(0, all);
                }
                // Both Id and Name are cast to string here, whereas CostTypeMap keeps whole
                // objects.
                this.PatientCostTypeList = yiBaoDatas != null ? Enumerable.ToDictionary<object, string, string>(yiBaoDatas, a => (string)((dynamic)a).Id, a => (string)((dynamic)a).Name) : null;
                this.PatientCostType = "";

                // The static DRG_SERVICE_HOST is replaced by parameter 100237, and its current
                // value serves as the default.
                PatientBLHomeExportFgmVM.DRG_SERVICE_HOST = HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100237, PatientBLHomeExportFgmVM.DRG_SERVICE_HOST, false);

                // A failed authorization call is only written to the console, so IsShowDipManage
                // keeps its previous value and loading continues.
                try
                {
                    var hospAuth = await GyHospAuthorizationApi.GetHospitalAuth(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode);
                    var dipAuthCode = HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100244, "", false);

                    // DIP management is shown only when the remote DipAuthCode is non-empty and
                    // equals parameter 100244.
                    if (hospAuth != null && !string.IsNullOrEmpty(hospAuth.DipAuthCode) && object.Equals(hospAuth.DipAuthCode, dipAuthCode))
                        this.IsShowDipManage = true;
                    else this.IsShowDipManage = false;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }

                this.RuYuanBingQingMap = HisLocalCacheUtil.LoadBaseDict(HisConstants.HisCacheType97DicTypeRuYuanBingQing).ToDictionary(x => (string)x.Code, x => (string)x.Name);

                // The hospital code is tested against the HisCacheType75 constant. A match shows
                // only the insurance controls; otherwise DIP and DRG are shown.
                if (((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode.StartsWith(HisConstants.HisCacheType75DicCodeZhuYuanFeiYongLeiXingYBQT))
                {
                    this.IsShowDip = false;
                    this.IsShowDrg = false;
                    this.IsShowYb = true;
                }
                else
                {
                    this.IsShowDip = true;
                    this.IsShowDrg = true;
                    this.IsShowYb = false;
                }
                // As with KeShiMap, the "" key is the "all" entry, and YbStatus = "" selects it.
                this.YbStatusMap = new Dictionary<object, object>()
                {
                    { "", Types},
                    { HisInsurance.TYPE_CODE_DIP_UPLOAD_STATUS_0, HisInsurance.TYPE_NAME_DIP_UPLOAD_STATUS_0 },
                    { HisInsurance.TYPE_CODE_DIP_UPLOAD_STATUS_1, HisInsurance.TYPE_NAME_DIP_UPLOAD_STATUS_1 }
                };
                this.YbStatus = "";
                string syncCopyDipApiAddress = HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100260, "", false);
                // A null parameter makes the lifted comparison false, so the control is shown only
                // for a non-blank address.
                this.IsShowCopyDipApiAddress = syncCopyDipApiAddress?.Trim().Length > 0;

                this.IsShowGxDip = false;

                WnDipApi = new RenneZa.ThirdParty.Interface.WnDip.WnDipApi(Fragment);

                // Parameter 100353 must hold a JSON object. Otherwise the cast or the Value calls
                // throw, the outer catch shows the error, and LoadData is not reached.
                var hospJo = (JObject)JsonConvert.DeserializeObject(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100353,"", false));
                // XX_SYS_PA overrides HospName only when it is non-empty. WJWID and YLJGID take
                // the KOU_JING_KEY and KOU_JING_VAL values directly, even if they are null.
                this.HospName = !string.IsNullOrEmpty(hospJo.Value<string>(HisSysParam.XX_SYS_PA)) ? hospJo.Value<string>(HisSysParam.XX_SYS_PA) : this.HospName;
                this.WJWID = hospJo.Value<string>(HisSysParam.KOU_JING_KEY);
                this.YLJGID = hospJo.Value<string>(HisSysParam.KOU_JING_VAL);

                // Runs last so the first page is loaded with every map and default filter above
                // already set.
                this.LoadData(0);
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("发生错误：" + ex.Message, IconType.Error);
            }
            finally
            {
                // Clearing WaitMessage in finally keeps the wait message from staying up after an
                // error.
                this.WaitMessage = null;
            }
        }

        /// <summary>
        /// Fetches the configuration only when none is cached. A null result throws, so callers
        /// never continue without DIP upload settings, and a later call retries the fetch.
        /// </summary>
        private async Task LoadHospitalDipInfo()
        {
            if (this.HospitalDipInfo != null) return;
            this.HospitalDipInfo = await GyHospitalDipInfoApi.GetHospitalDipInfo(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode);
            if (this.HospitalDipInfo == null) throw new Exception($"医院DIP上传配置 GyHospitalDipInfo not found!");
        }
    }
}
