using System;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao;
using Renneza.Service.Client;


namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊医生工作站ViewModel
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {

#if false // another version's JieShu_Click: nothing calls it; it passes RequestAsync a parameter mask that ServiceRequestV2 has not
        private async void JieShu_Click()
        {
            if (SelectedHouZhenItem == null)
            {
                Messager.Warning($@"暂无可结束的患者！");
                return;
            }


            //先判断该患者是否可以结束
            if (!await this.getHouZhenStatus())
            {
                // The queue is reloaded so the screen shows who is still being seen. No end
                // request is sent.
                Messager.Warning("还有当前队列有其他患者未完成就诊无法结束就诊");

                //刷出当前患者，身份变成医生
                await this.QueryHzDatas("", false);
                return;
            }

            try
            {
                // Both keys are read before the request is awaited, so the visit that gets ended
                // belongs to the patient selected at the time of the click.
                string gh = SelectedHouZhenItem.BmGh;
                string ksdm = SelectedHouZhenItem.KsDm;

                //往后台发送结束就诊
                var rs = await ServiceRequestV2.Post("/yz/gethouzhendata.service").Json()
                     .Add("BmGh", gh)
                     .Add("KsDm", ksdm)
                     .RequestAsync(mask: true);

                // The relation log and the queue reload run only after the server accepts the end.
                // On failure the server's message is shown and the queue is left as it was.
                if (rs.Status)
                {
                    Messager.Success("结束成功！");

                    //保存患者医生关系日志
                    await this.SaveCallInfo(1);

                    //刷出当前患者
                    await this.QueryHzDatas("", true);
                }
                else
                {
                    WdWinUtils.Alert(rs.Message, $"提示");
                }
            }
            catch(System.Exception e)
            {
                 // This catches only failures from the request, logging and reload. The status
                 // check above lies outside this try.
                 WdWinUtils.Alert(e.Message, $"提示");
            }
       
        }
#endif

    }
}
