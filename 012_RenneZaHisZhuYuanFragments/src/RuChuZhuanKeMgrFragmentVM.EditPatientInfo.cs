/*
 * Edits an inpatient's registration and handles the confirm buttons for ward admission, ward
 * transfer and discharge settlement. EditPatientInfo loads a registration, copies its fields into
 * a patient-info edit view model and shows it as a modal dialog. When the user confirms, it saves
 * the edited record and, if an insurance service was created and the patient is not self-paying,
 * pushes the insurance data through SetYbSzhInfo. OnRuKeOk saves either an admission or a
 * transfer, broadcasts the department on the LAN, syncs insurance the same way and closes the
 * dialog. OnCurrentOk reloads the list after optional reservation handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Model.View;

using RenneZa.Lis.Udp;

using RenneZa.His.ZhuYuan.Fragments.PatientInfo;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.ThirdParty.Api.GzHealthCode;
using RenneZa.ThirdParty.Api.GzHealthCode.Response;
using RenneZa.Emr.Main.Fragments.BingLi;
using Newtonsoft.Json;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// 入科转科
    /// </summary>
    public partial class RuChuZhuanKeMgrFragmentVM : ModalViewModel
    {
        /// <summary>
        /// 入院登记、编辑
        /// </summary>
        /// <param name="zhuYuanNo"></param>
        /// <param name="isCharge">是否是收费员编辑</param>
        /// <param name="isDoctorEdit">是否是医生编辑，false的话为病区护士滤除</param>
        /// <returns></returns>
        public static async Task<PatientInfoEditFgmVM> EditPatientInfo(string zhuYuanNo, bool isCharge = false, bool isDoctorEdit = true, bool isNurseEdit = true, bool isSyncToYiBao = true)
        {
            // The loaded registration supplies every value copied into the view model below, and
            // its RegisterId and Id are reused when saving.
            var patient = await ZyRegisterInfoApi.GetModel(RenneZa.His.Common.His.his.HospitalCode, zhuYuanNo); 
            var editFgm = new PatientInfoEditFgm2();
            var fgmVM = editFgm.Model;
            fgmVM.PatientVM.IsCharger = isCharge;
            // Only cached doctors flagged CanRuYuan are offered, keyed and valued by name, so
            // ToDictionary throws if two of them share a name.
            var keshinurses = HisLocalCacheUtil.LoadDoctorList(RenneZa.His.Common.His.his.HospitalCode).FindAll(d => d.CanRuYuan);
            fgmVM.KeShiNurseMap = keshinurses.ToDictionary(d => d.Name as object, d => d.Name as object);
            // Built from the same doctors sorted by Id, so both maps hold the same name keys.
            var orderedList = new List<CachedDoctor>(keshinurses.OrderBy(d => d.Id));
            fgmVM.CanYuNurseMap = orderedList.ToDictionary(d => d.Name as object, d => d.Name as object);

            // Applies only when the stored bed nurse value matches one of the name keys.
            if (!string.IsNullOrEmpty(patient.BedNurseId) && fgmVM.KeShiNurseMap.ContainsKey(patient.BedNurseId))
            {
                fgmVM.CanYuNurseMap[patient.BedNurseId] = fgmVM.KeShiNurseMap[patient.BedNurseId];
            }
            fgmVM.IsDoctorEdit = isDoctorEdit;
            fgmVM.IsNurseEdit = isNurseEdit;
            fgmVM.ZhuYuanNo = zhuYuanNo;
            fgmVM.Title = "编辑" + patient.Name + "的入院登记信息";
            fgmVM.RuYuanStatus = patient.EnterStatus;
            fgmVM.NowStatus = patient.CurBingQing;
            fgmVM.RuYuanZhenDuan = patient.EnterDiagName;
            fgmVM.RuYuanZhenDuanCode = patient.EnterDiagCode;
            fgmVM.OtherZhenDuan = patient.OtherDiagName;
            fgmVM.OtherZhenDuanId = patient.OtherDiagCode;
            // Holds the outpatient doctor id as text, or null when none is stored.
            fgmVM.MenZhenDoctor = patient.MzDoctorId == null ? null : patient.MzDoctorId.ToString();
            fgmVM.MenZhenDoctorId = patient.MzDoctorId;
            fgmVM.ZhuYuanDoctorId = patient.ZyDoctorIdLong;
            fgmVM.GuanChuangNurseId = patient.BedNurseId;
            fgmVM.CanYuNurses = patient.NurseIds;
            fgmVM.HuLiLevel = patient.NurseLevel;
            fgmVM.ChuYuanZhenDuan = patient.LeaveDiagName;
            fgmVM.ChuYuanZhenDuanCode = patient.LeaveDiagCode;
            fgmVM.BingQing = patient.BingQing;
            fgmVM.BingZhongCode = patient.BingZhongCode;
            fgmVM.BingZhongName = patient.BingZhongName;
            fgmVM.BingZhongType = patient.BingZhongType;

            // Both diagnosis view models are initialised from the registration Id, the admission
            // one with true and the discharge one with false; either call is skipped if its view
            // model is null.
            fgmVM.ZhenDuanVM?.Init(patient.Id, null, null, true);
            fgmVM.ChuYuanZhenDuanVM?.Init(patient.Id, "", "", false);

            fgmVM.ZhuZhiDoctorId = patient.ZzDoctorId;

            YBService ybService = null;
            
            if (isSyncToYiBao)
            {
                try
                {
                    // Success enables editing the admission date and time. Any exception leaves
                    // ybService null, disables that editing and only writes the message to the
                    // console, so the insurance sync after saving is skipped.
                    ybService = YBService.New((int)patient.MedicalTypeCode, true);
                    fgmVM.CanEditRuYuanDateTime = true;
                }
                catch (Exception e)
                {
                    fgmVM.CanEditRuYuanDateTime = false; 
                    Console.WriteLine(e.Message);
                }
            }
            
            // Runs after all properties above are set, including CanEditRuYuanDateTime.
            fgmVM.Init();  

            var dialog = new FragmentDialog(editFgm, null);
            // Saving happens only when the dialog returns true; cancelling or closing returns
            // null.
            if (dialog.ShowDialog() == true)
            {
                //拿到病人对象
                var patientinfo = fgmVM.SaveData();
                // Carrying over the original RegisterId and Id makes EditModel update the existing
                // registration.
                patientinfo.RegisterId = patient.RegisterId;
                patientinfo.Id = patient.Id;

                var idNumber = fgmVM.PatientVM.IDNumber;
                // The health code comes from the cached map keyed by ID number. It is stored only
                // when an entry exists and IsVerified is set; otherwise an empty string is saved.
                var healthCode = !string.IsNullOrEmpty(idNumber) && HealthCodeUtil.IdNoHealthCodeMap.ContainsKey(idNumber)
                    ? (HealthCodeVerifyResponse)HealthCodeUtil.IdNoHealthCodeMap[idNumber]
                    : null;
                patientinfo.GzHealthCodeId = healthCode == null || !fgmVM.IsVerified ? "" : healthCode.GzCodeID;

                await ZyRegisterInfoApi.EditModel(patientinfo);

                // The department and doctor maps are awaited before SetYbSzhInfo so the insurance
                // data can resolve them.
                if (ybService != null && !fgmVM.PatientVM.IsZiFei)
                {
                    await fgmVM.PatientVM.Domain.KeShiMapInit();
                    await fgmVM.PatientVM.Domain.DoctorMapInit();
                    await SetYbSzhInfo(fgmVM.PatientVM.PatientCostType, fgmVM.PatientVM.YBPanelVM, fgmVM.PatientVM.Domain, patient.RegisterId);                     
                }

                return editFgm.Model;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 入科、转入科点击确认
        /// </summary>
        private async void OnRuKeOk(PatientRuKeFgmVM model, ZyRegisterInfoModel patient, YBService ybService, FragmentDialog dialog, PatientRuKeFgm2 fgm)
        {
            try
            {
                //拿到病人对象
                var patientinfo = model.SaveData();
                // Department comes from this view model's KeShiId and KeShi, not from the dialog.
                patientinfo.EnterDeptId = KeShiId.ToString();
                patientinfo.EnterDeptName = KeShi;
                patientinfo.ZyDoctorId = model.ZhuYuanDoctorId == null ? null : model.ZhuYuanDoctorId.ToString();
                patientinfo.IsZaiYuan = true;
                patientinfo.RegisterId = patient.RegisterId;
                // Id 0 means a first admission: a case code is built from the ID number, register
                // id, admission time and ZyCode, and its Times fills both ZyCount and ZyTimes. The
                // admission time is cast from a nullable value, so a missing time throws here and
                // is caught below.
                if (patient.Id == 0)
                {
                    var idNumber = model.PatientVM.IDNumber;
                    var caseCodeInfo = await PatientBLHomeFgmVM.BuildCaseCode(idNumber, patient.RegisterId, (DateTime)model.PatientVM.RuYuanDateTime, patient.ZyCode);
                    patientinfo.CaseCode = caseCodeInfo.Code;
                    patientinfo.ZyCount = caseCodeInfo.Times;
                    patientinfo.ZyTimes = caseCodeInfo.Times;
                    patientinfo.BedId = model.BedId;
                    patientinfo.RuYuanBedId = model.BedId == null ? null : model.BedId.ToString();
                    await ZyRegisterInfoApi.RuKe(patientinfo);
                }
                else
                {
                    // A transfer keeps the existing Id and records the chosen bed as ChuYuanBedId.
                    patientinfo.Id = patient.Id;
                    patientinfo.ChuYuanBedId = model.BedId == null ? null : model.BedId.ToString();

                    await ZyRegisterInfoApi.ZhuanRuKe(patientinfo);
                }

                // Sent only after the save succeeds, so LAN listeners on port 9999 learn which
                // department changed.
                var udp = LANBroadcast.New(System.Net.IPAddress.Broadcast.ToString(), 9999);
                udp.BroadcastMessage(SysConstant.BroadcastDoctor, KeShiId.ToString(), SysConstant.SplitText);

                if (ybService != null && !model.PatientVM.IsZiFei)
                {
                    await Domain.KeShiMapInit();
                    await Domain.DoctorMapInit();
                    await SetYbSzhInfo(model.PatientVM.PatientCostType, model.PatientVM.YBPanelVM, Domain, model.PatientVM.ZhuYuanNo);                     
                }

                // Setting DialogResult closes the dialog only after every step succeeds. An
                // exception from any step is shown in the fragment and leaves the dialog open for
                // retry.
                dialog.DialogResult = true;
            }
            catch (Exception e)
            {
                fgm.Model.ShowErrorMsg("ERROR_MESSAGE" + e.Message, IconType.Error);
            }
        }
  
        /// <summary>
        /// 办理出院点击确认
        /// </summary>
        private async void OnCurrentOk(JieSuanAuditFgm fgm)
        { 
            // Reservation handling runs only when settlement was performed.
            if (fgm.Model.IsDoJieSuan)
            {
                //如果是预约患者，那么将状态置为出院接收 
                await PatientYuYue(Bed.RegisterId);
            }

            // The list is reloaded whether or not settlement was done.
            LoadData(""); 
        }
    }
}
