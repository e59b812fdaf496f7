/*
 * Loads one page of upload records for the current hospital, filtered by the view model's date
 * range, key, charge-or-refund type and upload status, then fills in doctor names from the local
 * doctor cache before exposing the rows as OrderList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class InsuranceUploadViewModel : ListViewModel<object>
    {
        /// <summary>
        /// The page number is only stored after the awaited call returns, so if the request throws,
        /// PageIndex and PageTotal keep the previous page's values.
        /// </summary>
        private async Task GetPagedData(int index)
        {
            Paged<object> paged = await FenlaZoApi.ListYbUploadCaiGouInfo(new Dictionary<string, object>
            {
                { StringTable.StringLookup.Lookup(254740), ((Common.His)Common.His.his).HospitalCode },
                { StringTable.StringLookup.Lookup(362520), this.Begin },
                { StringTable.StringLookup.Lookup(362534), this.End },
                { StringTable.StringLookup.Lookup(246500), this.Key },
                { StringTable.StringLookup.Lookup(410798), this.ChargeOrRefundType },
                { StringTable.StringLookup.Lookup(362602), this.UploadStatus }
            }, this.PageSize, index);
            this.PageIndex = index;
            this.PageTotal = paged.Total;
            List<object> list = paged.DataList;
            if (list != null && Enumerable.Any<object>(list))
            {
                // Rows are dynamic, so yphzy and hzysqm are resolved at runtime and a row lacking
                // them throws RuntimeBinderException.
                foreach (dynamic order in list)
                {
                    RenneZa.His.Common.HisCache.CachedDoctor cachedDoctor = HisUtils.FindDoctorById(order.yphzy);
                    // When no cached doctor matches, the name field is left as the server returned
                    // it.
                    if (cachedDoctor != null)
                    {
                        order.yphzymc = cachedDoctor.Name;
                    }
                    RenneZa.His.Common.HisCache.CachedDoctor cachedDoctor2 = HisUtils.FindDoctorById(order.hzysqm);
                    if (cachedDoctor2 != null)
                    {
                        order.hzysqmmc = cachedDoctor2.Name;
                    }
                }
            }
            // The enriched row objects are the same ones held in DataList, which may be null when
            // the page is empty.
            this.OrderList = paged.DataList;
        }
    }
}
