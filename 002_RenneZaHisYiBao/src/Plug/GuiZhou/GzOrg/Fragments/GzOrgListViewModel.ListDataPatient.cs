/*
 * Loads the patient list for the view and the detail rows for one selected patient. ListPatient
 * sends the filter values held on the view model (Begin, End, Key, UploadStatus, OutpatientNo,
 * PatientCostType) with a page size and index, and stores the paged result. ListDataPatient then
 * fills DataList from the chosen grid row. Both methods show the loading indicator and report
 * either the row count or the exception message. They hide the indicator in finally, so it is
 * cleared even when the request fails.
 */
#region using

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;

#endregion

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        #region Methods

        public async Task ListPatient(int index)
        {
            try
            {
                MgrPanelVm.Loading?.Show("正在载入上传小售费用上传信息");
                // The query is sent only after this wait completes.
                await HisLocalCacheUtil.WaitCacheLoaded();

                var response = await RaldaVioYbApi.ListYbUploadXiaoShouPatient(new Dictionary<string, object>()
                {
                    { "hospitalCode", RenneZa.His.Common.His.his.HospitalCode},
                    { "begin", Begin},
                    { "end", End},
                    {"key",Key },
                    {"status",UploadStatus },
                     {"mzOrZy",OutpatientNo },
                     {"patientCostType",PatientCostType }
                }, PageSize, index);

                // Page state is set only after the call returns, so if it throws, PageIndex,
                // PageTotal and PatientList keep their previous values.
                PageIndex = index;
                PageTotal = response.Total;
                PatientList = response.DataList;
                ShowSuccessMsg(string.Format("上传小售费用信息查询成功,共【{0}】条记录！", response.Total));
            }
            catch (Exception e)
            {
                ShowErrorMsg("上传小售费用上传信息列表信息获取失败：" + e.Message);
            }
            finally
            {
                MgrPanelVm.Loading?.Hide();
            }
        }

        /// <summary>
        /// 绑定数据网格患者事件
        /// </summary>
        public async Task ListDataPatient(dynamic patient, string mzOrZy)
        {
            try
            {
                MgrPanelVm.Loading?.Show("正在载入小售费用信息");
                if (patient != null)
                {
                    Dictionary<string, object> cond = new Dictionary<string, object>();
                    cond.Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode);
                    cond.Add("hospitalizedNo", patient.HOSPITALIZED_NO);
                    cond.Add("mzOrZy", patient.MEDICAL_TYPE);
                    //根据医疗机构类型，病人类型从关系映射表读取医保机构编号
                    cond.Add("ybCode", HisUtils.GetYbCode());

                    // A page size of 99999 at index 0 asks for all of the patient's details in one
                    // page.
                    var paged = await RaldaVioYbApi.ListYbUploadPatientXiaoShouDetail(cond, 99999, 0);
                    DataList = paged.DataList;
                }
                else
                {
                    // A null patient clears the grid instead of querying, so the message below
                    // reports 0 records.
                    DataList = new List<object>();
                }
                ShowSuccessMsg("小售费用查询成功,共【" + DataList.Count + "】条记录！");
            }
            catch (Exception e)
            {
                ShowErrorMsg("小售费用信息列表信息获取失败：" + e.Message);
            }
            finally
            {
                MgrPanelVm.Loading?.Hide();
            }
        }

        #endregion
    }
}
