using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Collections.Specialized;
using System.Windows;
using System.Linq;
using RenneZa.Emr.Models.Db;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.Model;
using RenneZa.His.Common;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.ThirdParty.Api.GzHealthCode;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.GzHealthCode.Request;
using RenneZa.ThirdParty.Api.GzHealthCode.Response;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.His.ZhuYuan.Fragments.PatientInfo;

namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// 住院-【病人登记】
    /// </summary>
    public partial class ZhuYuanDengJiFragmentVM : ModalViewModel
    {
        #region 校验
        /// <summary>
        /// 重写校验
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // Base errors are kept. Each configured required column then adds its own error, and
            // the result reflects both.
            base.Validate();
            if (_NotNullFieldSet != null)
            {
                foreach (var columnPropertyName in _NotNullFieldSet)
                {
                    // Every entry in _NotNullFieldSet must have a FieldMap key, or the indexer
                    // throws.
                    var realPropertyName = FieldMap[columnPropertyName];
                    // Null and empty values count as missing. A value of only spaces passes.
                    if (string.IsNullOrEmpty(this.GetValue(realPropertyName)?.ToString()))
                    {
                        SetError(realPropertyName, $"{columnPropertyName}不能为空");
                    }
                }

            }
            return !HasErrors;
        }
        #endregion

        #region 保存登记信息
#if false // another version's save (ShowMsgDialog, MessageType, mainWin, RegistrationService, CurrentRegistrationInfo); SaveCommand runs ZhuYuanDengJiFragmentVM.OnSaveDengJi OnSaveDengJi, the body of its RuYuanBanLi
        /// <summary>
        /// 保存命令
        /// </summary>
        /// <param name="obj"></param>
        private async void OnSaveCommand(object obj)
        {
            // The advance-payment rules run before field validation, so a zero advance is reported
            // first for cost types 1 and 399.
            if (PatientCostType == 1 && Advances == 0)
            {
                ShowMsgDialog("省政务一体化仅支持预交费病人办理！", false, MessageType.Error);
                return;
            }
            //省医保
            if (PatientCostType == 399)
            {
                if (Advances == 0)
                {
                    ShowMsgDialog("医保患者入院预交金不能为零！", false, MessageType.Error);
                    return;
                }
            }
            #region 校验
            // Follow-up appointments skip required-field, newborn, diagnosis and fee checks
            // entirely. The date check below still applies to them.
            if (!IsFuZhenYuYue)
            {
                //校验必输项
                if (!Validate())
                {
                    ShowMsgDialog("1.带上*号的为必填项，姓名，性别，联系电话，病人性质，人员类别，预交金，青保个人编码" +
                    "请在医逸问诊【病人登记模块】登记。<br />2.如果医保个人编码无效，请先在【医保业务_人员信息录入】更新。", false, RenneZa.His.Common.MessageType.Error);
                    return;
                }
                if (IsBaby && Weight <= 0)
                {
                    ShowErrorMsg("新生儿必须录入【体重】！", IconType.Warning);
                    return;
                }
                if (RuYuanZhenDuanList.Count <= 0)
                {
                    ShowErrorMsg("请录入【入院诊断】！", IconType.Warning);
                    return;
                }
                if (IsBaby && string.IsNullOrEmpty(IDNumber))
                {
                    ShowErrorMsg("新生儿必须录入家长【身份证号码】！", IconType.Warning);
                    return;
                }
                // The address must equal a value in the list keyed "71" exactly. Free text not in
                // that list gives an empty code and blocks a newborn.
                string HUKOU = Domain.ItemMapFirst[("71")]?.FirstOrDefault(c => c.Value == Address)?.Code ?? "";
                if (IsBaby && string.IsNullOrEmpty(HUKOU))
                {
                    ShowErrorMsg("新生儿必须录入家长【住址】！", IconType.Warning);
                    return;
                }
                if (mainWin.Domain.MedicareSetting.CheckFuZhenAppointmentFees)
                {
                    await CheckFuZhenYuYue();
                    if (!_IsBackRight)
                    {
                        ShowErrorMsg("费用未支付！", IconType.Info);
                        return;
                    }
                }
            }
            //校验入院时间-过期重新选择
            if (DateTime.Now.Date > RuYuanDateTime.Value.Date)
            {
                ShowErrorMsg("登记时间不能小于当前时间", IconType.Info);
                return;
            }
            // A self-pay follow-up appointment is registered through the outpatient registration
            // service and never reaches the insurer admission flow. The number shown is the one
            // returned by that service.
            if (IsFuZhenYuYue && IsZiFei)
            {
                //复诊预约（自费）免单的无需执行医保登记
                var regModel = SaveData();
                regModel.IsFuZhenYuYue = IsFuZhenYuYue;
                //来源为复诊预约挂号

                long doctorId;
                // The doctor id is found by reverse lookup of the displayed doctor in
                // DoctorMapLong. When no entry matches, 0 is sent.
                var doc = Domain.DoctorMapLong.Values.FirstOrDefault(c => c == ZhuYuanDoctor);
                if (doc != null)
                {
                    doctorId = Domain.DoctorMapLong.FirstOrDefault(c => c.Value == doc).Key;
                }
                else
                {
                    doctorId = default;
                }
                var retV = await RegistrationService.MzRegistrationService(regModel, -1, doctorId);
                if (retV.Success)
                {
                    ZhuYuanNo = retV.InTimeMergeLongLongGuid()?.ToString();
                    ShowMsgDialog($"登记成功,门诊号为{ZhuYuanNo}", false, MessageType.Information);
                    NewInfo();
                }
                else
                {
                    ShowMsgDialog(retV.Message, false, MessageType.Warning);
                }
                return;
            }
            #endregion

            await OnSaveDengJi();
        }
