using System;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Model;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Fragments
{
    // The cost manager's insurance-patient builder, which the cost query page calls too. The cost manager
    // (ZhuYuanCostMgrFragmentVM, ZhuYuanCostMgrFragmentVM.2.cs) is still pending; this piece holds the same method as
    // .2 until that file comes in, and then goes.
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        public static YBZhuYuanPatient BuildYBPatient(CostDomain domain, PatientCostModel cost)
        {
            ZyRegisterInfo reg = cost;
            YBZhuYuanPatient patient = new YBZhuYuanPatient
            {
                PatientName = reg.Name,
                IDNumber = reg.IdNo,
                ZhuYuanNo = reg.RegisterId,
                ZyCode = reg.ZyCode,
                RuYuanDateTime = reg.EnterTime,
                RuYuanZhenDuan = reg.EnterDiagName,
                RuYuanZhenDuanCode = reg.EnterDiagCode,
                BedNo = reg.BedNo,
                RuYuanKeShi = reg.EnterDeptId,
                RuYuanKeShiName = domain.KeShiMap[reg.EnterDeptId].ToString(),
                PatientCostType = reg.MedicalTypeCode?.ToString(),
                YiBaoPatientId = reg.PersonCode,
                YiBaoId = reg.YbRegisterCode,
                YiLiaoType = reg.YbRecordType,
                IsJieSuaned = reg.IsSettlement.GetValueOrDefault() == 1,
                JieSuanId = cost.SettlementId,
                YBJieSuanId = reg.YbSettlementNo,
                PatientId = cost.Id.ToString(),
                ZhuYuanDoctorId = reg.ZyDoctorId,
                ZhuYuanDoctor = !string.IsNullOrEmpty(reg.ZyDoctorId) && domain.DoctorMapLong.ContainsKey(reg.ZyDoctorId) ? domain.DoctorMapLong[reg.ZyDoctorId].ToString() : "",
                ChuYuanZhenDuan = reg.LeaveDiagName,
                ChuYuanZhenDuanCode = reg.LeaveDiagCode,
                ZhuYuanSurgery = reg.SurgeryName,
                ZhuYuanSurgeryId = reg.SurgeryCode,
                BingQing = reg.BingQing,
                BingZhongCode = reg.BingZhongCode,
                BingZhongName = reg.BingZhongName,
                ShengYuNo = reg.ShengYuNo,
                ShengYuType = reg.ShengYuType,
                ShengYuSurgeryType = reg.ShengYuSurgeryType,
                IsWanYu = reg.IsWanYu.GetValueOrDefault(),
                ShengYuWeeks = reg.ShengYuWeeks.GetValueOrDefault(),
                ShengYuCount = reg.ShengYuCount.GetValueOrDefault(),
                ShengYuBabies = reg.ShengYuBabies.GetValueOrDefault(),
                IsShengYuZaoChan = reg.IsShengYuZaoChan.GetValueOrDefault(),
                BingZhongType = reg.BingZhongType,
                RuYuanZhenDuanList = reg.RuYuanZhengDuan,
                ChuYuanDate = reg.LeaveTime ?? DateTime.Now,
                AreaType = string.IsNullOrEmpty(cost.AreaType) ? 0 : int.Parse(cost.AreaType),
                InsuplcAdmdvs = cost.InsuplcAdmdvs,
                ParticipantTelecom = reg.Telephone
            };
            // Falls back to DoctorMap when DoctorMapLong had no name; the name stays empty if
            // neither map has the id.
            if (string.IsNullOrEmpty(patient.ZhuYuanDoctor) && !string.IsNullOrEmpty(reg.ZyDoctorId))
            {
                patient.ZhuYuanDoctorId = reg.ZyDoctorId;
                patient.ZhuYuanDoctor = domain.DoctorMap.ContainsKey(reg.ZyDoctorId) ? domain.DoctorMap[reg.ZyDoctorId].ToString() : "";
            }
            return patient;
        }
    }
}
