/*
 * Button handlers for the patient registered to the current Bed, all driven by the view model's
 * shared Bed, KeShiId and KeShi values. Each handler first requires Bed to carry a RegisterId and
 * then loads that patient's register record through ZyRegisterInfoApi.GetModel. btn_ViewList
 * passes the record's area, its linked doctor's user id and its enter time to
 * ReceivePatientUtils.OpenDataHandle. OnBtn_Tongzhi checks a right and any unfinished orders, lets
 * the user pick a doctor in a PatientZhuanKeListFgm dialog, posts ZhuanKe and reloads. OnRuKe
 * posts RuKe for a patient not already in KeShiId's department, then reloads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.His.Common;
using RenneZa.His.ZhuYuan.Api;
using RenneZa.His.ZhuYuan.Fragments.PatientInfo;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.His.ZhuYuan.Fragments
{
    using His = RenneZa.His.Common.His;
    public partial class RuChuZhuanKeMgrFragmentVM : ModalViewModel
    {
        //查看患者列表
        async void btn_ViewList()
        {
            // With no RegisterId there is no register record to fetch, so the handler stops before
            // any server call.
            if (Bed == null || string.IsNullOrEmpty(Bed.RegisterId))
            {
                ShowErrorMsg("此床位无病人", IconType.Error);
                return;
            }

            // The method is async void, so nothing awaits it; this catch is what turns any failure
            // from the awaited calls into an on-screen message.
            try
            {
                var data = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.GetModel(His.his.HospitalCode, Bed.RegisterId);
                // ZhuanZhenNo is later sent as areaId, so the handler stops here when it is empty.
                if (string.IsNullOrEmpty(data.ZhuanZhenNo))
                {
                    WdWinUtils.Alert("本地区域暂不开放请先转科!", "信息窗");
                    return;
                }
                if (data.ZyDoctorId == null)
                {
                    WdWinUtils.Alert("医技转科无接收,请先指定医生接诊信息！", "信息窗");
                    return;
                }
                // ZyDoctorIdLong is preferred; otherwise the string ZyDoctorId is parsed, and a
                // non-numeric value makes long.Parse throw into the catch below.
                var medical = await RenneZa.Api.V2.His.Api.ThirdUserInfoApi.GetInfo(His.his.HospitalCode , data.ZyDoctorIdLong ?? long.Parse(data.ZyDoctorId));
                if (medical == null)
                {
                    WdWinUtils.Alert("未关联医技存储接诊信息请关联医生！", "信息窗");
                    return;
                }

                var receive = new ReceivePatientUtils();
                // An ExpandoObject lets the request carry the areaId, doctorId, method and
                // fieldDate members without a declared type.
                dynamic request = new System.Dynamic.ExpandoObject();
                request.areaId = data.ZhuanZhenNo;
                request.doctorId = medical.UserId;
                request.method = "02";
                // A null EnterTime leaves fieldDate null; otherwise it is sent in 24-hour form
                // with seconds.
                request.fieldDate = data.EnterTime?.ToString("yyyy-MM-dd HH:mm:ss");
                receive.OpenDataHandle(request);
                WdWinUtils.Alert("已发送数据至科研模块区域！", "信息窗");
                data = null;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("跳转区域出现异常:" + ex.Message, IconType.Error);
            }
        }

        //通知
        async void OnBtn_Tongzhi()
        {
            // The right is checked before Bed, so a user without it is refused even on an empty
            // bed.
            if (!His.HaveRight(HisSysRight.SYS_Right_5000000017))
            {
                WdWinUtils.Alert("你没有权限下达转科通知。", "信息窗");
                return;
            }
            if (Bed == null || string.IsNullOrEmpty(Bed.RegisterId))
            {
                ShowErrorMsg("此床位无病人", IconType.Error);
                return;
            }
            try
            {
                // A non-empty result lists the unfinished items and blocks the notice, with the
                // list shown to the user.
                var result = await RuChuZhuanKeApi.ListYiZhuNotFinished(His.his.HospitalCode, Bed.RegisterId, KeShiId.ToString());
                if (!string.IsNullOrEmpty(result))
                {
                    WdWinUtils.Alert("转科前请提醒相关科室完成医嘱执行。 以下执行项目尚未完成。\n" + result, "信息窗");
                    return;
                }
                var register = await ZyRegisterInfoApi.GetModel(His.his.HospitalCode, Bed.RegisterId);
                var frag = new PatientZhuanKeListFgm();

                frag.Model.Title = "发转科通知" + register.Name + "(空床位)";
                frag.Model.Init(KeShiId);
                var dlg = new FragmentDialog(frag, null);
                // Only a dialog result of true posts the notice; false or null does nothing.
                if (dlg.ShowDialog() == true)
                {

                    // The chosen item's Id is sent as a string in ZyDoctorId and its Name as
                    // ZyDoctorName.
                    long rid = frag.Model.SelectedDataItem.Id;
                    var name = frag.Model.SelectedDataItem.Name;
                    await ZyRegisterInfoApi.ZhuanKe(new Dictionary<string, dynamic>{
                        {"HospitalCode", His.his.HospitalCode},
                        {"RegisterId", register.RegisterId},
                        {"ZyRegInfoId", register.Id},
                        {"ZyDoctorId", rid.ToString()},
                        {"ZyDoctorName", name},
                        {"ChuanRuKeShiId", KeShiId},
                        {"ChuanRuKeShi", KeShi},
                        {"ChuanChuBingQuBedId", Bed.BedId},
                    });
                    WdWinUtils.Alert("本科已通知转科病人，请完成本科医嘱相关项目检查后点击科室转科单据完成转科。", "信息窗");
                    // The reload runs only after ZhuanKe completes without throwing.
                    LoadData("");
                }


            }
            catch (Exception ex)
            {
                ShowErrorMsg("转科通知提示:" + ex.Message, IconType.Error);
            }

        }

        //转入
        async Task OnRuKe()
        {
            try
            {
                if (Bed == null || string.IsNullOrEmpty(Bed.RegisterId))
                {
                    ShowErrorMsg("此床位无病人", IconType.Warning);
                    return;
                }
                var register = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.GetModel(His.his.HospitalCode, Bed.RegisterId);
                if (string.IsNullOrEmpty(register.ZhuanZhenNo))
                {
                    ShowErrorMsg("病人未转入科室或 未通知转科！", IconType.Error);
                    return;
                }
                // A matching DeptId means the patient already belongs to this department, so RuKe
                // is not sent.
                if (register.DeptId == KeShiId)
                {
                    ShowErrorMsg("患者已经在本科室", IconType.Error);
                    return;
                }
                // The record's ZhuanZhenNo is sent along with ZhuanZhenState "1" and this view's
                // KeShiId and KeShi as the receiving department.
                await ZyRegisterInfoApi.RuKe(new Dictionary<string, dynamic>{
                {"HospitalCode", His.his.HospitalCode},
                {"RegisterId", register.RegisterId},
                {"ZyRegInfoId", register.Id},
                {"ZhuanZhenNo", register.ZhuanZhenNo},
                {"ChuanRuKeShiId", KeShiId},
                {"ChuanRuKeShi", KeShi},
                {"ZhuanZhenState", "1"},
                });
                WdWinUtils.Alert("转科成功", "提示窗");
                LoadData("");


            }
            catch (Exception ex)
            {
                ShowErrorMsg("转科通知提示:" + ex.Message, IconType.Error);
            }
        }

    }
}