#endif

        /// <summary>
        /// 构建医保住院病人信息
        /// </summary>
        private YBZhuYuanPatient BuildYBZhuYuanPatient()
        {
            // The cost type is sent as text and the diagnosis list as a JSON string.
            return new YBZhuYuanPatient()
            {
                PatientCostType = PatientCostType.ToString(),
                Advances = Advances,
                BuChangType = BuChangType,
                ShangHaiType = ShangHaiType,
                RuYuanDateTime = RuYuanDateTime,
                PatientName = PatientName,
                ZhuYuanNo = ZhuYuanNo,
                ZyCode = ZyCode,
                Sex = Sex,
                Age = Age,
                AgeMonths = AgeMonths,
                AgeDays = AgeDays,
                BirthDay = BirthDay,
                IsBaby = IsBaby,
                Parents = Parents,
                Weight = Weight,
                IDNumber = IDNumber,
                Address = Address,
                OccupationId = OccupationId,
                EmployerOrganizationAddress = EmployerOrganizationAddress,
                ParticipantName = ParticipantName,
                ParticipantTelecom = ParticipantTelecom,
                RuYuanKeShi = RuYuanKeShi,
                RuYuanKeShiName = RuYuanKeShiName,
                RuYuanZhenDuan = RuYuanZhenDuan,
                RuYuanZhenDuanCode = RuYuanZhenDuanCode,
                OtherZhenDuan = OtherZhenDuan,
                OtherZhenDuanId = OtherZhenDuanId,
                RuYuanType = RuYuanType,
                RuYuanStatus = RuYuanStatus,
                ZhuYuanSurgery = ZhuYuanSurgery,
                ZhuYuanSurgeryId = ZhuYuanSurgeryId,
                IsPestilence = IsPestilence,
                IsZhuanZhen = IsZhuanZhen,
                MenZhenDoctor = MenZhenDoctor,
                MenZhenDoctorId = MenZhenDoctorId?.ToString(),
                GuanChuangNurse = GuanChuangNurse,
                GuanChuangNurseId = GuanChuangNurseId,
                Remark = Remark,
                YiBaoNo = YiBaoNo,
                MenZhenDoctorParams = MenZhenDoctorParams,
                IsFuZhenYuYue = IsFuZhenYuYue,
                BedNo = BedNo,
                ChuYuanZhenDuan = ChuYuanZhenDuan,
                ChuYuanZhenDuanCode = ChuYuanZhenDuanCode,
                ZhuYuanDoctorId=ZhuYuanDoctorId,
                ZhuYuanDoctor=ZhuYuanDoctor,
                BingZhongType = BingZhongType,
                BingZhongName = BingZhongName,
                BingZhongCode = BingZhongCode,
                BingQing = BingQing,
                ShengYuType = ShengYuType,
                ShengYuSurgeryType = ShengYuSurgeryType,
                IsWanYu = IsWanYu,
                IsShengYuZaoChan = IsShengYuZaoChan,
                ShengYuNo = ShengYuNo,
                ShengYuWeeks = ShengYuWeeks,
                ShengYuCount = ShengYuCount,
                ShengYuBabies = ShengYuBabies,
                BabyBirthDay = BabyBirthDay,
                MaxLimit = MaxLimit,
                RuYuanZhenDuanList = JsonConvert.SerializeObject(ZhenDuanVM.ZhenDuanList)
            };
        }

        private ZyRegisterInfoModel SaveData()
        {
            var his = RenneZa.His.Common.His.his;
            // The health-code id is filled only when the ID number is non-empty and has an entry
            // in the shared map. Otherwise "" is stored.
            var healthCode = !string.IsNullOrEmpty(IDNumber) && HealthCodeUtil.IdNoHealthCodeMap.ContainsKey(IDNumber) ? (HealthCodeVerifyResponse)HealthCodeUtil.IdNoHealthCodeMap[IDNumber] : null;
            return new ZyRegisterInfoModel()
            {
                YbRecordType = string.IsNullOrEmpty(RuYuanType) ? "0000" : RuYuanType,
                Contacts = ParticipantName,
                EmpName = EmployerOrganizationAddress,
                Weight = IsBaby ? Weight.ToString() : "",
                ChildBirthTime = IsBaby ? BabyBirthDay : null,
                ParentName = IsBaby ? Parents : "",
                IsBaby = IsBaby,
                RegisterTime = RuYuanDateTime,
                EnterTime = RuYuanDateTime,
                EnterDeptId = RuYuanKeShi,
                ZyDoctorId = ZhuYuanDoctorId,
                MzDoctorId = MenZhenDoctorId,
                Name = PatientName,
                PyCode = PyWbCode.getPyCode(PatientName).ToLower(),
                Sex = Sex,
                Age = Age.ToString(),
                AgeMonthDay = (AgeMonths > 0 ? AgeMonths + "月" : "") + (AgeDays > 0 ? AgeDays + "天" : ""),
                Address = Address,
                IdNo = IDNumber,
                Birthday = BirthDay,
                Telephone = ParticipantTelecom,
                Money = 0,
                IsZaiYuan = false,
                Profession = OccupationId,
                EnterDiagCode = RuYuanZhenDuanCode,
                EnterDiagName = RuYuanZhenDuan,
                BedNo = BedNo,
                LeaveDiagCode = ChuYuanZhenDuanCode,
                LeaveDiagName = ChuYuanZhenDuan,
                LeaveJiaoNa = 0,
                IsSettlement = 0,
                MedicalTypeCode = YBCommUtil.IsYbPatient(PatientCostType) ? 0 : PatientCostType,
                YiLiaoIdNo = YiBaoNo,
                OpUserId = his.UserId.ToString(),
                HospitalCode = his.HospitalCode,
                YbReimburse = 0,
                OtherDiagName = OtherZhenDuan,
                OtherDiagCode = OtherZhenDuanId,
                EnterStatus = RuYuanStatus,
                IsCardIntact = "0",
                SurgeryCode = ZhuYuanSurgeryId,
                SurgeryName = ZhuYuanSurgery,
                CardId = "",
                Remark = Remark,
                RegionCode = "",
                DiseaseClassify = IsPestilence ? 1 : 0,
                OtherMultiDiagCode = "",
                OtherMultiDiagName = "",
                DzdylfsCode = "",
                DzdylfsName = "",
                GreatDiseaseCode = "",
                GreatDiseaseName = "",
                Source = DengJiSource,
                SourceCode = DengJiSourceCode,
                BedNurseId = GuanChuangNurseId,
                BingQing = BingQing,
                BingZhongCode = BingZhongCode,
                BingZhongName = BingZhongName,
                ShengYuNo = ShengYuNo,
                ShengYuType = ShengYuType,
                ShengYuSurgeryType = ShengYuSurgeryType,
                IsWanYu = IsWanYu,
                ShengYuWeeks = ShengYuWeeks,
                ShengYuCount = ShengYuCount,
                ShengYuBabies = ShengYuBabies,
                IsShengYuZaoChan = IsShengYuZaoChan,
                Advances = Advances,
                BingZhongType = BingZhongType,
                RuYuanZhengDuan = JsonConvert.SerializeObject(ZhenDuanVM.ZhenDuanList),
                ZhuanZhenNo = ZhuanZhenNo,
                MaxLimit = MaxLimit,
                IdNoType = IdNoType,
                GzHealthCodeId = healthCode == null ? "" : healthCode.GzCodeID
            };
        }

