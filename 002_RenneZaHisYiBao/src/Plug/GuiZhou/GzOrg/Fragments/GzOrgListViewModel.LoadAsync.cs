/*
 * Loads one page of rows from GzOrgYbApi.ListYbUploadPatientXiaoShouDetailFor3505B and fills in
 * each dynamic row in place before returning the same page object. Each row gets its selection and
 * gender fields cleared. It then gets first, treating and applying doctor fields from the HisUtils
 * doctor cache. Rows with a negative CZYID use the Res cache lookups for the treating and applying
 * doctors. They are then linked to another row in the same page through ItemContext predicates,
 * which sets ParentId and the selection flags.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using CachedDoctor = RenneZa.His.Common.HisCache.CachedDoctor;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// The returned Paged is the service response itself, so callers see the changed DataList.
        /// A null or empty list is returned untouched.
        /// </summary>
        public async Task<Paged<object>> LoadAsync(string data, int size, int page)
        {
            Paged<object> rsp = await GzOrgYbApi.ListYbUploadPatientXiaoShouDetailFor3505B(data, size, page);
            var pagelist = rsp.DataList;
            if (pagelist != null && pagelist.Any())
            {
                foreach (dynamic item in pagelist)
                {
                    var context = new ItemContext();
                    context.item = item;
                    item.Select = false;
                    item.Gender  = "";
                    item.GenderCode  = null;
                    // A negative CZYID switches the JCY and SQYS lookups below from
                    // GetCachedDoctorById to GetCachedResDoctorById. The CZY lookup always goes by
                    // code.
                    bool isResDoctor = item.CZYID < 0;
                    // Appending "" turns the dynamic field into a string key for the cache lookup.
                    CachedDoctor iFirstDoctor = HisUtils.GetCachedDoctorByCode(item.CZY + "");
                    if (iFirstDoctor != null)
                    {
                        item.FirstDoctor = "3";
                        item.FirstDoctorNo = iFirstDoctor.IdNo;
                        item.FirstDoctorName = iFirstDoctor.Name;
                    }
                    CachedDoctor CheckDoctor  = null;
                    if (isResDoctor)
                    {
                        CheckDoctor = HisUtils.GetCachedResDoctorById(item.JCY + "");
                    }
                    else
                    {
                        CheckDoctor = HisUtils.GetCachedDoctorById(item.JCY + "");
                    }
                    // When no doctor is found, the Treat fields keep whatever values the service
                    // returned.
                    if (CheckDoctor != null)
                    {
                        item.TreatDoctor  = "3";
                        item.TreatDoctorNo = CheckDoctor.IdNo;
                        item.TreatDoctorName = CheckDoctor.Name;
                        item.TreatDoctorCertificateCode = CheckDoctor.CertificateCode;
                    }
                    
                    CachedDoctor  applyDoctor = null;
                    if (isResDoctor)
                    {
                        applyDoctor = HisUtils.GetCachedResDoctorById(item.SQYS + "");
                    }
                    else
                    {
                        applyDoctor = HisUtils.GetCachedDoctorById(item.SQYS + "");
                    }
                    if (applyDoctor != null)
                    {
                        item.ApplicableDoctor = applyDoctor.Name;
                        item.ApplicableDoctorName = applyDoctor.Name;
                    }

                    if (isResDoctor)
                    {
                        // List.Find returns the first row that the context's MatchesRow accepts,
                        // or null. A match marks both rows as selected.
                        dynamic relatedRow = pagelist.Find(context.MatchesRow);
                        if (relatedRow != null)
                        {
                            item.ParentId = relatedRow.Id;
                            item.Select = true;
                            relatedRow.Select = true;
                        }
                        else if (!string.IsNullOrEmpty(item.CFH + ""))
                        {
                            // This runs only when MatchesRow found nothing and CFH is non-empty.
                            // The matched row's Count and FYSL are reduced by this row's; for
                            // example, Count 5 minus 2 leaves 3. The matched row is not marked
                            // selected.
                            relatedRow = pagelist.Find(context.Accepts);
                            if (relatedRow != null)
                            {
                                item.ParentId = relatedRow.Id;
                                item.Select = true;
                                relatedRow.Count -= item.Count;
                                relatedRow.FYSL -= item.FYSL;
                            }
                        }
                    }
                }
            }
            return rsp;
        }
    }
}
