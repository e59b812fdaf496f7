/*
 * Loads one page of patient sales detail records from the API and fills each record with doctor,
 * pharmacist and operator details from the cached doctor list. Records with a negative act look up
 * staff by Code instead of IdNo, and the code tries to pair each one with another record in the
 * same page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<Object>
    {

        public async Task<Paged<Object>>
        GetPatientXShouDetail(string data, string size, string page)
        {
            // The size and page strings are passed through unchanged, and the response is returned
            // even when its list is null or empty.
            Paged<Object> resp = await RaldaVioYbApi.ListYbUploadPatientXiaoShouDetail(data, size, page);
            List<Object> items = resp.DataList;
            if (items != null && items.Any())
            {
                foreach (dynamic item in items)
                {
                    ItemHolder holder = new ItemHolder();
                    holder.item = item;
                    // These defaults are set before any lookup, so every record carries these
                    // members.
                    item.isDraw = false;
                    item.DrawScale = "";
                    item.JieSuanKind = null;

                    // A negative act selects the Code-based lookups below and the pairing step at
                    // the end.
                    bool isdu = item.act < 0;
                    HisCache.CachedDoctor ss = HisCache.CachedDoctors.Find(
                (x) => x.Code == item.asui + ""

            );
                    if (ss != null)
                    {
                        // The certificate type is fixed at "01" when a cached doctor is found;
                        // otherwise the doctor fields are left as they were.
                        item.DoctorCertType = "01";
                        item.DoctorCertNo = ss.IdNo;
                        item.DoctorName = ss.Name;
                    }
                    // rss is reused: first for the pharmacist found from chgi, then for the
                    // operator found from ixi.
                    HisCache.CachedDoctor rss = null;
                    if (isdu)
                    {
                        rss = HisCache.CachedDoctors.Find(
                                    (x) => x.Code == item.chgi + ""

             );

                    }
                    else
                    {
                        rss = HisCache.CachedDoctors.Find(
                    (x) => x.IdNo == item.chgi + ""
             );


                    }


                    if (rss != null)
                    {
                        item.PharmacistCertType = "01";
                        item.PharmacistCertNo = rss.IdNo;
                        item.PharmacistName = rss.Name;
                        item.PharmacistPracticeCertNo = rss.CertificateCode;
                    }
                    if (isdu)
                    {
                        rss = HisCache.CachedDoctors.Find(
            (x) => x.Code == item.ixi + ""

    );

                    }
                    else
                    {
                        rss = HisCache.CachedDoctors.Find(
            (x) => x.IdNo == item.ixi + ""

    );

                    }

                    if (rss != null)
                    {
                        item.OperatorName = rss.Name;
                        item.HandlerName = rss.Name;
                    }

                    if (isdu)
                    {
                        // IsItemValid is tried first; Matches runs only if that finds nothing and
                        // OriginalNo is non-empty.
                        dynamic match = items.Find(holder.IsItemValid);
                        if (match != null)
                        {
                            item.RelatedId = match.Id;
                            item.isDraw = true;
                            match.isDraw = true;
                        }
                        else if (!string.IsNullOrEmpty(item.OriginalNo + ""))
                        {
                            match = items.Find(holder.Matches);
                            if (match != null)
                            {
                                item.RelatedId = match.Id;
                                item.isDraw = true;
                                // The paired record is reduced by this record, e.g. quantity 10
                                // and amount 50.00 minus 4 and 20.00 leaves 6 and 30.00.
                                match.Quantity -= item.Quantity;
                                match.Amount -= item.Amount;
                            }
                        }
                    }
                }
            }

            return resp;
        }
    }
}
