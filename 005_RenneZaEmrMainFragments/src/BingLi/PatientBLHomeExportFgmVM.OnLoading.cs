/*
 * Loads patient case rows into the shared PageIndex, PageTotal and PatientList state, either one
 * page at a time through OnLoading or as a full set for the chosen CsvStyle through ExportAsync.
 * Both paths filter with BuildQueryData. Only OnLoading shows the Loading indicator and catches
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models;
using RenneZa.Api.V2.Emr.Api;
using Renneza.Service.Client.Data;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 患者病历列表
    /// </summary>
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// This is async void, so callers cannot await it, and the catch below is the only place
        /// its exceptions are handled.
        /// </summary>
        protected async void OnLoading(int index)
        {
            try
            {
                Loading?.Show("正在加载数据...");
                // When IsNotFinish is set, LoadNotFinished replaces the paged query. The return
                // still runs the finally block, so the indicator is hidden.
                if(IsNotFinish)
                {
                    await LoadNotFinished();
                    return;
                }

                var data = await PatientCaseInfoApi.ListByPage(BuildQueryData(), PageSize, index);
                // Paging state changes only after ListByPage succeeds, so a failed request keeps
                // the previous page number and total.
                PageIndex = index;
                PageTotal = data.Total;
                PatientList = data.DataList;

                // Fills the _dm fields from their source values. For zhuyuan_dm "2" or "4",
                // ch_yuanbq_dm gets a fixed label instead of ch_yuanbq.
                PatientList?.ForEach(item=> {
                    item.xingbie_dm = item.xingbie_mc;
                    item.ch_yuanbq_dm = item.ch_yuanbq;

                    if (item.zhuyuan_dm == "2")
                    {
                        item.ch_yuanbq_dm = "门诊转住院";
                    }
                    else if (item.zhuyuan_dm == "4" )
                    {
                        item.ch_yuanbq_dm = "急诊转住院";
                    }
                });

            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载患者病历列表出错：" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 按导出样式加载病案首页数据
        /// </summary>
        private async Task ExportAsync()
        {
            List<object> dataList = null;
            if("病案首页(门诊专用)".Equals(CsvStyle))
            {
                dataList = await PatientCaseInfoApi.ListN041(BuildQueryData());
            }
            else if("病案首页(门诊简版)".Equals(CsvStyle))
            {
                dataList = await PatientCaseInfoApi.ListN042(BuildQueryData());
            }
            else if("住院首页(门诊专用)".Equals(CsvStyle))
            {
                dataList = await PatientCaseInfoApi.ListN043(BuildQueryData());
            }
            else if("海曲病案首页(市公司)".Equals(CsvStyle))
            {
                dataList = await PatientCaseInfoApi.ListHQMS(BuildQueryData());
            }
            else if("贵州市病案首页(门诊专用)".Equals(CsvStyle))
            {
                dataList = await PatientCaseInfoApi.ListN041(BuildQueryData());
            }
            else if("贵州市病案首页(门诊简版)".Equals(CsvStyle))
            {
                dataList = await PatientCaseInfoApi.ListN042(BuildQueryData());
            }
            else if("贵州市病案首页(住院专用)".Equals(CsvStyle))
            {
                dataList = await PatientCaseInfoApi.ListN043(BuildQueryData());
            }

            // A CsvStyle matching no branch leaves dataList null, so it clears the list the same
            // way an empty result does.
            if(dataList == null || dataList.Count == 0)
            {
                PatientList = null;
                PageTotal = 0;
                PageIndex = 0;
                return;
            }

            var result = new List<object>(dataList);
            await PatientCaseInfoApi.ListPatientChuYuanDiagOnlyCase(BuildQueryData());
            // Every row goes on one page, so 37 rows give PageIndex 0 and PageTotal 37.
            PageIndex = 0;
            PageTotal = result.Count;
            PatientList = result;
        }
    }
}
