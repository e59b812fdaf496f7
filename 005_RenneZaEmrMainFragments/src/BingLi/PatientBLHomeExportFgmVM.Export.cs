using Newtonsoft.Json;
using System;
using System.IO.Compression;
using System.Windows;
using RenneZa.Api.V2.Common;
using RenneZa.Api.V2.His;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.ThirdParty.Api.Busi.DIP.Response;
using RenneZa.ThirdParty.Api.Busi.DIP.Request;
using RenneZa.ThirdParty.Api.Busi.DIP.Domain.Resp;
using RenneZa.ThirdParty.Api.Busi.DIP;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
#if false // a second Export() (a DIP settlement check) beside the CSV batch export of .7; nothing calls either, the page's export runs through OnExportCommand
        /// <summary>
        /// 导出
        /// </summary>
        public async void Export()
        {
            if (Patient == null)
            {
                ShowErrorMsg("患者信息为空", IconType.Warning);
                return;
            }
            if(string.IsNullOrEmpty(Patient.SettleDate))
            {
                ShowErrorMsg("患者尚未出院，不能进行操作", IconType.Warning);
                return;
            }

            try
            {
                // This must run first, because the request fields and the client address below are
                // read from HospitalDipInfo.
                await InitHospitalDipInfo();

                var theDate = (DateTime)Patient.InDate;
                // The query window runs from one to five minutes after the admission time, e.g.
                // admission 08:00:00 gives 08:01:00 to 08:05:00.
                var startTime = theDate.AddMinutes(1);
                var endTime = theDate.AddMinutes(5);

                BelviVexDIPSettleQCQueryRequest request = new BelviVexDIPSettleQCQueryRequest();
                request.AppId = HospitalDipInfo.AppId;
                request.OrgCode = HospitalDipInfo.Code;
                request.YLJGDM = RenneZa.His.Common.His.his.YBHospitalCode;
                request.StartDate =  startTime.ToString("yyyy-MM-dd HH:mm:ss");
                request.EndDate = endTime.ToString("yyyy-MM-dd HH:mm:ss");
                DefaultWdDIPClient client = new DefaultWdDIPClient(HospitalDipInfo.ReqAddr);
                client.SetDisableTrace(false);
                var response = client.Execute(request);
                if (response.IsError)
                {
                    ShowErrorMsg("服务端DIP提示：" + response.Message + "；数据返回：" + response.ResBody, IconType.Warning);
                    return;
                }

                // A record matches only on the exact admission time and the inpatient number. A
                // null Data list or no match both fall through to the not-found message, and if
                // several records match, the first is used.
                SettleQCResp settleQC = response.Data?.Find(b => b.InDate == theDate && b.InHospNo == Patient.GrbmOriginal);
                

                if (settleQC == null)
                {
                    ShowErrorMsg("未能从DIP获取患者数据信息", IconType.Warning);
                    return;
                }

                // Status 0 means there are no quality-control errors, so nothing is saved and the
                // stored record stays as it was.
                if(settleQC.Status == 0)
                {
                    ShowErrorMsg("没有质控错误信息", IconType.Success);
                    return;
                }

                var dip = new ZyPatientDip()
                {
                    Id = Patient.Id,
                    UpdateStatus = settleQC.Status.ToString(),
                    UpdateFeedback = JsonConvert.SerializeObject(settleQC),
                    UpdateDate = Patient.InDate, //图方便，直接用入院时间
                    OpDate = DateTime.Now,
                    OpUserId = RenneZa.His.Common.His.his.UserId.ToString()
                };
              
                await ZyPatientDipAutoApi.Update(dip);

                // The current page is reloaded so the saved status appears in the list.
                LoadData(PageIndex); //加载数据
            }
            catch (Exception e)
            {
                // Export is async void, so an exception escaping here would surface on the UI
                // dispatcher. This catch turns any failure into a message instead.
                ShowErrorMsg("与DIP交互时发生异常：" + e.Message, IconType.Warning);
            }
        }
#endif
    }
}
