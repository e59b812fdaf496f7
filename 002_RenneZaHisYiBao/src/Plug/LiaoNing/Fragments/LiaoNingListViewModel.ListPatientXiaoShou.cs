/*
 * Loads the patient list for the upload view and the detail rows of one chosen patient from the
 * RaldaVioYbApi service, using the filter properties as query arguments. The list results go to
 * PatientList and the detail results go to DataList. Each method shows the loading indicator,
 * reports the outcome through ShowSuccessMsg or ShowErrorMsg, and hides the indicator in finally.
 */
namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using RenneZa.His.Common;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Model;
    using RenneZa.His.Common.HisCache;
    using System.Windows.Controls;
    using RenneZa.Api.V2.His.Api;
    using System.Windows.Forms;
    using System.Windows;
    using RenneZa.Common.Constant;
    using Renneza.Service.Client.Data;

    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// index is the page number sent to the API; PageIndex and PageTotal change only after the
        /// call returns, so a failed load keeps the previous paging state.
        /// </summary>
        public async Task ListPatientXiaoShou(int index)
        {
            MgrPanelVm.Loading?.Show("正在加载数据...");
            try
            {
                // The query waits until the local HIS cache has finished loading.
                await HisLocalCacheUtil.WaitCacheLoaded(null);
                var pageDto = await RaldaVioYbApi.ListYbUploadXiaoShouPatient(new Dictionary<string, object>()
                {
                    {"HospitalCode",His.his.HospitalCode},
                    {"Begin",Begin},
                    {"End",End},
                    {"Key",Key},
                    {"Status",UploadStatus},
                    {"MzOrZy",MzOrZy},
                    {"PatientCostType",PatientCostType},
                },PageSize,index);
                PageIndex = index;
                PageTotal = pageDto.Total;
                var list = pageDto.DataList;
                if(list != null && list.Any())
                {
                    foreach(var p  in list)
                    {
                        // Rows are untyped, so Checked is set through dynamic binding; a row
                        // without a settable Checked member throws at run time and is reported by
                        // the catch below.
                        dynamic m = p;
                        m.Checked = false;
                    }
                }
                // Assigned even when the list is null or empty, which clears the previous page.
                PatientList = list;
                ShowSuccessMsg($"加载成功,共{pageDto.Total}条记录");

            }
            catch(Exception ex)
            {
                ShowErrorMsg("加载医保数据出现错误：" + ex.Message);
            }
            finally
            {
                MgrPanelVm.Loading?.Hide();
            }
        }

        public async Task ListPatientXiaoShouDetail(dynamic patient)
        {
            MgrPanelVm.Loading?.Show("正在加载数据...");
            try
            {
                if(patient != null)
                {
                    var argIn = new Dictionary<string,object>();
                    argIn.Add("HospitalCode", His.his.HospitalCode);
                    argIn.Add("Rec", patient.Rec);
                    argIn.Add("MzOrZy", patient.MzOrZy);
                    argIn.Add("Id", HisUtils.GetYbCode());

                    // Page size 99999 with index 0 asks for all detail rows in one page.
                    var pageDto = await RaldaVioYbApi.ListYbUploadPatientXiaoShouDetail(argIn,99999,0);
                    DataList = pageDto.DataList;
                }
                else
                     DataList = new List<object>();

                ShowSuccessMsg($"加载成功,共{DataList.Count}条记录");

            }
            catch(Exception ex)
            {
                ShowErrorMsg("加载医保数据出现错误：" + ex.Message);
            }
            finally
            {
                MgrPanelVm.Loading?.Hide();
            }
        }
    }
}
