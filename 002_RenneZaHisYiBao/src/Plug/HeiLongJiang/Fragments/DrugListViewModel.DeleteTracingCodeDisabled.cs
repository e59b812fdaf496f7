using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using Renneza.Service.Client;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<Object>
    {
#if false // repeats DeleteTracingCode in another form (SelectedTracingCode, tracebackInfos, which no piece holds); DrugListViewModel.DeleteTracingCode holds the built one
		public async void DeleteTracingCode()
		{
		    try
		    {
			    dynamic patient = Patient;
                dynamic selectRec = this.SelectedRec;
                dynamic selectedTracingCode = SelectedTracingCode;

			    if (selectedTracingCode == null)
			    {
                    ShowSuccessMsg("请选择追溯码！");
			        return;
			    }
                // Uploaded items (uploadFlag 1) are refused.
                if (selectRec == null || selectRec.uploadFlag == 1 || selectRec.uploadFlag == 1)
                {
                    ShowSuccessMsg("请选择Item信息！");
                    return;
                }
                var traceCodes = (List<object>)selectRec.tracebackInfos ?? new List<object>();
                // Deletion needs more codes than the item's quantity. With quantity 2, two codes
                // are refused and three are allowed. Missing codes count as none.
                if (traceCodes.Count <= selectRec.quantity)
                {
                    ShowSuccessMsg("至少保留一个追溯码！");
                    return;
                }

                //确认
                if (!WdWinUtils.WinConfirm("确认删除追溯码？", "提示"))
                    return;

                var dic = new Dictionary<string, object>();
                dic.Add("hospDocId", patient.hospDocId);
                dic.Add("itemFlowCode", selectedTracingCode.itemFlowCode);
                // Sent as a string.
                dic.Add("tracingCode", selectedTracingCode.tracingCode + "");
                dic.Add("codeType", selectedTracingCode.codeType);
                dic.Add("tracingId", selectedTracingCode.tracingId);
                // The success message and cache clearing run only if this call returns without
                // throwing.
                await GzOrgYbApi.DeleteTracingCode(dic);
                ShowSuccessMsg("删除成功！");
                ((dynamic)this.SelectedRec).tracebackInfos = null;
                // Reassigned so the SelectedRec setter runs again after the cached codes are
                // cleared.
                this.SelectedRec = this.SelectedRec;
            }
            catch (Exception ex)
		    {
                ShowErrorMsg("追溯码删除，请求服务异常," +ex.Message, IconType.Error);
		    }
        }
#endif
    }
}
