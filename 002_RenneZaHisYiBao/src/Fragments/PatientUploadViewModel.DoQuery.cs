/*
 * Fetches one page of rows from FenlaZoApi and fills in each row's prescriber, pharmacist and
 * operator details from the cached doctor lookups in HisUtils. A row with a negative QUANTITY
 * counts as a return, and its PRDOCTOR2 and DOCID are then looked up by user account instead of by
 * id. The rows are changed in place and the same page object is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using System.Windows.Documents;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2;
using RenneZa.His.Models;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class PatientUploadViewModel : ListViewModel<object>
    {
        private async Task<Paged<object>> DoQuery(object data, int size, int page)
        {
            Paged<object> pagedList;
            List<object> items;
            // The filter must be a Dictionary<string, object>; any other type makes this cast
            // throw.
            pagedList = await FenlaZoApi.ListYbUploadPatientXiaoShouDetail((Dictionary<string, object>)data, size, page);

            items = pagedList.DataList;
            // A null or empty list skips enrichment, and the page comes back as the API sent it.
            if (items != null && items.Any())
            {
                // Rows are dynamic, so every property set below is bound at run time on each row's
                // actual type.
                foreach (dynamic item in items)
                {
                    //大夫名字
                    item.RSCRID = "";
                    item.DOCNAME = null;
                    // For example, a QUANTITY of -2 marks a return and switches the two lookups
                    // below to user account.
                    bool isReturn = item.QUANTITY < 0;

                    // Adding "" turns the id into a string key. If no doctor is found, the
                    // PRDOCTOR1 fields keep their API values.
                    CachedDoctor prescriber = HisUtils.FindDoctorById(item.PRDOCTOR1 + "");
                    if (prescriber != null)
                    {
                        item.PRDOCTOR1CERTTYPE = StringTable.StringLookup.Lookup(804);
                        item.PRDOCTOR1IDNO = prescriber.IdNo;
                        item.PRDOCTOR1NAME = prescriber.Name;
                    }

                    CachedDoctor pharmacist = null;
                    if (isReturn)
                    {
                        pharmacist = HisUtils.FindDoctorByUserAccout(item.PRDOCTOR2 + "");
                    }
                    else
                    {
                        pharmacist = HisUtils.FindDoctorById(item.PRDOCTOR2 + "");
                    }
                    if (pharmacist != null)
                    {
                        item.PRDOCTOR2CERTTYPE = StringTable.StringLookup.Lookup(804);
                        item.PRDOCTOR2IDNO = pharmacist.IdNo;
                        item.PRDOCTOR2NAME = pharmacist.Name;
                        item.PRDOCTOR2CERTCODE = pharmacist.CertificateCode;
                    }

                    CachedDoctor doc = null;
                    if (isReturn)
                    {
                        doc = HisUtils.FindDoctorByUserAccout(item.DOCID + "");
                    }
                    else
                    {
                        doc = HisUtils.FindDoctorById(item.DOCID + "");
                    }
                    if (doc != null)
                    {
                        // The same name fills both OPERNAME and OPERATOR, and only when a doctor
                        // was found.
                        item.OPERNAME = doc.Name;
                        item.OPERATOR = doc.Name;
                    }
                }
            }
            return pagedList;
        }
    }
}
