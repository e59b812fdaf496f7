using System;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's JieZhen: nothing calls it; it names PatientServiceMethod and ShowPatientList, which no part has
        /// <summary>
        /// 接诊操作(查询患者明细)
        /// </summary>
        async private void JieZhen()
        {
            if (SelectedJiuZhenItem == null)
            {
                Messager.Warning("请选择需要接诊的患者");
                return;
            }

            // Declining the confirmation sends no request.
            if (WdWinUtils.AlertConfirm(string.Format("确认接诊患者【{0}】?", SelectedJiuZhenItem.Name), "消息") == true)
            {
                return;
            }

            try
            {
                // The patient id is read before the await, so the request uses the patient
                // selected when the doctor confirmed.
                string patientId = SelectedJiuZhenItem.Patientid;
                var response = await Renneza.Service.Client.ServiceRequestV2
                                        .Post(PatientServiceMethod.SaveJieZhen)
                                        .Json()
                                        .Add("patientId", patientId)
                                        .Add("status", "1")
                                        .Add("userId", RenneZa.His.Common.His.his.UserId)
                                        .Add("userName", RenneZa.His.Common.His.his.UserName)
                                        .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                                        .RequestAsync();
                if (response.Status)
                {
                    Messager.Success("患者接诊成功");

                    // The list is reloaded with an empty filter only after the server accepts the
                    // save.
                    ShowPatientList(await QueryPatientList(""));
                }
                else
                {
                    WdWinUtils.Alert(response.Message, "消息");
                }
            }
            catch (Exception exp)
            {
                // This method is async void, so any exception from the request or the list reload
                // must be caught here or it would escape unhandled.
                WdWinUtils.Alert(exp.Message, "消息");
            }

        }
#endif

#if false // another version's JiuZhen: nothing calls it; it names YiFanDatas and RYV, which no part has
        /// <summary>
        /// 就诊操作  [原：患者列表双击]
        /// </summary>
        async private void JiuZhen()
        {

            if (SelectedHouZhenItem == null)
            {
                Messager.Warning("就诊患者不能为空!");
                return;
            }

            if (string.IsNullOrWhiteSpace(SelZhenShiValue))
            {
                Messager.Warning("请先在左上角选择【诊室】信息");
                return;
            }

            // The waiting status is checked again on the server because the list on screen may be
            // stale; if it changed, the waiting list is reloaded and the panel is not opened.
            if (await getHouZhenStatus() == false)
            {
                Messager.Warning("待候状态已发生改变,请刷新界面");
                await QueryHzDatas();
                return;
            }

            var patientInfoWindow = new PatientInfoWindow(SelectedHouZhenItem, SelKeShiValue, SelZhenShiValue, PatientInfoWindow.JIE_ZHEN);

            patientInfoWindow.ActionFragmentSuccClosed +=
                c =>
                {
                    foreach (var item in YiFanDatas)
                    {
                        if (item.Ystatus == "1")
                        {
                            item.DocNameInfo = RYV.His;
                        }
                    }
                    YiFanDatas.ForEach(p =>
                    {
                        if (p.Ystatus == "1")
                        {
                            p.DocNameInfo = RYV.His;
                        }
                    });
                };

            patientInfoWindow.ActionFragmentCancelClosed += (x) =>
            {
            };

            // On tab 7 the report area stays hidden while the panel is open and is shown again
            // when the panel closes.
            if (MainTabIndex == 7)
            {
                ReportVis = Visibility.Collapsed;
                patientInfoWindow.FragmentClosed += () =>
                {
                    ReportVis = Visibility.Visible;
                };
            }
            Fragment.FragmentStackPush(new FragmentHolder(patientInfoWindow), -1);
        }
#endif
    }
}
