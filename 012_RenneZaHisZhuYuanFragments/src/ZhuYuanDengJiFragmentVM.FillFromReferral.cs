/*
 * Fills the registration view model from a dynamic referral object: after NewInfo runs, patient
 * fields are copied across, the doctor and department names are turned back into ids through the
 * Domain lookup maps, and the form is then switched to referral mode.
 */
using System;
using System.Net.Sockets;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.ZhuYuan.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments
{
  public partial class ZhuYuanDengJiFragmentVM : ModalViewModel
  {
    #region Persistence
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void SelectedPatientZhuanZhen(dynamic model)
    {
      // NewInfo runs before every copy below, so any value it sets is overwritten wherever the
      // referral supplies one.
      NewInfo();
      PatientName = model.PatientName;
      Sex = model.Sex;
      // The birthday is read with the current culture; if the referral's birthday is null or
      // not a date, the birthday is left as it is and the other fields are still applied.
      DateTime birthDay;
      if (DateTime.TryParse(model.BirthDay as string, out birthDay))
        BirthDay = birthDay;
      ParticipantTelecom = model.xianganti;
      Address = model.xianzhuzhi;
      Remark = model.Remark;
      RuYuanZhenDuanCode = model.huanzheZHenDuan;
      RuYuanZhenDuan = model.hzrydmc;
      IDNumber = model.IDNumber;
      if (!string.IsNullOrEmpty(model.yishengzhenduan))
      {
        // The doctor is found by comparing the referral's name with each map value; the first
        // equal entry wins, and with no match the doctor fields stay unchanged.
        foreach (var i in Domain.DoctorMapLong)
          if (string.Equals(i.Value, model.yishengzhenduan))
          {
            ZhuYuanDoctorId = i.Key.ToString();
            ZhuYuanDoctor = i.Value.ToString();
            break;
          }
      }

      if (!string.IsNullOrEmpty(model.keshi))
      {
        // Same lookup for the department: the map key becomes the id, and an unmatched name leaves
        // both department fields as they were.
        foreach (var i in Domain.KeShiMap)
          if (string.Equals(i.Value, model.keshi))
          {
            RuYuanKeShi = i.Key.ToString();
            RuYuanKeShiName = i.Value.ToString();
            break;
          }
      }
      if (!string.IsNullOrEmpty(model.IsFromYiSheng))
      {
      }
      // Referral mode is set only after all fields are filled.
      Mode = DengJiType.ZhuanZhen;
      IsZhuanZhen = true;
      ZhuanZhenNo = model.campName;
    }
    #endregion
  }
}
