/*
 * Handles the insurance side of the inpatient registration form: a reservation lookup when the
 * patient name changes, switching a stay between insurance payment and self-pay, and filling the
 * form from health-code services. ChangeYbToZiFei runs the two switch steps in order.
 * TransitionYbToZiFei clears the insurance registration and TongBao reads the insurance card into
 * the form. Each async void entry point catches its own exceptions and reports them through
 * dialogs or Messager.
 */
namespace RenneZa.His.ZhuYuan.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using RenneZa.Api.V2.His.Api;
    using RenneZa.His.Common;
    using RenneZa.His.YiBao.Exceptions;
    using RenneZa.His.YiBao.Model;
    using RenneZa.His.YiBao.Service;
    using RenneZa.His.ZhuYuan.Api;
    using RenneZa.ThirdParty.Api.GzHealthCode;

    public partial class ZhuYuanDengJiFragmentVM : RenneZa.Common.Fragments.ModalViewModel
    {
        /// <summary>
        /// Looks up follow-up reservations only for a new registration that has both a name and an
        /// ID number. It uses the first match to enable the follow-up option, record its Id and
        /// show the reservation date. With no match it clears those fields and shows a tip instead.
        /// </summary>
        private async void OnParticipantNameChanged()
        {
            if (string.IsNullOrEmpty(PatientName) || string.IsNullOrEmpty(IDNumber) || this.Mode == DengJiType.EditDengJi)
            {
                return;
            }
            try
            {
                var reservation =
                    (await GyReservationApi.FindByName(His.his.HospitalCode, ParticipantName, IDNumber))?.FirstOrDefault();

                if (reservation == null)
                {
                    FuZhenYuYueEnable = false;
                    FuZhenYuYueId = null;
                    IsFuZhenYuYue = false;
                    FuZhenYuYueTip = $@"当前复诊预约中，没有 {PatientName} 的挂号信息！";
                }
                else
                {
                    FuZhenYuYueEnable = true;
                    FuZhenYuYueId = reservation.Id.ToString();
                    IsFuZhenYuYue = true;
                    FuZhenYuYueTip = $"当前 {PatientName} 是复诊医生于 {reservation.ReservationDate} 预约的患者！";
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg($"查询复诊预约名单出错：姓名={ParticipantName}，错误={e.Message}");
            }
        }

        /// <summary>
        /// Reads the insurance card, prepares the service for the card's area type, then checks for
        /// an existing register entry for the card holder, passing ZhuYuanNo. A duplicate stops
        /// with an alert.
        /// </summary>
        private async Task TongBao(int ybId)
        {
            // Captured before the card read so the typed identity can be compared with the card's
            // identity.
            var name = PatientName;
            var idNumber = IDNumber;
            YbService = YBService.New(ybId, YBPanelVM.NewContext(null), true);
            var patient = YbService.Input(InputProperty.ReadCard, true).GetPatient(null, null);
            YbService.InitBuss(patient.AreaType, patient);

            var sameRegister =
                (await ZyRegisterInfoApi.FindSameRegister(His.his.HospitalCode, patient.Name, patient.IDNo, ZhuYuanNo))?.FirstOrDefault();
            if (sameRegister != null)
            {
                WdWinUtils.Alert("患者 " + patient.Name + "，身份证号：" + patient.IDNo + " 已存在住院登记，登记号：" + sameRegister.RegisterId + "，请勿重复登记！", "错误信息");
                return;
            }

            // A blank typed name or ID is not treated as a mismatch. Only a typed value that
            // differs from the card asks the user whether to take the card data.
            if ((!string.IsNullOrEmpty(name) && !name.Equals(patient.Name)) || (!string.IsNullOrEmpty(idNumber) && !idNumber.Equals(patient.IDNo)))
            {
                if (WdWinUtils.AskYesNo("当前登记患者 " + name + "，身份证号：" + idNumber + " 与医保读卡患者 " + patient.Name + "，身份证号：" + patient.IDNo + " 不一致，是否使用医保读卡信息？", "提示") != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            SetPatientByYiBaoPatient(patient);
        }

        /// <summary>
        /// Needs the confirmation dialog and a successful insurance call only when the stored
        /// patient has a YiBaoId. Without one it goes straight to resetting the cost type to
        /// self-pay.
        /// </summary>
        private async Task TransitionYbToZiFei(int ybType)
        {
            var patient = await ZhuYuanCostApi.BuildYBPatientWithProperty(Domain, ZhuYuanNo);
            if (!string.IsNullOrEmpty(patient.YiBaoId))
            {
                var need = WdWinUtils.AskYesNo("该患者使用医保付费模式，需要转换为自费模式才能修改？", "提示");
                if (need == MessageBoxResult.Yes)
                {
                    var error = "";
                    // The callback records an error only for a failed None event. A cancellation
                    // is stored as a fixed message so it can be told apart from a service error
                    // afterwards.
                    await YBService.YiBaoRegisterAsync(ybType, patient, cb =>
                    {
                        if (cb.Event == YBCallbackEvent.None && !cb.IsOk)
                        {
                            if (cb.Exception.IsCancel)
                            {
                                error = "你已取消，住院登记未作修改";
                            }
                            else
                            {
                                error = cb.Exception.Message;
                            }
                        }
                    }, YBPanelVM);

                    if (!string.IsNullOrEmpty(error))
                    {
                        // A cancellation returns without an alert and leaves the cost type
                        // unchanged.
                        if ("你已取消，住院登记未作修改".Equals(error))
                        {
                            return;
                        }
                        WdWinUtils.Alert(error, "错误信息");
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            // IsFromPatientCostType is false only while PatientCostType is being assigned here,
            // and is set back to true right after.
            IsFromPatientCostType = false;
            PatientCostType = 0;
            IsFromPatientCostType = true;
            YiBaoNo = "";
        }

        #region 转自费以及
        /// <summary>
        /// The self-pay step runs before the card read, so a switch between two insurance types
        /// first clears the old one. An early return inside TransitionYbToZiFei does not stop the
        /// later toYiBao step. Exceptions must be caught here because the method is async void.
        /// </summary>
        private async void ChangeYbToZiFei(bool toZiFie, int oldYb = -1, bool toYiBao = false, int newYb = -1)
        {
            try
            {
                if (toZiFie)
                {
                    await TransitionYbToZiFei(oldYb);
                }

                if (toYiBao) // to yibao
                {
                    // After TongBao returns, the cost type is set to newYb using the same flag
                    // pattern as the self-pay reset.
                    await TongBao(newYb);
                    IsFromPatientCostType = false;
                    PatientCostType = newYb;
                    IsFromPatientCostType = true;
                }
            }
            catch (YBException e)
            {
                WdWinUtils.Alert(e.Message, "错误信息");
            }
            catch (Exception e)
            {
                ShowErrorMsg($"住院登记保存时调用转自费或者读卡异常：{e.Message}");
            }
        }
        #endregion

        /// <summary>
        /// Puts the form into New mode and clears it before verifying. The response is cached in
        /// IdNoHealthCodeMap under its own ID number, which then becomes IDNumber.
        /// </summary>
        public async void InitHealthCode()
        {
            try
            {
                Mode = DengJiType.New;

                NewInfo();

                var resp = await HealthCodeUtil.HealthCodeVerify("110101199001010000");
                //居民健康卡
                HealthCodeUtil.IdNoHealthCodeMap[resp.IdNumber] = resp;
                IDNumber = resp.IdNumber;
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
        }

        /// <summary>
        /// Does anything only when the Guizhou health code is enabled. A null lookup result leaves
        /// every field as it was.
        /// </summary>
        public async void FetchHealthCode()
        {
            try
            {
            if (His.his.IsGuiZhouHealthCode)
            {
                var resp = await HealthCodeUtil.FindGzHealthCodeById(IDNumber);
                if (resp != null)
                {
                    this.PatientName = resp.Name;
                    Sex = resp.Sex;
                    Address = resp.Address;
                    EmployerOrganizationAddress = resp.WorkUnit;
                    ParticipantTelecom = resp.Mobilephone;
                }
            }
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
        }
    }
}
