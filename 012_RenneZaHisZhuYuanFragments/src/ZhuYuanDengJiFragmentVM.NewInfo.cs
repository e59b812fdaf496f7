using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.ZhuanZhen;
using RenneZa.His.YiBao.Util;
using RenneZa.ThirdParty.Interface;

namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// 住院登记，表单样例
    /// </summary>
    public partial class ZhuYuanDengJiFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Only these two codes pass validation. An empty value, as set by NewInfo, fails until the
        /// errors are cleared.
        /// </summary>
        [Validate]
        /// <summary>
        /// 病种类型//Cm01迎接重点支持和特殊类型单病种     StandardDisease普通病种
        /// </summary>
        public string BingZhongType { get => GetString(); set { SetValue(value); Validate(() => BingZhongType == "Cm01" || BingZhongType == "StandardDisease", "只允许录入病种类型为重点支持病种和普通病种的患者", nameof(BingZhongType)); } }
        /// <summary>
        /// 病种，保存入院时是重点支持病种或者普通病种
        /// </summary>
        public string BingZhongName { get => GetString(); set { SetValue(value); } }
        public string BingZhongCode { get => GetString(); set { SetValue(value); } }
        /// <summary>
        /// ICD诊断，（编码+“|”+名称）
        /// </summary>
        public string ChuYuanZhenDuan { get => GetString(); set { SetValue(value); } }
        /// <summary>
        /// ICD诊断，取编码
        /// </summary>
        public string ChuYuanZhenDuanCode { get => GetString(); set { SetValue(value); } }

        public string BingQing { get => GetString(); set { SetValue(value); } }

        /// <summary>
        /// 生育证件类型
        /// </summary>
        public Dictionary<string, string> ShengYuMap { get => (Dictionary<string, string>)GetValue(); set { SetValue(value); } }

        /// <summary>
        /// 生育证件类型
        /// </summary>
        public string ShengYuType { get => GetString(); set { SetValue(value); } }

        public Dictionary<string, string> ShengYuSurgeryTypeMap { get => (Dictionary<string, string>)GetValue(); set { SetValue(value); } }

        public string ShengYuSurgeryType { get => GetString(); set { SetValue(value); } }

        /// <summary>
        /// 是否晚育
        /// </summary>
        public bool IsWanYu { get => GetBool(); set { SetValue(value); } }

        /// <summary>
        /// 是否生育早产
        /// </summary>
        public bool IsShengYuZaoChan { get => GetBool(); set { SetValue(value); } }

        /// <summary>
        /// 生育证件号码
        /// </summary>
        public string ShengYuNo { get => GetString(); set { SetValue(value); } }

        public int ShengYuWeeks { get => GetInt(); set { SetValue(value); } }

        public int ShengYuCount { get => GetInt(); set { SetValue(value); } }

        public int ShengYuBabies { get => GetInt(); set { SetValue(value); } }

        /// <summary>
        /// 传入床位列表
        /// </summary>
        public string BedParams { get => GetString(); set { SetValue(value); } }

        /// <summary>
        /// 床位号
        /// </summary>
        public string BedNo { get => GetString(); set { SetValue(value); } }

        /// <summary>
        /// 床位ID
        /// </summary>
        public string BedId { get => GetString(); set { SetValue(value); } }

        /// <summary>
        /// 限额
        /// </summary>
        public decimal MaxLimit { get => GetDecimal(); set { SetValue(value); } }

        public dynamic CheckObject { get => GetValue(); set { SetValue(value, nameof(CheckObject)); } }

        public Emr.Main.Fragments.BingLi.PatientZhenDuanMgrFgmVM ZhenDuanVM { get; set; }

        public ZhuYuanDengJiFragment Fragment { get; set; }
        /// <summary>
        /// 证件类型
        /// </summary>
        public Dictionary<string, string> IdNoTypeMap { get => (Dictionary<string, string>)GetValue(); set { SetValue(value); } }

        /// <summary>
        /// 证件类型
        /// </summary>
        public string IdNoType { get => GetString(); set { SetValue(value); } }

        /// <summary>
        /// 默认科室
        /// </summary>
        public string DefaultDeptId { get; set; }
        /// <summary>
        /// 初始化
        /// </summary>
        public async void Init()
        {
            await InitData();
            // After the reset Mode is New, so the command below skips the edit-mode branch.
            NewInfo();
            // Awaiting here yields the UI thread before the command runs. Because this is async
            // void, callers are not told when Init finishes.
            await Task.Delay(100);
            OnAddCommand(DengJiType.LaoHao);
        }

        /// <summary>
        /// 新建状态
        /// </summary>
        private void NewInfo()
        {
            YiBaoNo = "";
            Advances = decimal.Zero;
            AdvancesStr = "";
            BuChangType = "";
            ShangHaiType = "";
            RuYuanDateTime = HisUtils.GetDate();
            ZhuYuanNo = "";//住院号
            ZyCode = "";
            PatientName = "";
            Sex = null;
            Age = 0;
            AgeDays = 0;
            AgeMonths = 0;
            BirthDay = null;
            IsBaby = false;
            Parents = "";
            Weight = 0;
            IDNumber = "";
            Address = "";
            OccupationId = "";
            EmployerOrganizationAddress = "";
            ParticipantName = "";
            ParticipantTelecom = "";
            RuYuanZhenDuan = "";
            RuYuanZhenDuanCode = "";
            RuYuanKeShi = DefaultDeptId;
            OtherZhenDuan = "";
            OtherZhenDuanId = "";
            RuYuanStatus = "";
            ZhuYuanSurgery = "";
            IsPestilence = false;
            IsZhuanZhen = false;
            ZhuanZhenNo = "";
            MenZhenDoctor = "";//门诊医生
            MenZhenDoctorId = null;
            GuanChuangNurse = "";//管床护士
            GuanChuangNurseId = "";//管床护士
            Remark = "";
            DengJiSource = 0;
            DengJiSourceCode = null;
            MaritalStatus = "";
            ZhuYuanDoctor = "";
            ZhuYuanDoctorId = "";
            ChuYuanZhenDuanCode = "";
            ChuYuanZhenDuan = "";
            ZhuYuanSurgery = "";
            ZhuYuanSurgeryId = "";
            BingQing = "";
            BingZhongCode = "";
            BingZhongName = "";
            ShengYuNo = "";
            ShengYuType = "";
            ShengYuSurgeryType = "";
            IsWanYu = false;
            ShengYuWeeks = 0;
            ShengYuCount = 0;
            ShengYuBabies = 0;
            IsShengYuZaoChan = false;
            BingZhongType = "";
            BedId = "";
            BedNo = "";
            BabyBirthDay = null;
            // This must come after BingZhongType is emptied. That setter validates, and it flags
            // an error for an empty value, so clearing here leaves a fresh form with no errors.
            ClearError();
            FuZhenYuYueEnable = false;// 是否复诊预约
            IsFuZhenYuYue = false;// 是否复诊预约
            FuZhenYuYueId = null;// 复诊预约ID
            FuZhenYuYueTip = null;// 挂号提示
            YbService = null;
            // PatientCostType is reset with this flag false, and the flag is left true afterwards.
            // The same pattern is used when switching to insured.
            IsFromPatientCostType = false;
            RuYuanType = "";
            PatientCostType = 0;
            IsFromPatientCostType = true;
            // A new registration starts with this spending limit rather than zero.
            MaxLimit = 999999;
            IdNoType = "";
            ZhenDuanVM?.Init(null, "");
            // Set last, so the form leaves edit mode only after every field has been reset.
            Mode = DengJiType.New;
        }

        /// <summary>
        /// 计算年龄
        /// </summary>
        private void BuildAge()
        {
            // A missing birthday always zeroes the age, even while the flag is set. The flag only
            // guards the zeroing against re-entry.
            if (BirthDay == null)
            {
                _updateByAge = true;
                AgeDays = 0;
                AgeMonths = 0;
                Age = 0;
                _updateByAge = false;
                return;
            }
            if (_updateByAge) return;
            // Age is counted up to the admission time, or up to now when no admission time is set.
            var thisDt = RuYuanDateTime ?? DateTime.Now;
            var birthDate = BirthDay.GetValueOrDefault();
            // Borrow from the previous month when the birth day-of-month is later than the
            // admission day. For example, admission on the 5th and birth on the 20th give -15; if
            // the month before has 30 days, the result is 15 days and the month moves back one.
            int days = thisDt.Day - birthDate.Day;
            while (days < 0)
            {
                thisDt = thisDt.AddMonths(-1);
                days += DateTime.DaysInMonth(thisDt.Year, thisDt.Month);
            }
            int months = thisDt.Month - birthDate.Month;
            // Borrow a year when the birth month is later in the year than the adjusted admission
            // month. For example, month 2 minus month 7 gives -5, which becomes 7 months, and the
            // year moves back one.
            if (months < 0)
            {
                months += 12;
                thisDt = thisDt.AddYears(-1);
            }
            int years = thisDt.Year - birthDate.Year;
            // While this flag is true, any BuildAge call made from the age setters returns at the
            // check above, so these assignments are not recalculated from BirthDay.
            _updateByAge = true;
            // A birthday after the admission date gives zero or negative years, and these are
            // shown as 0.
            if (years <= 0)
            {
                Age = 0;
            }
            else
            {
                Age = years;
            }
            AgeDays = days;
            AgeMonths = months;
            _updateByAge = false;
        }

        /// <summary>
        /// 添加命令
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddCommand(object obj)
        {
            // Arguments that are not a DengJiType are ignored.
            if (obj is DengJiType)
            {
                var type = (DengJiType)obj;
                // In edit mode only the insured switch is allowed. It keeps the current cost type,
                // passed as both the old and the new value.
                if (Mode == DengJiType.EditDengJi)
                {
                    if (type != DengJiType.YiBao)
                    {
                        Messager?.Send(String.Format("已经存在患者信息，无法再进行{0}操作", type), IconType.Error);
                        return;
                    }
                    //标记为医保患者
                    EditYiBaoTypeChanged(!IsZiFei, true, PatientCostType, PatientCostType);
                    return;
                }
                switch (type)
                {
                    case DengJiType.New:
                        {
                            NewInfo();
                        }
                        break;
                    case DengJiType.MenZhen:
                        {
                            MenZhenRuYuan();
                        }
                        break;
                    case DengJiType.YiBao:
                        {
                            if (YBCommUtil.IsZiFei(PatientCostType))
                            {
                                // True only means the read started. The card data arrives later
                                // through ReadIDCardComplate.
                                if (!ReadIDCard()) WdWinUtils.Alert("无法读取身份证，将切换患者网别为医保", "提示");
                            }
                            else
                            {
                                if (!String.IsNullOrEmpty(PatientName) || !String.IsNullOrEmpty(IDNumber))
                                {
                                    if (WdWinUtils.AskYesNo("已存在患者信息，切换后将生成新的住院登记，是否继续？", "提示") != MessageBoxResult.Yes) return;
                                }
                                // This is captured before NewInfo resets PatientCostType to 0, so
                                // the new type can be derived from the one in use before the
                                // reset.
                                var originPatientCostType = PatientCostType;
                                NewInfo();
                                var patientCostType = 0;
                                // The new type is derived from 0 and the captured original, then
                                // assigned with the flag cleared.
                                patientCostType = PatientCostTypeChanged(patientCostType, originPatientCostType);
                                IsFromPatientCostType = false;
                                PatientCostType = patientCostType;
                                IsFromPatientCostType = true;
                            }
                        }
                        break;
                    case DengJiType.ZhuanZhen:
                        {
                            ZhuanZhenRuYuan();
                        }
                        break;
                    case DengJiType.History:
                        {
                            NewFromHistory();
                        }
                        break;
                    case DengJiType.LaoHao:
                        {
                        }
                        break;
                }
            }
        }

        private void NewFromHistory()
        {
            try
            {
                PatientInfo.DengJiPatientListFgm fgm = new PatientInfo.DengJiPatientListFgm();
                fgm.Model.Domain = Domain;
                // The current name is used as the search keyword before NewInfo clears it.
                fgm.Model.Keywords = PatientName;
                fgm.Model.PatientStatus = "所有";
                fgm.Model.Init();
                var winFragment = new Emr.Main.Fragments.BingLiSystemSettings.FragmentDialog(fgm);
                if (winFragment.ShowDialog() == true)
                {
                    NewInfo();
                    ZyRegisterInfo info = fgm.Model.SelectedDataItem;
                    PatientName = info.Name;
                    IDNumber = info.IdNo;
                    // Birthday and sex are copied only when the earlier visit has no ID number.
                    // Otherwise they stay as NewInfo reset them.
                    if (String.IsNullOrEmpty(IDNumber))
                    {
                        BirthDay = info.Birthday;
                        Sex = info.Sex;
                    }
                    Address = info.Address;
                    OccupationId = info.Profession;
                    EmployerOrganizationAddress = info.EmpName;
                    ParticipantName = info.Contacts;
                    ParticipantTelecom = info.Telephone;
                    IsPestilence = info.DiseaseClassify.GetValueOrDefault() == 1;
                    Remark = info.Remark;
                    // float.Parse throws on a weight that is not numeric. The catch below then
                    // resets the whole form, so no partly filled registration is left.
                    Weight = String.IsNullOrEmpty(info.Weight) ? 0.0f : float.Parse(info.Weight);
                    IsBaby = info.IsBaby.GetValueOrDefault();
                    Parents = info.ParentName;
                    BabyBirthDay = info.ChildBirthTime;
                    Weight=String.IsNullOrEmpty(info.Weight) ? 0.0f : float.Parse(info.Weight);
                    BingZhongCode = info.BingZhongCode;
                    BingZhongName = info.BingZhongName;
                    ShengYuNo = info.ShengYuNo;
                    ShengYuType = info.ShengYuType;
                    ShengYuSurgeryType = info.ShengYuSurgeryType;
                    IsWanYu = info.IsWanYu.GetValueOrDefault();
                    ShengYuWeeks = info.ShengYuWeeks.GetValueOrDefault();
                    ShengYuCount = info.ShengYuCount.GetValueOrDefault();
                    ShengYuBabies = info.ShengYuBabies.GetValueOrDefault();
                    IsShengYuZaoChan = info.IsShengYuZaoChan.GetValueOrDefault();
                    BingZhongType = info.BingZhongType;
                    IdNoType = info.IdNoType;
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("选择就诊记录出错：" + ex.Message, IconType.Error);
                // This clears whatever was copied before the failure.
                NewInfo();
            }
        }

#if false // another version's health-code register/refresh (ApiReq, UdiApi, CommonUtil, a HealthCode bitmap); the command and the ID-number setter run ZhuYuanDengJiFragmentVM.TransitionYbToZiFei InitHealthCode / FetchHealthCode (HealthCodeUtil)
        /// <summary>
        /// 健康宝注册
        /// </summary>
        internal async void GzHealthCodeRegister(object obj)
        {
            ApiReq healthReq = new ApiReq();
            healthReq.aac001 = obj;
            UdiApi udiApi = new UdiApi();
            var udiResp = await udiApi.DrgManage(healthReq);
            if (udiResp.success)
            {
                // On success the code is fetched again using IDNumber, not the value sent for
                // registration.
                GzHealthInfo();
            }
            else
            {
                WdWinUtils.Alert(udiResp.message);
            }
        }

        /// <summary>
        /// 刷新健康宝码
        /// </summary>
        private async void GzHealthInfo()
        {
            ApiReq healthReq = new ApiReq();
            healthReq.aac001 = IDNumber;
            UdiApi udiApi = new UdiApi();
            var udiResp = await udiApi.QueryDrgInfo(healthReq);
            if (udiResp.success)
            {
                var drgManageResp = udiResp.query_result;
                // Keys of two characters or fewer are ignored, and the current HealthCode is kept.
                if (drgManageResp.qrcode_key != null && drgManageResp.qrcode_key.Length > 2)
                {
                    var file = drgManageResp.qrcode_key;
                    var index = file.IndexOf(',');
                    // Everything before the first comma is dropped. With no comma the whole key is
                    // converted.
                    if (index >= 0)
                    {
                        file = file.Substring(index + 1);
                    }
                    var bpm = CommonUtil.StringToBitmap(file);
                    HealthCode = bpm;
                }
            }
            else
            {
                WdWinUtils.Alert(udiResp.message);
            }
        }
#endif

        /// <summary>
        /// 读取身份证信息
        /// </summary>
        private bool ReadIDCard()
        {
            try
            {
                // A new card utility and handler are made for each read, so earlier reads do not
                // add handlers to this one.
                ICCardUtil iCCardUtil = ICCardUtil.New(HisConfiguration.GetConfig("ICCardModel", ""));
                iCCardUtil.ReadICCardComplete += (isSuccess, result) =>
                {
                    ReadIdCard(isSuccess, result);
                };
                iCCardUtil.ReadICCard();
                return true;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("读取身份证出错：" + ex.Message, IconType.Error);
                // False only when creating the utility or starting the read throws.
                return false;
            }
        }

        /// <summary>
        /// 转诊入院
        /// </summary>
        private void ZhuanZhenRuYuan()
        {
            PatientJieZhenListFgm fgm = new PatientJieZhenListFgm();
            fgm.Title = "选择转诊/结诊";
            fgm.SelectPatientAction = SelectedPatientZhuanZhen;
            // This returns at once. The selected referral is applied later by
            // SelectedPatientZhuanZhen.
            Fragment.FragmentStackPush(new FragmentHolder(fgm));
        }
    }
}
