using Microsoft.Win32;
using Newtonsoft.Json;
using System.Windows.Controls.Primitives;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows;
using WD = RenneZa.His.Common.WdWinUtils;
using System.Windows.Controls;
using RenneZa.His.YiBao;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using System.Linq.Expressions;
using Microsoft.CSharp.RuntimeBinder;
using System.Windows.Media.Media3D;
using Renneza.Service.Client;
using RenneZa.Api.V2;
using RenneZa.Calling.Core;
using RenneZa.ThirdParty.Interface.IntelligentAssistant;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        #region 叫号
#if false // another version's CanclePatientHandler: nothing calls it; it names MzYzRecViewModel.LcStatus, Const.UrlCore, SetPatientList, which no part has
        /// <summary>
        /// 取消就诊
        /// </summary>
        public async void CanclePatientHandler()
        {
            try
            {
                if (SelectedJiuZhenItem == null)
                {
                    Messager.Warning("请选择患者后操作");
                    return;
                }
                // Any order with LcStatus 13 stops the cancel before a request is sent.
                var list = Fragment.GetAllYiZhuData().Where(e => e.LcStatus == 13);
                if (list != null && list.Count() > 0)
                {
                    WD.Alert("该患者存在抢救医嘱记录，禁止取消就诊操作！");
                    return;
                }
                // These values are read before any await, so the cancel request and the voice
                // assistant notice use the patient selected at the click, even if the list reload
                // changes the selection.
                string 患者姓名 = SelectedJiuZhenItem.Name;
                string 就诊标识 = SelectedJiuZhenItem.AppNo;
                string 医生编号 = SelectedJiuZhenItem.KsId;
                string 叫号编号 = SelectedJiuZhenItem.JhNo;
                var response= await ServiceRequestV2.Post(Const.UrlCore.QuXiaoSmzq_PatientCancelVisit_URL2).Json()
                    .Add("rowAppNo", 就诊标识, false)
                    .Add("doctorNo", 医生编号, false)
                    .Add("clinicInfoNo", 叫号编号, false)
                    .Add("取消原因", 患者姓名, false)
                    .Add("operator", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserId, false)
                    .Add("operatorName", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName, false)
                    .Add("hospCodeInform", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, false)
                    .RequestAsync();
                if (response.Status)
                {
                    Messager.Success("操作成功！");
                    // The list is reloaded only after a successful cancel. If the reload throws,
                    // the voice assistant is not told and the catch shows the error.
                    var keyValuePairs = await QueryPatientList();
                    SetPatientList(keyValuePairs);
                    IFlytekPlug.PatientCancelVisit(就诊标识);
                }
                else
                {
                    WD.Alert(response.Message);
                }
            }
            catch (Exception e)
            {
                WD.Alert(e.Message);
            }
        }
#endif
        #endregion

#if false // another version's RefreshPatientListHandler: nothing calls it; it names SetPatientList, which no part has
        /// <summary>
        /// 重新查询患者列表
        /// </summary>
        public async void RefreshPatientListHandler()
        {
            var keyValuePairs = await QueryPatientList();
            SetPatientList(keyValuePairs);
        }
#endif

#if false // another version's ClickRefreshHandler: nothing calls it; it names SetPatientList, which no part has
        /// <summary>
        /// 刷新列表方法
        /// </summary>
        public async void ClickRefreshHandler(object parameter)
        {
            // When PageTotal is 0 a click does nothing.
            if (PageTotal != 0)
            {
                // A null or non-int parameter falls back to page 0; a boxed 3 gives page 3.
                PageIndex = parameter as int? ?? 0;
                var keyValuePairs = await QueryPatientList();
                SetPatientList(keyValuePairs);
            }
        }
#endif
    }
}
