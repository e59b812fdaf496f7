using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using System.Windows;
using RenneZa.Common.Util;
using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.JWSys;
using RenneZa.ThirdParty.Interface.JKSys;
using RenneZa.His.MenZhen.Fragments;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.Fragments.Surgery;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.MedicalCommunity;
using RenneZa.ThirdParty.Interface.MellaTix;
using RenneZa.ThirdParty.Interface.IntelligentAssistant;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {
#if false // another version's reloadHtml: nothing calls it; it names WebViewFragment.LoadData, LoadPatient, DoctorWorkstationViewModel.GetPatientBrInfo, SurgeryApplyMgrFgm.LoadData, IFlytekPlug.SetPatientInfo and more, which no part has
        /// <summary>
        /// Opens a patient's visit. When isAdd is true it loads the records itself and shows the
        /// report pages; otherwise LoadPatient handles it. Both paths then load the patient details
        /// and surgery requests.
        /// </summary>
        public async Task reloadHtml(bool isAdd, dynamic val)
        {
            if (isAdd)
            {
                //把开始至结束时间再设置一次因为可能在打开科室工作站时未释放连接开发病报告卡片超时链接再次进来数据为空
                this.StartTime = DateTimeUtil.DateTimeToStart(DateTime.Now);
                this.EndTime = DateTimeUtil.DateTimeToEnd(DateTime.Now);
                this.PatientTabIndex = 1;
                IFlytekPlug.SetPatientInfo(val.BrId);

                //加载数据
                dynamic result = await ServiceRequestV2.Get("/mz/table/Patient/get").addParam("brId", val.BrId).addParam("hospitalCode", RenneZa.His.Common.His.his.HospitalCode).sendAsync();
                dynamic record = result.getData<MzJzRec>("/record");
                dynamic cases = result.getData<MzCaseRec>("/caseRec");
                List<MzDiagRecord> diags = result.getList<MzDiagRecord>("/diagRecords");

                // 健康档案
                MCService mCService = MCService.New(ModuleUtil.YGT_YSWN);
                if (null != mCService)
                {
                    mCService.SendReadCardInfo(record);
                };
                List<MzDiagRecord> masterList;
                if (MellaTixPlug.IsUse)
                {
                    // The main-diagnosis list is only built when this plug-in is in use; otherwise
                    // it stays unassigned.
                    masterList = diags.FindAll(x => x.DiagType == MellaTixPlug.MASTER_DIAG_TYPE);
                    MellaTixPlug.SendReadCardInfo(record);
                    MellaTixPlug.SendListenPacsAssertionInfosEvent(record, diags);
                    MellaTixPlug.SendListenPacsTestItemsEvent(record, cases);

                    // The null-conditional makes a null list count as empty, so no prompt appears.
                    if (masterList?.Count > 0)
                    {
                        if (WdWinUtils.WinConfirm("是否导入健康档案？", "提示"))
                        {
                            // Declining the import skips only the health-file list; the report pages,
                            // patient details and surgery requests below are still loaded.
                            this.InitHealthFileList(record, masterList);
                        }
                    }
                }

                if (this.IsShowJWReport)
                {
                    Dictionary<string, object> patientInfo = this.GetPatientSimpleInfo(record, diags);
                    dynamic jwRes = await JWSysPlug.GetJWReportUrl(patientInfo, false);
                    // The code is compared as the string "0", so a numeric zero would not match at
                    // runtime.
                    if (jwRes != null && jwRes.code == "0")
                    {
                        string resUrl = jwRes.resUrl;

                        WebViewFragment fragment = new WebViewFragment(768, 1024);//增加大小方便检验报告请求
                        // The URL is loaded only once the fragment reports it has loaded.
                        fragment.FragmentLoadedAction = () =>
                        {
                            fragment.LoadData(resUrl);
                        };
                        this.Fragment.FragmentStackPush(new FragmentHolder(fragment, false), -1);//跳转到左边显示webview
                    };
                };

                // 获取精科报告地址
                dynamic resUrlHealth = await JKSysPlug.GetJKResReportUrl(record, diags);

                // A null address pushes no page.
                if (resUrlHealth != null)
                {
                    WebViewFragment fragment = new WebViewFragment(768, 1024);

                    fragment.FragmentLoadedAction = () =>
                    {
                        fragment.LoadData(resUrlHealth);
                    };
                    this.Fragment.FragmentStackPush(new FragmentHolder(fragment, false), -1);//跳转到左边显示webview
                };
            }
            else
            {
                await LoadPatient(val);
            }

            // 手术申请信息
            this.GetPatientBrInfo(val.BrId, "");
            var surgeryApplyControl = this.SurgeryApplyControl;
            if (null != surgeryApplyControl)
            {
                // The visit id is passed as a string.
                surgeryApplyControl.LoadData(val.JzId.ToString());
            }
        }
#endif
    }
}
