/*
 * Loads one page of patient cost-upload records into the view model's list and sets a display
 * status on each record from its upload flag. The query comes from BuildQueryData and the page
 * size from PageSize. Errors are shown through ShowErrorMsg and are not rethrown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.YiBao.Model;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        /// <summary>
        /// Because the method is async void, callers cannot await it; index is one-based and
        /// defaults to the first page.
        /// </summary>
        private async void LoadData(int index=1)
        {
             try
            {
                var pagedData = await ZyRegisterInfoApi.ListDrYbUploadCost(BuildQueryData(), PageSize, index);
                // Paging state changes only after the fetch returns, so a failed call leaves the
                // previous page and total in place.
                PageIndex = index;
                PageTotal = pagedData.Total;
                PatientList = pagedData.DataList;
                if (PatientList != null)
                {
                    foreach (var patient in PatientList)
                    {
                        // Calling Equals on the looked-up string means a null flag gives false
                        // instead of throwing; a flag that matches no branch keeps its existing
                        // status.
                        if (StringTable.StringLookup.Lookup(798).Equals(patient.ybUploadCostFlag))
                        {
                            patient.ybUploadCostStatus = StringTable.StringLookup.Lookup(207074);
                        }
                        else if (StringTable.StringLookup.Lookup(804).Equals(patient.ybUploadCostFlag))
                        {
                            patient.ybUploadCostStatus = StringTable.StringLookup.Lookup(129716);
                        }
                        else if (StringTable.StringLookup.Lookup(125596).Equals(patient.ybUploadCostFlag))
                        {
                            patient.ybUploadCostStatus = StringTable.StringLookup.Lookup(436736);
                        }
                        else if (StringTable.StringLookup.Lookup(125652).Equals(patient.ybUploadCostFlag))
                        {
                            patient.ybUploadCostStatus = StringTable.StringLookup.Lookup(283288);
                        }
                        // DrYbUploadCostDetailed is reset on every record at each load.
                        patient.DrYbUploadCostDetailed = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"加载病人列表数据出错:{ex.Message}", IconType.Error);
            }
        }
    }
}
