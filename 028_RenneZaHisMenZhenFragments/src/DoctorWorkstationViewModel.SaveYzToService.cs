using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Win32;

using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using System.Windows;
using RenneZa.Common.Util;
using RenneZa.His.MenZhen.Models;
using RenneZa.Common;
using System.Windows.Threading;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Plug.LiaoNing;
using System.Collections.Concurrent;
using RenneZa.His.MenZhen.ViewModel;
using System.Windows.Controls;

namespace RenneZa.His.MenZhen.Fragments
{
    using His = RenneZa.His.Common.His;



    public partial class DoctorWorkstationViewModel:ListViewModel<Object>
    {

        async void YzSaveToService(List<MzYzRecViewModel> yzLst,List<RenneZa.His.Models.Model.MzYzCostRecViewModel> yzFyLst)
        {
            if(SelectedJiuZhenItem==null && PatientTabIndex!=1)
                return;
            Loading.Show();
            try
            {
                string flowCode = SelectedJiuZhenItem.GHFlowId;
                var res = await SaveYzToService(yzLst, yzFyLst, flowCode);
                // A failed status becomes an exception so the server's message reaches the same
                // alert as other errors.
                if(!res.Status)
                    throw new Exception(res.Message);

                // The orders are reloaded only after the server has reported success.
                await Fragment.LoadYz(flowCode);
                if(showTips)
                    Messager.Success("保存成功！");
                // Resetting showTips after a success means a suppressed message only affects this
                // one save.
                showTips=true;


            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "医嘱服务端保存");
            }
            finally
            {
                // The loading indicator is hidden whether the save succeeds or fails.
                Loading.Hide();
            }


        }
#if false // another version of SaveYzToService (MzApi.kmzYzSave, WdSqlUtil.CopyModel): .9's fuller copy (save, then the order-state check) is the one kept
        public async Task<Renneza.Service.Client.ResponseEntityV2> SaveYzToService(List<MzYzRecViewModel> yzLst,List<RenneZa.His.Models.Model.MzYzCostRecViewModel> yzFyLst,string flowCode)
        {
           
            var saveYzRecList=new List<MzYzRec>();
            var saveYzCostList=new List<MzYzCostRec>();
            yzLst.ForEach(f=>{
                var yzRec=new MzYzRec();
                WdSqlUtil.CopyModel(f,yzRec);
                // These are set after CopyModel so that they override any state or FlowCode copied
                // from the view model.
                yzRec.state="1";
                yzRec.FlowCode=flowCode;
                saveYzRecList.Add(yzRec);
            });
            yzFyLst?.ForEach(f=>{
                var yzCost=new MzYzCostRec();
                WdSqlUtil.CopyModel(f,yzCost);
                saveYzCostList.Add(yzCost);
            });
            // Saving nothing is refused here; the exception reaches the caller's catch and is
            // shown as an alert, and no request is sent.
            if(saveYzRecList.Count==0)
            {
                throw new Exception("请检查输入的医嘱信息！");
            }
            var paraDic=new Dictionary<string, object>();
            paraDic.Add("flowCode", flowCode);
            paraDic.Add("hospitalCode", ((His)RenneZa.His.Common.His.his).HospitalCode);
            paraDic.Add("groupId",((His)RenneZa.His.Common.His.his).DoctorId);
            paraDic.Add("doctorName", ((His)RenneZa.His.Common.His.his).UserName);
            paraDic.Add("deptId", ((His)RenneZa.His.Common.His.his).UserId);
            paraDic.Add("deptName", ((His)RenneZa.His.Common.His.his).UserName);
            var departmentId=((His)RenneZa.His.Common.His.his).DepartmentId;
            // A non-blank selected department takes the place of the user's default department.
            if(!string.IsNullOrWhiteSpace(SelKeShiValue))
                departmentId=SelKeShiValue;
            paraDic.Add("departmentId", departmentId);
            paraDic.Add("mzYzRecList", saveYzRecList);
            paraDic.Add("yzFyList", saveYzCostList);

            var reqV2 = ServiceRequestV2.Post(MzApi.kmzYzSave)
                .Json();

            return await reqV2.AddDataValues(paraDic, false, false).RequestAsync("",true,1);


        }
#endif
    }
}
