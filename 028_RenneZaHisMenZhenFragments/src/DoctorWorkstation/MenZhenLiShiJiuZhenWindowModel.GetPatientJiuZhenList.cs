/*
 * Loads a paged list of a patient's past outpatient visits from the service and then, for the
 * selected visit, loads either its order and cost records or its medical record.
 * GetPatientJiuZhenList filters by name, ID number and date range, stores the paging result and
 * selects the first row. JiuZhenMsgDoubleClick uses that selection to pick the loader by tab
 * index. The methods share view-model state such as PageIndex, SelPatientJiuZhenItem, yzRecList
 * and yzCostRecList, and show the Loading indicator around service calls.
 */
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using System.Windows;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class MenZhenLiShiJiuZhenWindowModel: RenneZa.Common.Fragments.ListViewModel<object>
    {
        /// <summary>
        /// 获取门诊病人历史就诊列表
        /// </summary>
        /// <param name="param"></param>
        public async Task GetPatientJiuZhenList(object param)
        {
            // A boxed int param is used as the page; null or any other type falls back to the
            // current PageIndex, e.g. param 3 gives page 3, while param "3" gives PageIndex.
            var startIndex = param as int? ?? this.PageIndex;
            var pageIndex = startIndex; //非常重要代码，必须要和获取病历--姓名查询问题时、每页显示条数变更时 await 做区分获取当前页重要代码
            string patientName = "", shenFenZhenHao = "";
            if (!string.IsNullOrWhiteSpace(PatientName))
            {
                // Non-blank values are sent wrapped in single quotes; blank input leaves the
                // argument empty.
                patientName = "'" + PatientName + "'";
            }
            if (!string.IsNullOrWhiteSpace(ShenFenZhenHao))
            {
                shenFenZhenHao = "'" + ShenFenZhenHao + "'";
            }
            var result = await ServiceRequestV2.Get("MenZhen.ListPatientJiuZhenLiShi")
                .Arg("pageSize", PageSize.ToString())
                .Arg("pageIndex", pageIndex.ToString())
                .Arg("zhenJiuLei", "")
                .Arg("zhenJiuFlag", "")
                .Arg("blName", patientName)
                .Arg("blPid", "")
                .Arg("zhenJiuKssj", StartTime.ToString(DateTimeUtil.DateFormatStart))
                .Arg("zhenJiuJzsj", EndTime.ToString(DateTimeUtil.DateFormatEnd))
                .Arg("ksCode", "")
                .Arg("shenFenZhenHao", shenFenZhenHao)
                .Arg("hospitalCode", Common.His.his.HospitalCode).RequestAsync();
            // PageIndex changes only after the request returns, so a failed request keeps the old
            // page.
            PageIndex = pageIndex;
            PageTotal = result.TotalRecord("totalRecord");
            PatientJiuZhenList = result.PageList<dynamic>("recordList");
            // An empty or null result leaves the previous selection unchanged.
            if (PatientJiuZhenList != null && PatientJiuZhenList.Count > 0)
            {
                this.SelPatientJiuZhenItem = PatientJiuZhenList[0];
            }
        }
    
        /// <summary>
        /// 获取病人成本记录 检查、检验成本，药品成本，费用成本 西药费，中药费等) 
        /// </summary>
        /// <param name="flowNo"></param>
        public async void GetPatientChengBenRec(string flowNo)
        {          
            try
            {
                // Null-conditional clears allow a first call before either list exists.
                this.yzRecList?.Clear();
                this.yzCostRecList?.Clear();
                Loading?.Show();
                var resultYz = await ServiceRequestV2.Get("MenZhen.GetPatZxyzGroupByFlowNo")
                    .Arg("flowNo", flowNo)
                    .Arg("hospitalCode", Common.His.his.HospitalCode).RequestAsync();
                var list = resultYz.List<Dictionary<string, dynamic>>("yzRecList");
                list.ForEach((item) =>
                {
                    // Dictionary.Add throws if a record already has this key; the catch below then
                    // shows the error.
                    item.Add("_ypIsShow", "none"); //药品默认是不显示[即初始和恢复默认状态]
                    item.Add("_yponlyIsTrue", "false");
                    item.Add("Group", "0");
                });
                this.yzRecList = new System.Collections.ObjectModel.ObservableCollection<MzYzRecViewModel>(DbDataConvert.ParseCameCaseList<MzYzRecViewModel>(list, '_'));
                
                //加载医嘱成本记录
                var listyz = resultYz.List<Dictionary<string, dynamic>>("yzCostRecList");
                this.yzCostRecList = DbDataConvert.ParseCameCaseList<RenneZa.His.Models.Model.MzYzCostRecViewModel>(listyz, '_');
                // Runs after both collections are assigned, so it sees the newly loaded orders and
                // costs.
                SetYzGroupFlag();
            }
            catch (Exception e)
            {
                ShowErrorMsg(e);
            }
            finally
            {
                // Runs on both success and error, so the indicator never stays visible after this
                // method finishes.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 按页签加载选中就诊记录的明细
        /// </summary>
        /// <param name="index"></param>
        public async void JiuZhenMsgDoubleClick(int index)
        {
            // With no selected visit, nothing is loaded and no indicator is shown.
            if (SelPatientJiuZhenItem == null)
            {
                return;
            }
            try
            {
                Loading?.Show();
                // Index 0 loads the order and cost records; any other index loads the medical
                // record.
                if (index == 0)
                {
                    // This call is not awaited, so the finally block below can run before it
                    // finishes; it shows its own indicator and handles its own errors.
                    GetPatientChengBenRec(SelPatientJiuZhenItem.FlowNo.ToString());
                }
                else
                {
                    await Window.LoadBingLiRec(SelPatientJiuZhenItem);
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg(e);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
