/*
 * Fetches one page of records from a remote API and fills in extra fields on each record before
 * returning it. For each dynamic record it resets selection fields and looks up up to three doctor
 * references in the HIS doctor cache. It copies names, ID numbers and a certificate code onto the
 * record. When a record's doctorType is negative, two of those lookups go by user account instead
 * of ID. Such a record is also paired with another record on the same page through FilterHelper
 * predicates.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        private async Task<Paged<object>> LoadMgrPager(string data, int size, int page)
        {
            // The JSON filter text is turned into a key/value dictionary and sent with the page
            // size and page number.
            Paged<object> result = await RenneZa.Api.V2.His.Api.RaldaVioYbApi.ListYbUploadPatientXiaoShouDetail(Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(data), size, page);

            List<object> patients = result.DataList;
            if (patients != null && patients.Any())
            {
                // Members are bound at runtime, so a property the record lacks fails only when its
                // line runs.
                foreach (dynamic item in patients)
                {
                    // A new helper is built per record and holds the current item, so the
                    // predicates later passed to Find are tied to this record.
                    FilterHelper filter = new FilterHelper();
                    filter.item = item;

                    item.isSelected = false;
                    item.oper = "";
                    item.rE11_YSBM = null;

                    bool isDoctorExit = item.doctorType < 0;
                    // Appending an empty string turns the value into a string, and a null value
                    // becomes an empty string.
                    CachedDoctor doctor = HisUtils.FindDoctorById(item.E5_YSGH + "");
                    if (doctor != null)
                    {
                        item.doctorFlag = StringTable.StringLookup.Lookup(804);
                        item.E18_YSXM = doctor.Name;
                        item.E19_YSBM = doctor.IdNo;
                    }

                    CachedDoctor doctor1;
                    // The first doctor is always looked up by ID; this flag switches only the
                    // second and third lookups to user account.
                    if (isDoctorExit)
                    {
                        doctor1 = HisUtils.FindDoctorByUserAccout(item.E31_JZYSGH + "");
                    }
                    else
                    {
                        doctor1 = HisUtils.FindDoctorById(item.E31_JZYSGH + "");
                    }
                    if (doctor1 != null)
                    {
                        item.treatDoctorFlag = StringTable.StringLookup.Lookup(804);
                        item.E33_JZGLYBM = doctor1.IdNo;
                        item.E32_JZGLYXM = doctor1.Name;
                        item.RBILI9 = doctor1.CertificateCode;
                    }

                    CachedDoctor doctor2;
                    if (isDoctorExit)
                    {
                        doctor2 = HisUtils.FindDoctorByUserAccout(item.E34_HZYSXM + "");
                    }
                    else
                    {
                        doctor2 = HisUtils.FindDoctorById(item.E34_HZYSXM + "");
                    }
                    if (doctor2 != null)
                    {
                        item.E36_HZYSGH = doctor2.IdNo;
                        item.E35_HZYSBM = doctor2.Name;
                    }

                    if (isDoctorExit)
                    {
                        // Find scans the page in order and returns the first record the predicate
                        // accepts, or null.
                        dynamic match = patients.Find(filter.MatchesItem);
                        if (match != null)
                        {
                            item.mergeId = match.id;
                            item.isSelected = true;
                            match.isSelected = true;
                        }
                        else if (!string.IsNullOrEmpty(item.E29_ZZYSGH + ""))
                        {
                            match = patients.Find(filter.IsMatch);
                            if (match != null)
                            {
                                item.mergeId = match.id;
                                item.isSelected = true;
                                // The paired record's totals are reduced by this record's: for
                                // example, quantity 5 minus 2 leaves 3.
                                match.quantity -= item.quantity;
                                match.amount -= item.amount;
                            }
                        }
                    }
                }
            }

            // The same page object is returned, with its records changed in place.
            return result;
        }

    }
}