#if false // another version's copy of the follow-up appointment check (RegistrationService); the setters call ZhuYuanDengJiFragmentVM.TransitionYbToZiFei OnParticipantNameChanged (GyReservationApi)
        /// <summary>
        /// 检查复诊预约费用
        /// </summary>
        private async Task CheckFuZhenYuYue()
        {
            // The flag is cleared before the lookup. It becomes true only when at least one
            // appointment has status 3. An empty ID number or a failed call leaves it false.
            _IsBackRight = false;
            if (string.IsNullOrWhiteSpace(IDNumber))
            {
                return;
            }
            var val = await RegistrationService.ValidateAppointmentMz(IDNumber, PatientName);
            if (val.Success)
            {
                if (val.Data.Where(a => a.DrAppointmentStatus == 3).ToList().Count > 0)
                {
                    _IsBackRight = true;
                }
            }
        }
#endif

        #endregion

        #region 切换病人性质
        /// <summary>
        /// 切换病人性质
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        internal int PatientCostTypeChanged(int oldValue, int newValue)
        {
            // A false flag accepts the value without any insurer call. Loading a stored
            // registration relies on this so that setting the saved cost type does not register
            // again.
            if (!IsFromPatientCostType)
            {
                return newValue;
            }
            if (object.Equals(oldValue, newValue))
            {
                return newValue;
            }
            // In edit mode the return value decides what the property keeps. Switching to an
            // insured type returns the old type while the insurer lookup runs without being
            // awaited, and switching to self-pay is accepted at once.
            if (Mode == DengJiType.EditDengJi)
            {
                // The first flag is true whenever the old type is insured, so that path always
                // removes the insurer registration. The new type is only queried when the old type
                // was self-pay.
                EditYiBaoTypeChanged(
                    !oldValue.IsZiFei(),
                    !newValue.IsZiFei(),
                    oldValue,
                    newValue
                    );
                if (!newValue.IsZiFei())
                {
                    return oldValue;
                }
                else
                {
                    return newValue;
                }
            }
            bool isSuccess = false;
            var isOldZf = oldValue.IsZiFei();
            var isNewZf = newValue.IsZiFei();
            //自费换医保，或者医保换医保
            if (isOldZf && !isNewZf || !isOldZf && !isNewZf)
            {
                isSuccess = YiBaoRuYuan(newValue, PatientName, IDNumber);
            }
            else if (isNewZf && !isOldZf)
            {
                //医保换自费,判断是否已取消，取消继续，未取消不允许，若取消需要重置相关状态
                if (WdWinUtils.AskYesNo("请先确认医保是否已经取消，否则无法保存自费，是否继续自费办理入院？", "切换确认") == MessageBoxResult.Yes)
                {
                    isSuccess = true;
                    YiBaoNo = "";
                }
            }
            else
            {
                isSuccess = true;
            }
            if (!isSuccess)
            {
                return oldValue;
            }
            else
            {
                return newValue;
            }
        }
        #endregion

        #region 搜索病人
        /// <summary>
        /// 搜索病人，打开选择病人列表
        /// </summary>
        /// <param name="obj"></param>
        private void OnSearchPatientCommand(object obj)
        {
            try
            {
                var f = new DengJiPatientListFgm();
                f.Model.Domain = Domain;
                f.Model.Keywords = PatientName;
                f.Model.Init();
                var d = new FragmentDialog(f);
                if (d.ShowDialog() == true)
                {
                    // The form is cleared first so fields absent from the chosen record do not
                    // carry over from the previous patient.
                    NewInfo();
                    var patient = f.Model.SelectedDataItem;

                    PatientName = patient.Name;
                    YiBaoNo = patient.YiLiaoIdNo;
                    RuYuanDateTime = patient.RegisterTime;
                    ZhuYuanNo = patient.RegisterId;

                    ZyCode = patient.ZyCode;
                    BirthDay = patient.Birthday;
                    // A non-numeric stored age becomes 0.
                    Age = int.TryParse(patient.Age, out var mAge)?mAge:0;
                    Sex = patient.Sex;
                    IdNoType = patient.IdNoType;
                    IDNumber=patient.IdNo;
                    if (string.IsNullOrEmpty(IDNumber))
                    {
                        BirthDay = patient.Birthday;
                        Sex = patient.Sex;
                    }

                    Address = patient.Address;
                    OccupationId = patient.Profession;
                    EmployerOrganizationAddress = patient.EmpName;
                    ParticipantName = patient.Contacts;
                    ParticipantTelecom = patient.Telephone;
                    RuYuanKeShi = patient.EnterDeptId;
                    RuYuanZhenDuan = patient.EnterDiagName;
                    RuYuanZhenDuanCode = patient.EnterDiagCode;
                    OtherZhenDuan = patient.OtherDiagName;
                    OtherZhenDuanId = patient.OtherDiagCode;
                    IsPestilence = patient.DiseaseClassify == 1;
                    RuYuanStatus = patient.EnterStatus;
                    AdvancesStr = patient.Deposit?.ToString();
                    MenZhenDoctorId = patient.MzDoctorId;
                    MenZhenDoctor = patient.MzDoctorId != null && Domain.DoctorMapLong.ContainsKey(patient.MzDoctorId) ? Domain.DoctorMapLong[patient.MzDoctorId].ToString() : "";
                    Remark = patient.Remark;
                    Weight = string.IsNullOrEmpty(patient.Weight) ? 0 : float.Parse(patient.Weight);
                    GuanChuangNurseId = patient.BedNurseId;
                    GuanChuangNurse = !string.IsNullOrEmpty(patient.BedNurseId) && Domain.DoctorNurseMap.ContainsKey(patient.BedNurseId) ? Domain.DoctorNurseMap[patient.BedNurseId].ToString() : "";
                    ZhuYuanDoctorId = patient.ZyDoctorId;
                    // A non-numeric doctor id or weight makes Parse throw. The catch below then
                    // clears the form.
                    ZhuYuanDoctor = !string.IsNullOrEmpty(patient.ZyDoctorId) && Domain.DoctorMapLong.ContainsKey(long.Parse(ZhuYuanDoctorId)) ? Domain.DoctorMapLong[long.Parse(patient.ZyDoctorId)].ToString() : "";

                    IsBaby = patient.IsBaby??false;
                    Parents = patient.ParentName;
                    BabyBirthDay = patient.ChildBirthTime;
                    Weight = !string.IsNullOrEmpty(patient.Weight) ? float.Parse(patient.Weight) : 0;
                    ChuYuanZhenDuan = patient.LeaveDiagName;
                    ChuYuanZhenDuanCode = patient.LeaveDiagCode;
                    ZhuYuanSurgery = patient.SurgeryName;
                    ZhuYuanSurgeryId = patient.SurgeryCode;
                    BingQing = patient.BingQing;
                    BingZhongCode = patient.BingZhongCode;
                    BingZhongName = patient.BingZhongName;
                    ShengYuNo = patient.ShengYuNo;
                    ShengYuType = patient.ShengYuType;
                    ShengYuSurgeryType = patient.ShengYuSurgeryType;
                    IsWanYu = patient.IsWanYu ?? false;
                    ShengYuWeeks = patient.ShengYuWeeks ?? 0;
                    ShengYuCount = patient.ShengYuCount ?? 0;
                    ShengYuBabies = patient.ShengYuBabies ?? 0;
                    IsShengYuZaoChan = patient.IsShengYuZaoChan ?? false;
                    BingZhongType = patient.BingZhongType;
                    ZhenDuanVM?.Init(null, string.IsNullOrEmpty(patient.RuYuanZhengDuan)
                        ? "[]"
                        : patient.RuYuanZhengDuan);
                    BedNo = patient.BedNo;
                    MaxLimit = patient.MaxLimit??0;
                    // The stored cost type is applied with the change handler's insurer work
                    // switched off, then switched back on. Mode is set to edit only afterwards, so
                    // later changes take the edit path.
                    IsFromPatientCostType = false;
                    PatientCostType = patient.MedicalTypeCode??0;
                    IsFromPatientCostType = true;
                    Mode = DengJiType.EditDengJi;
                    // Insured registrations lock the insurance fields, so the type can only be
                    // changed through the cost-type switch.
                    if (!IsZiFei)
                    {
                        RuYuanType=patient.YbRecordType;
                        //医保病人不允许更改医保类型
                        LockYiBao = true;
                        LockYiLiaoType = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading resets the form, so no half-filled record remains.
                ShowErrorMsg("查询病人信息失败," + ex.Message, IconType.Error);
                NewInfo();
            }
        }
        #endregion

        #region 编辑取消

        /// <summary>
        /// 取消编辑
        /// </summary>
        /// <param name="obj"></param>
        private void OnCancelEditCommand(object obj)
        {
            // Only edit mode can be cancelled. Confirming discards all edits by resetting the
            // form.
            if (Mode == DengJiType.EditDengJi)
                if (WdWinUtils.AskYesNo("确认放弃编辑？", "切换确认") == MessageBoxResult.Yes)
                    NewInfo();
        }

#if false // repeat: the edit save is ZhuYuanDengJiFragmentVM.Save Save (ZyRegisterInfoApi); this copy is another version's (ShowMsgDialog, RegistrationService)
        /// <summary>
        /// 保存编辑登记信息
        /// </summary>
        private async void OnSaveDengJiEdit()
        {
            if (PatientCostType == 1 && Advances == 0)
            {
                ShowMsgDialog("省政务一体化仅支持预交费病人办理！", false, MessageType.Error);
                return;
            }
            if (DateTime.Now.Date > RuYuanDateTime.Value.Date)
            {
                ShowMsgDialog("登记时间不能小于当前时间", false, MessageType.Information);
                return;
            }
            // Changing a newborn's mother skips required-field validation, but the newborn and
            // diagnosis checks below still apply.
            if (!IsChangeBabyMother)
            {
                if (!Validate())
                {
                    ShowMsgDialog("1.带上*号的为必填项，姓名，性别，联系电话，病人性质，人员类别，预交金，青保个人编码" +
                    "请在医逸问诊【病人登记模块】登记。<br />2.如果医保个人编码无效，请先在【医保业务_人员信息录入】更新。", false, RenneZa.His.Common.MessageType.Information);
                    return;
                }
            }
            if (IsBaby && Weight <= 0)
            {
                ShowErrorMsg("新生儿必须录入【体重】！", IconType.Warning);
                return;
            }
            if (RuYuanZhenDuanList.Count <= 0)
            {
                ShowErrorMsg("请录入【入院诊断】！", IconType.Warning);
                return;
            }
            if (IsBaby && string.IsNullOrEmpty(IDNumber))
            {
                ShowErrorMsg("新生儿必须录入家长【身份证号码】！", IconType.Warning);
                return;
            }
            string HUKOU = Domain.ItemMapFirst["71"]?.FirstOrDefault(c => c.Value == Address)?.Code ?? "";
            if (IsBaby && string.IsNullOrEmpty(HUKOU))
            {
                ShowErrorMsg("新生儿必须录入家长【住址】！", IconType.Warning);
                return;
            }

            var thisInfo = (ZyRegisterInfoModel)SaveData();
            thisInfo.RuYuanZhengDuan = JsonConvert.SerializeObject(ZhenDuanVM.ZhenDuanList);
            // Changing a newborn's mother goes through its own service call. Both branches must
            // carry the existing inpatient code and registration id, because SaveData sets
            // neither.
            if (Mode == DengJiType.ChangeBabyMother)
            {
                //变更新生儿妈妈信息，实质是修改登记信息
                thisInfo.ZyCode = ZyCode;
                thisInfo.RegisterId = ZhuYuanNo;

                var rRet = await RegistrationService.ChangeToBabyMother(thisInfo, ZyCode);
                if (rRet.Success)
                {
                    ShowMsgDialog("变更【新生儿妈妈】登记信息成功！", false, MessageType.Information);
                    NewInfo();
                }
                else
                {
                    ShowMsgDialog("变更【新生儿妈妈】登记信息失败：" + rRet.Message, false, MessageType.Error);
                }
            }
            else
            {
                thisInfo.ZyCode = ZyCode;
                thisInfo.RegisterId = ZhuYuanNo;
                var rRet = await RegistrationService.UpdateZhuYuanRegistrationInfo(thisInfo);
                if (rRet.Success)
                {
                    ShowMsgDialog($"修改住院号【{ZyCode}】登记信息成功！", false, MessageType.Information);
                    NewInfo();
                }
                else
                {
                    ShowMsgDialog($"修改失败：{rRet.Message}", false, MessageType.Error);
                }
            }
            // This is reached only after a service call. The early returns above leave the flag as
            // it was.
            IsChangeBabyMother = false;
        }
#endif
        #endregion       

        #region 获取读取医保病人信息
        /// <summary>
        /// 把医保病人信息，读入病人信息
        /// </summary>
        /// <param name="ybPatient"></param>
        private void SetPatientByYiBaoPatient(YBPatient ybPatient)
        {
            PatientName = ybPatient.Name;
            IDNumber = ybPatient.IDNo;
            Sex = ybPatient.Sex;
            YiBaoNo = ybPatient.CardCode;
            Address = ybPatient.Address;

            // The phone number is overwritten only when the insurer returns a contact. Otherwise
            // the value already entered is kept.
            ParticipantTelecom = !string.IsNullOrEmpty(ybPatient.Contact) ? ybPatient.Contact : ParticipantTelecom;
            // Data read from the insurer locks the insurance fields against manual edits.
            LockYiBao = true;
            BingZhongType = ybPatient.BingZhongType;
            BingZhongCode = ybPatient.BingZhongCode;
            BingZhongName = ybPatient.BingZhong;
        }

#if false // repeat: ZhuYuanDengJiFragmentVM.TransitionYbToZiFei TransitionYbToZiFei / TongBao do this (another version's copies: mainWin, CurrentRegistrationInfo, YiBaoService)
        /// <summary>
        /// 转为自费
        /// </summary>
        private async Task EditToZiFei(int ybType)
        {
            // Insurer-derived fields are cleared and reopened for editing before the removal
            // message is sent.
            IsZiFei = false;
            DictionaryIsReadOnlyDic["RuYuanType"] = false;
            DictionaryIsReadOnlyDic["Age"] = false;
            YiBaoNo = "";
            RuYuanType = "";
            DictionaryIsReadOnlyDic["ParticipantTelecom"] = false;
            DictionaryIsReadOnlyDic["Address"] = false;
            LockYiBao = false;
            ChuYuanZhenDuanCode = "";
            ChuYuanZhenDuan = "";
            ShengYuNo = "";
            // The removal message uses the stored registration and the old insured type, not the
            // values currently on the form.
            await mainWin.RegistrationService.YbMedicarePateintPayRemoveMessage(new PateintPayRemoveMessageInput(
                his.HospitalCodeYb,
                CurrentRegistrationInfo.RegisterId,
                ybType,
                CurrentRegistrationInfo.YiLiaoIdNo,
                CurrentRegistrationInfo.Name,
                IDNo
                ));
        }

        /// <summary>
        /// 读取病人信息
        /// </summary>
        /// <param name="ybId"></param>
        private async Task EditReadYiBao(int ybId)
        {
            // If the hospital is not bound to the insurer, nothing is read and no message is
            // shown.
            if (!his.IsBindYb)
            {
                return;
            }
            var yb = await YiBaoService.YbPatientQuery(IDNo, PatientName, ybId);
            if (!yb.Success)
            {
                ShowMsgDialog(yb.Message, false, MessageType.Error);
                return;
            }
            // The patient is read only when the insurer returned data that reports success. Its
            // Response text is then parsed as JSON.
            if (!yb.Data.IsNotNull() || !yb.Data.IsTrue())
            {
                ShowMsgDialog($"病人身份证和姓名，在医保中心获取不到{(yb.Data == null ? "" : yb.Data.ErrorMessage)}",
                    false, MessageType.Warning);
                return;
            }
            var ybPatientInfo = JsonConvert.DeserializeObject<YBPatient>(yb.Data.Response);
            SetPatientByYiBaoPatient(ybPatientInfo);
        }

#endif
        /// <summary>
        /// 医保类型切换
        /// </summary>
        /// <param name="toZiFie"></param>
        /// <param name="toYiBao"></param>
        /// <param name="oldYb"></param>
        /// <param name="newYb"></param>
        private async void EditYiBaoTypeChanged(bool toZiFie, bool toYiBao, int oldYb, int newYb)
        {
            if (toZiFie)
            {
                await TransitionYbToZiFei(oldYb);
            }
            else if (toYiBao)
            {
                await TongBao(newYb);
            }

        }
        #endregion
        #region 病种信息
#if false // another version's diagnosis handler (YbUploadService, YbMinLi, CurrentRegistrationInfo); the page subscribes ZhuYuanDengJiFragmentVM.InitData Domain_OnSelfDiagnosisAddHandle
        /// <summary>
        /// 诊断新增删除
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="zd"></param>
        /// <param name="action"></param>
        public async void OnAddZhenDuan(PatientZhenDuanMgrFgmVM vm, PatientDiagnosisRec zd, NotifyCollectionChangedAction action)
        {
            if (action == NotifyCollectionChangedAction.Add)
            {
                // Only a diagnosis named exactly "传染病" counts. The IsPestilence guard reports it
                // once, so a second such diagnosis is not sent again.
                if (zd.DiseaseName == "传染病")
                {
                    if (!IsPestilence)
                    {
                        IsPestilence = true;
                        YbUploadService.ChuanRanBingServiceAdd(RuYuanDiagId);
                    }
                }
                //医保国家病种及特药
                if (his.IsBindYb && YbMinLi.IsNotNull() && YbMinLi.IsTrue())
                {
                    var res = await YbMinLiMgrService.YbPatientDiseaseAdd(CurrentRegistrationInfo, zd);
                    if (!res.Success)
                    {
                        ShowMsgDialog("操作医保平台-病种报备失败，请呼叫管理员", false, MessageType.Error);
                    }
                    else if (YbMinLi.MedicalOrgZhongCheng.IsTrue()) //中城才提醒
                    {
                        ShowMsgDialog(res.Message, false, MessageType.Information);
                    }

                }
            }
            else if (action == NotifyCollectionChangedAction.Remove)
            {
                // Removing such a diagnosis clears the flag and sends the removal for the removed
                // diagnosis's code.
                if (zd.DiseaseName == "传染病")
                {
                    if (IsPestilence)
                    {
                        IsPestilence = false;
                        YbUploadService.ChuanRanBingServiceRemove(zd.RyZdcode);
                    }
                }
            }
        }
#endif
        #endregion
        #region 打印入院凭证
#if false // repeat: the admission slip is printed by ZhuYuanDengJiFragmentVM.Save PrintRuYuanDengJiAsync (the program's report printing); this copy is another version's (PrintCLient, FPTableHead)
        /// <summary>
        /// 打印入院凭证
        /// </summary>
        public static async Task PrintRuYuanPingZheng(string name, string deptName, string zyCode, string patientIdNo,
            DateTime ryDate, string operatorName)
        {
            try
            {
                PrintCLient print = new PrintCLient()
                {
                    Name = "入院登记单",
                    PaperName = "入院登记单",
                    LineNum = 1,
                    PageNum = 1,
                    TableName = "patientInfo",

                    SetIsChineseCharacters = true,
                    JumpCurrentPageObject = false,
                    TableHeadList = new List<FPTableHead>()
                         {
                             new FPTableHead()
                             {
                                 // Each HeadName must match a field name in the slip template.
                                 HeadName = "name",
                                 IsChineseCharacters=true,
                                 Value = name
                             }, new FPTableHead()
                             {
                                 HeadName = "deptName",
                                 IsChineseCharacters=true,
                                 Value = deptName
                             }, new FPTableHead()
                             {
                                 HeadName = "zyNo",
                                 IsChineseCharacters=true,
                                 Value = zyCode
                             }, new FPTableHead()
                             {
                                 HeadName = "idNo",
                                 IsChineseCharacters=true,
                                 Value = patientIdNo
                             }, new FPTableHead()
                             {
                                 HeadName = "ryDate",
                                 IsChineseCharacters=true,
                                 Value = ryDate
                             }, new FPTableHead()
                             {
                                 HeadName = "czy",
                                 IsChineseCharacters=true,
                                 Value =operatorName
                             }
                         }
                };
                // Any print failure is swallowed, so callers cannot tell whether the slip printed.
                await print.FPDttzEventPrint();
            }
            catch
            {
            }
        }
#endif
        #endregion
    }
}
