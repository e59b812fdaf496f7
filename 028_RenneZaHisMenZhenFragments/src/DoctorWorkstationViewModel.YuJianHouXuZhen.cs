using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's YuJianHouXuZhen: nothing binds or calls it; it passes RequestAsync a parameter (async) that ServiceRequestV2 has not
        /// <summary>
        /// Exceptions thrown before the try block are not caught here; only the request and the
        /// list refresh below are.
        /// </summary>
        public async void YuJianHouXuZhen(object arg)
        {
            if (SelectedHouZhenItem == null)
            {
                Messager.Warning("请选择需要操作的患者");
                return;
            }
            var msg = string.Format("您确定预见患者 {0} 为候诊患者吗?", SelectedHouZhenItem.HZName);
            if (WdWinUtils.AlertConfirm(msg, "提示信息"))
            {
                return;
            }
            // Registrations whose GHLX is "1" are refused; every other type goes on to the status
            // check.
            if (string.Equals(SelectedHouZhenItem.GHLX, "1"))
            {
                Messager.Warning("只能预见门诊/急诊挂号的患者");
                return;
            }
            // When the status check fails, nothing is posted and the waiting list is reloaded so
            // the doctor sees its current state.
            var checkRet = await getHouZhenStatus();
            if (!checkRet)
            {
                Messager.Warning("当前网络不好，请稍后再试");
                await QueryHzDatas("");
                return;
            }
            try
            {
                string ghId = SelectedHouZhenItem.GHID;
                string hzxhId = SelectedHouZhenItem.HZXHID;
                var httpResult = await ServiceRequestV2.Post("YuJianHouXuZhen").Json()
                    .Add("guahaoid", ghId)
                    .Add("huanzhexhid", hzxhId)
                    .Add("userid", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserId)
                    .Add("username", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName)
                    .Add("hospital_id", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode)
                    .RequestAsync(async: true);
                if (httpResult.Status)
                {
                    Messager.Success("预约候诊成功！");
                    // The list is reloaded only after a successful post; on a service error it is
                    // left as it was.
                    var _retList = await QueryPatientList("");
                    this.SetItems(_retList);
                    return;
                }
                WdWinUtils.Alert(httpResult.Message, "提示信息");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示信息");
            }
        }
#endif
    }
}
