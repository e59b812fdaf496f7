/*
 * Backs a modal for editing an inpatient registration. Init loads the registration for ZhuYuanNo
 * into PatientVM, then fills doctor and nurse display names from local caches and derives the YB
 * diagnosis fields through the YbIcdDiagMatch API. Validate first restores ZhuYuanDoctorId and
 * CanYuNurses from backup fields, then checks PatientVM and the base rules. SaveData copies this
 * view model's fields onto the model that PatientVM produces. PatientVM and ZhuYuanNo must be set
 * before Init runs, and Fragment must be set before the health-info command fires.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.Lis.Udp;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;
using RenneZa.ThirdParty.Api.GzHealthCode;
using RenneZa.ThirdParty.Api.GzHealthCode.Response;
using RenneZa.ThirdParty.Interface.YST;
using static RenneZa.His.Common.HisSysParam;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    public class PatientInfoEditFgmVM : ModalViewModel
    {
        private string mZhuYuanNo;
        private bool mCanEditRuYuanDateTime;
        private PatientZhenDuanMgrFgmVM mZdVM;
        private PatientZhenDuanMgrFgmVM mChuYuanZdVM;
        /// <summary>
        /// Holds the last non-null ZhuYuanDoctorId seen by its setter, so that Validate can put it
        /// back if a binding later clears the property.
        /// </summary>
        private long? mZhuYuanDoctorId_fix;
        /// <summary>
        /// Holds the last non-empty CanYuNurses value seen by its setter, so that Validate can put
        /// it back if the bound value was emptied.
        /// </summary>
        private string mCanYuNurses_fix;

        /// <summary>
        /// The host fragment. AreaCommanHealthInfo pushes HealthInfoFragment onto its stack, so it
        /// must be assigned before that command runs.
        /// </summary>
        internal Fragment Fragment;
        private bool mIsVerified;

        /// <summary>
        /// Both edit flags start as true, and the outpatient doctor parameter is the hospital code
        /// with "_1" appended to it.
        /// </summary>
        public PatientInfoEditFgmVM()
        {
            Title = "添加患者";
            MenZhenDoctorParams = His.Common.His.his.HospitalCode + "_1";
            ZhuYuanDoctorParams = His.Common.His.his.HospitalCode;
            IsDoctorEdit = true;
            IsNurseEdit = true;
        }

        #region 属性
        /// <summary>
        /// 健康码
        /// </summary>
        public ICommand CommandHealthInfo
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 光谷健康码验证
        /// </summary>
        public ICommand CommandGzHealthCodeVerify
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Filled by Init from the ZY_ZY2_CODE base dictionary as an Id-to-Name map. A duplicate Id
        /// makes ToDictionary throw, and Init then reports this as an initialisation error.
        /// </summary>
        public Dictionary<string, string> RuYuanStatusList
        {
            get => (Dictionary<string, string>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 门诊的医生的参数： 院区代码_科室代码通过下划线连接起来
        /// </summary>
        public string MenZhenDoctorParams
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// 住院医生的参数
        /// </summary>
        public string ZhuYuanDoctorParams
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// 责任护士的名字ID用逗号拼接起来
        /// </summary>
        public string CanYuNurses
        {
            get => GetString();
            // Every non-empty assignment is also copied into CanYuNursesFix. An empty or null
            // assignment leaves the backup unchanged.
            set
            {
                SetValue(value);
                if (!string.IsNullOrEmpty(value)) CanYuNursesFix = value;
            }
        }

        /// <summary>
        /// Maps nurse id to display name. Init reads it to resolve GuanChuangNurse from
        /// GuanChuangNurseId.
        /// </summary>
        public Dictionary<object, object> KeShiNurseMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        public Dictionary<object, object> CanYuNurseMap
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 门诊医生还是医生组是否设置可编辑 计划是医生只有自己的医生组
        /// </summary>
        public bool IsDoctorEdit
        {
            get => GetBool();
            set => SetValue(value);
        }

        /// <summary>
        /// 护理组只有自己一个 不能编辑
        /// </summary>
        public bool IsNurseEdit
        {
            get => GetBool();
            set => SetValue(value);
        }

        public string Name
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string Sex
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string RuYuanStatus
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string NowStatus
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string RuYuanZhenDuan
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string RuYuanZhenDuanCode
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string ChuYuanZhenDuanCode
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string ChuYuanZhenDuan
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string OtherZhenDuan
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string OtherZhenDuanId
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string MenZhenDoctor
        {
            get => GetString();
            set { SetValue(value); }
        }

        public long? MenZhenDoctorId
        {
            get => (long?)GetValue();
            set { SetValue(value); }
        }

        public string ZhuYuanDoctor
        {
            get => GetString();
            set { SetValue(value); }
        }

        [RenneZa.Common.Model.ValidateAttribute]
        public long? ZhuYuanDoctorId
        {
            get => (long?)GetValue();
            // Runs the required check on each assignment, so a null records the error under
            // ZhuYuanDoctorId. Only non-null values overwrite the backup field.
            set
            {
                SetValue(value);
                Validate(() => value != null, "请选择住院医生", nameof(ZhuYuanDoctorId));
                if (value != null) ZhuYuanDoctorIdFix = value;
            }
        }

        public string GuanChuangNurse
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string GuanChuangNurseId
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string HuLiLevel
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string HuLiLevelId
        {
            get => GetString();
            set { SetValue(value); }
        }

        public PatientInfoFgmVM PatientVM
        {
            get { return (PatientInfoFgmVM)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Kept in a plain field and not through SetValue, so changes raise no property
        /// notification. Init uses it as the lookup key.
        /// </summary>
        public string ZhuYuanNo
        {
            get { return mZhuYuanNo; }
            set => mZhuYuanNo = value;
        }

        public bool CanEditRuYuanDateTime
        {
            get => mCanEditRuYuanDateTime;
            set => mCanEditRuYuanDateTime = value;
        }

        public string BingZhongType
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string BingZhongName
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string BingZhongCode
        {
            get => GetString();
            set { SetValue(value); }
        }

        public string BingQing
        {
            get => GetString();
            set { SetValue(value); }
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

        public string ChuYuanZhenDuanYB
        {
            get => GetString();
            set => SetValue(value);
        }

        public object SelectedRuYuanZhenDuan
        {
            get => GetValue();
            set
            {
                SetValue(value);
                RuYuanZhenDuanYB = (value as dynamic)?.YbCode?.ToString();
            }
        }

        public object SelectedOtherZhenDuan
        {
            get => GetValue();
            set
            {
                SetValue(value);
                OtherZhenDuanYB = (value as dynamic)?.YbCode?.ToString();
            }
        }

        public object SelectedChuYuanZhenDuan
        {
            get => GetValue();
            set
            {
                SetValue(value);
                ChuYuanZhenDuanYB = (value as dynamic)?.YbCode?.ToString();
            }
        }

        public bool IsShowYiShiTong
        {
            get => GetBool();
            set { SetValue(value); }
        }

        /// <summary>
        /// Its ZhenDuanList is serialized into the model by SaveData. While this is null, SaveData
        /// writes "[]".
        /// </summary>
        public PatientZhenDuanMgrFgmVM ZhenDuanVM
        {
            get { return mZdVM; }
            set => mZdVM = value;
        }

        /// <summary>
        /// Serialized the same way for the discharge diagnoses, also falling back to "[]" when
        /// null.
        /// </summary>
        public PatientZhenDuanMgrFgmVM ChuYuanZhenDuanVM
        {
            get { return mChuYuanZdVM; }
            set => mChuYuanZdVM = value;
        }

        public string ZhuZhiDoctor
        {
            get => GetString();
            set { SetValue(value); }
        }

        public long? ZhuZhiDoctorId
        {
            get => (long?)GetValue();
            set { SetValue(value); }
        }
        /// <summary>
        /// 数据加载慢有可能导致绑定失败fix这个逻辑
        /// </summary>
        private long? ZhuYuanDoctorIdFix { get => mZhuYuanDoctorId_fix; set => mZhuYuanDoctorId_fix = value; }

        private string CanYuNursesFix { get => mCanYuNurses_fix; set => mCanYuNurses_fix = value; }
        #endregion

        /// <summary>
        /// 进行初始化
        /// </summary>
        public async void Init()
        {
            // Because the method is async void, callers cannot await it. Every failure in the main
            // body is caught and shown as an error message instead.
            try
            {
                WaitMessage = "正在初始化";
                // Fetches the registration by hospital code and ZhuYuanNo, then has PatientVM take
                // it and finish its own initialisation before anything else here runs.
                ZyRegisterInfoModel info = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.GetModel(His.Common.His.his.HospitalCode, ZhuYuanNo);
                PatientVM.SetData(info);
                await PatientVM.Init();
                //因为这两个参数不想作为页面参数所以就只好放这了
                PatientVM.CanEditRuYuanDateTime = info.IsSettlement != 1;
                RuYuanStatusList = HisLocalCacheUtil.LoadBaseDict("ZY_ZY2_CODE").ToDictionary(k => k.Id, v => v.Name);
                //边缘情况就是治疗组和责任护士没有了
                if (!string.IsNullOrEmpty(GuanChuangNurseId) && KeShiNurseMap.ContainsKey(GuanChuangNurseId))
                {
                    GuanChuangNurse = KeShiNurseMap[GuanChuangNurseId].ToString();
                }
                //边缘情况医生没有了
                if (MenZhenDoctorId != null)
                {
                    // Looks the id up in the hospital's cached doctor list. If no doctor matches,
                    // MenZhenDoctor becomes null. Exceptions from the cache are swallowed so the
                    // rest of Init still runs.
                    try
                    {
                        var doctype = HisLocalCacheUtil.LoadDoctorList(His.Common.His.his.HospitalCode)?.Find(d => d.Id == MenZhenDoctorId)?.Name;
                        MenZhenDoctor = doctype;
                    }
                    catch (Exception e)
                    {
                        //ignore
                    }

                }
                if (ZhuYuanDoctorId != null)
                {
                    // Same lookup for the inpatient doctor. A miss sets ZhuYuanDoctor to null
                    // without touching ZhuYuanDoctorId.
                    try
                    {
                        var doctype = HisLocalCacheUtil.LoadDoctorList(His.Common.His.his.HospitalCode)?.Find(d => d.Id == ZhuYuanDoctorId)?.Name;
                        ZhuYuanDoctor = doctype;
                    }
                    catch (Exception e)
                    {
                        //ignore
                    }

                }

                // Each stored code is looked up with FindByYbCode, and the IcdCode of the first
                // match becomes the matching YB field. An empty result gives null. One exception
                // here skips the remaining lookups and is only written to the console.
                try
                {
                    //把诊断对照
                    if (!string.IsNullOrEmpty(RuYuanZhenDuanCode))
                    {
                        var listYbIcdDiagMatch =  await RenneZa.Api.V2.His.Api.YbIcdDiagMatchApi.FindByYbCode(RuYuanZhenDuanCode);
                        RuYuanZhenDuanYB = listYbIcdDiagMatch?.FirstOrDefault()?.IcdCode;
                    }
                    if (!string.IsNullOrEmpty(OtherZhenDuanId))
                    {
                        var listYbIcdDiagMatch = await RenneZa.Api.V2.His.Api.YbIcdDiagMatchApi.FindByYbCode(OtherZhenDuanId);
                        OtherZhenDuanYB = listYbIcdDiagMatch?.FirstOrDefault()?.IcdCode;
                    }
                    if (!string.IsNullOrEmpty(ChuYuanZhenDuanCode))
                    {
                        var listYbIcdDiagMatch = await RenneZa.Api.V2.His.Api.YbIcdDiagMatchApi.FindByYbCode(ChuYuanZhenDuanCode);
                        ChuYuanZhenDuanYB = listYbIcdDiagMatch?.FirstOrDefault()?.IcdCode;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }

                // Shown only when module parameter SYS_PA_100204 equals "1". The default "0"
                // applies when the parameter is missing.
                IsShowYiShiTong = "1".Equals(His.Common.HisModule.HisParam(ModuleId, SYS_PA_100204, "0"));
                //添加健康码
                CommandHealthInfo = new ActionCommand(AreaCommanHealthInfo, 500);
                if (ZhuZhiDoctorId != null)
                {
                    try
                    {
                        // Unlike the two doctors above, this lookup uses the general
                        // LocalCachedQuery of CachedDoctor and is not filtered by hospital code. A
                        // miss sets ZhuZhiDoctor to null.
                        var doctype = LocalCachedQuery<CachedDoctor>.New().Query()?.Find(d => d.Id == ZhuZhiDoctorId);
                        ZhuZhiDoctor = doctype?.Name;
                    }
                    catch (Exception e)
                    {
                        //ignore
                    }

                }

            }
            catch (Exception ex)
            {
                ShowErrorMsg($"初始化异常{ex.Message}", IconType.Error);
            }
            finally
            {
                // Clears the wait message whether initialisation succeeded or failed.
                WaitMessage = null;
            }
        }

        public override bool Validate()
        {
            // Restores the backups before any checks run. Assigning ZhuYuanDoctorId again also
            // re-runs its required check, so base.Validate sees the error state for the restored
            // value.
            if (ZhuYuanDoctorId == null) ZhuYuanDoctorId = ZhuYuanDoctorIdFix;
            if (string.IsNullOrEmpty(CanYuNurses)) CanYuNurses = CanYuNursesFix;
            // PatientVM errors take priority. Its first error, or a generic message when that
            // first error is empty, is added under the key "Error", and the base rules are then
            // skipped.
            if (!PatientVM.Validate())
            {
                var err = PatientVM.Errors.FirstOrDefault();
                if (string.IsNullOrEmpty(err)) AddError("患者信息验证不通过", "Error");
                else AddError(err, "Error");
                return false;
            }
            return base.Validate();
        }

        public ZyRegisterInfoModel SaveData()
        {
            // Starts from PatientVM's model and overwrites only the admission fields. Fields that
            // PatientVM filled and that are not listed here keep their values.
            var model = PatientVM.SaveData();
            // RuYuanStatus is written to both EnterStatus and RuYuanStatus.
            model.EnterStatus = RuYuanStatus;
            model.RuYuanStatus = RuYuanStatus;
            model.CurBingQing = NowStatus;
            model.NurseLevel = HuLiLevel;
            model.MzDoctorId = MenZhenDoctorId;
            // The doctor id is stored as text, so 42 becomes "42" and null stays null.
            model.ZyDoctorId = ZhuYuanDoctorId?.ToString();
            model.BedNurseId = GuanChuangNurseId;
            model.EnterDiagCode = RuYuanZhenDuanCode;
            model.EnterDiagName = RuYuanZhenDuan;
            model.OtherDiagCode = OtherZhenDuanId;
            model.OtherDiagName = OtherZhenDuan;
            model.NurseIds = CanYuNurses;
            model.LeaveDiagCode = ChuYuanZhenDuanCode;
            model.LeaveDiagName = ChuYuanZhenDuan;
            model.BingQing = BingQing;
            model.BingZhongCode = BingZhongCode;
            model.BingZhongName = BingZhongName;
            model.BingZhongType = BingZhongType;
            // The diagnosis lists are stored as JSON strings. A missing diagnosis view model is
            // stored as "[]" and not as null.
            model.RuYuanZhengDuan = ZhenDuanVM == null ? "[]" : JsonConvert.SerializeObject(ZhenDuanVM.ZhenDuanList);
            model.ChuYuanZhenDuan = ChuYuanZhenDuanVM == null ? "[]" : JsonConvert.SerializeObject(ChuYuanZhenDuanVM.ZhenDuanList);
            model.ZzDoctorId = ZhuZhiDoctorId;
            return model;
        }

        /// <summary>
        /// Fetches the health document with error alerts switched on and opens HealthInfoFragment
        /// only on success. On an error response nothing is pushed.
        /// </summary>
        private void AreaCommanHealthInfo(object obj)
        {
            var resp = AreaCommanHealthReqAsync(true);
            if (resp != null)
            {
                HealthInfoFragment fg = new HealthInfoFragment(resp);
                Fragment.FragmentStackPush(new FragmentHolder(fg), -1);
            }
        }

        /// <summary>
        /// Despite the name, the call runs synchronously. It returns null whenever the response has
        /// IsError set, and alerts the message only when isShowError is true.
        /// </summary>
        private BelviVexZPHPersonalHealthDocResponse AreaCommanHealthReqAsync(bool isShowError = false)
        {
            var resp = AreaCommanUtil.HealthInfo(PatientVM.IDNumber);
            if (resp.IsError)
            {
                if (isShowError)
                {
                    WdWinUtils.Alert("获取卫生手册异常：" + resp.Message);
                }
                return null;
            }

            return resp;
        }

        public bool IsVerified { get => mIsVerified; private set => mIsVerified = value; }

        /// <summary>
        /// Verifies a health code and caches the result in IdNoHealthCodeMap by its id number, then
        /// copies the id number and name into PatientVM. Any exception is shown as an alert.
        /// </summary>
        internal async void GzHealthCodeRegister(object obj)
        {
            try
            {
                var respHealthCodeVerify = await HealthCodeUtil.HealthCodeVerify("0003502");
                // IsVerified and the cache entry are set before the confirmation below. For
                // example, if PatientVM holds id "A" and the code returns "B" and the user
                // cancels, PatientVM keeps "A", yet IsVerified is true and the map gains an entry
                // for "B".
                IsVerified = true;
                HealthCodeUtil.IdNoHealthCodeMap[respHealthCodeVerify.IdNumber] = respHealthCodeVerify;
                if (!string.IsNullOrWhiteSpace(PatientVM.IDNumber))
                {
                    // Confirmation is asked only when PatientVM already has a non-blank id number
                    // that differs from the verified one. If both are equal, the name is still
                    // overwritten.
                    if (!respHealthCodeVerify.IdNumber.Equals(PatientVM.IDNumber) && !WdWinUtils.WinConfirm($"已经验证身份证{PatientVM.IDNumber},确定要使用新的健康码身份证吗?"))
                    {
                        return;
                    }
                }
                PatientVM.IDNumber = respHealthCodeVerify.IdNumber;
                PatientVM.PatientName = respHealthCodeVerify.Name;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }

        #region 诊断相关

        /// <summary>
        /// 诊断区域外部回调
        /// </summary>
        public void OnAddZhenDuan(PatientZhenDuanMgrFgmVM vm, PatientDiagnosisRec zd, NotifyCollectionChangedAction action)
        {
            // Callback for the admission diagnosis list. It routes to OnZhenDuanEvent with the
            // discharge flag off.
            OnZhenDuanEvent(vm, zd, action);
        }

        public void OnAddChuYuanZhenDuan(PatientZhenDuanMgrFgmVM vm, PatientDiagnosisRec zd, NotifyCollectionChangedAction action)
        {
            // Callback for the discharge diagnosis list. It routes to OnZhenDuanEvent with the
            // discharge flag on.
            OnZhenDuanEvent(vm, zd, action, true);
        }

        /// <summary>
        /// Maps a changed diagnosis to its matched code through FindByIcd on zd.Code. If nothing
        /// matches, the fields are left alone. Every exception is written to the console and not
        /// shown to the user.
        /// </summary>
        private async void OnZhenDuanEvent(PatientZhenDuanMgrFgmVM vm, PatientDiagnosisRec zd, NotifyCollectionChangedAction action, bool isChuYuanZhenDuan = false)
        {
            try
            {
                var list = await RenneZa.Api.V2.His.Api.YbIcdDiagMatchApi.FindByIcd(zd.Code);
                if (list == null || list.Count == 0)
                {
                    return;
                }

                var isChange = false;

                // A zd.Type of "1" selects the discharge or admission code, depending on the flag.
                // Any other type selects OtherZhenDuanId.
                var code = "1".Equals(zd.Type) ? (isChuYuanZhenDuan ? ChuYuanZhenDuanCode : RuYuanZhenDuanCode) : OtherZhenDuanId;
                var diagnosisName = "";

                // An Add only fills an empty slot, so the first diagnosis added wins. For example,
                // on the admission list with type "1", an empty RuYuanZhenDuanCode and a first
                // match of code "c1" and name "n1", the fields become "c1" and "n1", and
                // RuYuanZhenDuanYB becomes zd.Code.
                if (action == NotifyCollectionChangedAction.Add && string.IsNullOrEmpty(code))
                {
                    code = list[0].DiagnosisCode;
                    diagnosisName = list[0].DiagnosisName;
                    isChange = true;
                }
                else if (action == NotifyCollectionChangedAction.Replace)
                {
                    code = list[0].DiagnosisCode;
                    diagnosisName = list[0].DiagnosisName;
                    isChange = true;
                }
                else if (action == NotifyCollectionChangedAction.Remove && string.Equals(RuYuanZhenDuanCode, list[0].DiagnosisCode))
                {
                    code = null;
                    diagnosisName = null;
                    isChange = true;
                }

                if (isChange)
                {
                    // On the discharge list only type "1" is written. A change for any other type
                    // computes values but assigns nothing.
                    if (isChuYuanZhenDuan)
                    {
                        if ("1".Equals(zd.Type))
                        {
                            ChuYuanZhenDuanCode = code;
                            ChuYuanZhenDuan = diagnosisName;
                            ChuYuanZhenDuanYB = zd.Code;
                        }
                    }
                    else
                    {
                        if ("1".Equals(zd.Type))
                        {
                            RuYuanZhenDuanCode = code;
                            RuYuanZhenDuan = diagnosisName;
                            RuYuanZhenDuanYB = zd.Code;
                        }
                        else
                        {
                            OtherZhenDuanId = code;
                            OtherZhenDuan = diagnosisName;
                            OtherZhenDuanYB = zd.Code;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        #endregion
    }
}
