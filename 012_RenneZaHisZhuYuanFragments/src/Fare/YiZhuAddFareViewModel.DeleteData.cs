/*
 * Saves and removes fee detail rows for the target card. AddData sends DetailsData through
 * PatientFareService for unsaved rows that have an item code, then refreshes the page. DeleteData
 * removes unsaved rows from DetailsData in memory, while saved rows only trigger a page refresh.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {

        private async Task<bool> AddData(object rowData)
        {
            bool bsuccess;
            if (rowData != null)
            {
                // Only rows not loaded from the database and having an ItemCode reach the service,
                // which receives the whole DetailsData collection.
                if (((ZyPrescriptionDetailExt)rowData).IsDbData == false && string.IsNullOrEmpty(((ZyPrescriptionDetail)(rowData)).ItemCode) == false)
                {
                    bsuccess = await PatientFareService.AddFareDetails(this.TargetCardExt.PatientId, this.TargetCardExt.Id, this.DetailsData) > 0;
                    base.onDoRefreshCurrentPage();
                    return true;
                }
                else
                {
                    // Rows without an ItemCode, like null rows below, count as success with
                    // nothing sent.
                    bsuccess = true;
                }
            }
            else
            {
                bsuccess = true;
            }
            return bsuccess;

        }

        private void DeleteData(dynamic item)
        {
            if (item == null) return;
            if (((ZyPrescriptionDetailExt)item).IsDbData == false)
            {
                if (item == null || !CollectionUtils.Any(this.DetailsData)) return;
                // Matching uses ItemCode, so with duplicate codes only the first match is removed.
                var selItem = this.DetailsData.Where(a => string.Equals(a.ItemCode, ((ZyPrescriptionDetail)(item)).ItemCode)).FirstOrDefault();
                if (selItem != null)
                {
                    this.DetailsData.Remove(selItem);
                    if (!this.DetailsData.Any())
                    {
                        // Removing the last row leaves one blank Category 1 row, and
                        // RefreshDgDatas is skipped.
                        this.DetailsData.Add(new ZyPrescriptionDetailExt { Category = 1});
                        return;
                    }

                    this.RefreshDgDatas();
                }
            }
            else
            {
                // Saved rows stay in DetailsData; IsDoEvent is cleared before the refresh.
                this.IsDoEvent = false;
                base.onDoRefreshCurrentPage();
            }
        }
    }
}
