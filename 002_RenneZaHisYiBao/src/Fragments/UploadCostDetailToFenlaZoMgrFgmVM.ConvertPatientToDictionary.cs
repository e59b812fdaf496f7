/*
 * Prepares data for the cost-detail upload view model. A patient is turned into a dictionary
 * through FenlaZoApi.UploadPatientAsync, with null values blanked and the result wrapped under a
 * "patient" key. DiagnosisFiller turns surgery records into YBSurgery entries in its surgeries
 * list, and its isMainSurgery flag makes the order of AddSurgery calls decide which surgery is
 * typed as main. RecordIdFilter matches dynamic records against a stored id string.
 */
namespace RenneZa.His.YiBao.Fragments
{
    using RenneZa.Api.V2.His;
    using RenneZa.Api.V2.His.Api;
    using RenneZa.Common.Fragments;
    using RenneZa.Emr.Models.Db;
    using RenneZa.Emr.Models.Model;
    using RenneZa.His.Common;
    using RenneZa.His.Common.HisCache;
    using RenneZa.His.Models.Db;
    using RenneZa.His.YiBao.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        private static async Task<Dictionary<string, object>> convertPatientToDictionary(dynamic patient)
        {
            Dictionary<string, object> dictionary = await FenlaZoApi.UploadPatientAsync(((His) His.his).HospitalCode, patient.Code, patient.Name, (int) patient.Id);
            // The keys are copied to an array first so that assigning through the indexer does not
            // change the collection being enumerated.
            foreach (string p in dictionary.Keys.ToArray<string>())
            {
                // Every null value becomes an empty string, so the returned payload carries no
                // nulls.
                if (dictionary[p] == null)
                    dictionary[p] = "";
            }
            return new Dictionary<string, object> {
                { "patient", dictionary }
            };
        }

        private sealed partial class DiagnosisFiller
        {
            internal void AddSurgery(PatientSurgeryRecModel s)
            {
                YBSurgery surgery = new YBSurgery();
                // The YbCode and YbName values win when they are non-empty; otherwise the base
                // record's Code and Name are used.
                surgery.Code = !string.IsNullOrEmpty(s.YbCode) ? s.YbCode : ((PatientSurgeryRec) s).Code;
                surgery.Name = !string.IsNullOrEmpty(s.YbName) ? s.YbName : ((PatientSurgeryRec) s).Name;
                surgery.Date = ((PatientSurgeryRec) s).SurgeryDate;
                // isMainSurgery is reset after the first call, so only the first surgery added
                // gets type 804 and every later one gets 125596.
                surgery.Type = isMainSurgery ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(125596);
                surgery.DoctorName = ((PatientSurgeryRec) s).Doctor;
                // Doctors are matched by exact name; if the list is null or has no match, DoctorId
                // stays unset.
                CachedDoctor doctor = hospDoctorList?.Find(d => d.Name.Equals(((PatientSurgeryRec) s).Doctor));
                if (doctor != null)
                {
                    surgery.DoctorId = doctor.JobCode.ToString();
                }
                surgery.AnesthesiaType = ((PatientSurgeryRec) s).AnesthesiaType;
                surgery.AnesthesiaDoctorName = ((PatientSurgeryRec) s).AnesthesiaDoctor;
                doctor = hospDoctorList?.Find(d => d.Name.Equals(((PatientSurgeryRec) s).AnesthesiaDoctor));
                if (doctor != null)
                {
                    surgery.AnesthesiaDoctorId = doctor.JobCode.ToString();
                }
                surgery.Begin = ((PatientSurgeryRec) s).SgrBegin;
                surgery.End = ((PatientSurgeryRec) s).SgrEnd;
                surgery.AnesthesiaBegin = ((PatientSurgeryRec) s).AnesthesiaBegin;
                surgery.AnesthesiaEnd = ((PatientSurgeryRec) s).AnesthesiaEnd;
                surgeries.Add(surgery);
                // Clearing the flag here is what makes every following surgery secondary.
                isMainSurgery = false;
            }
        }

        private sealed class RecordIdFilter
        {
            public string id;

            internal bool IsRecordMatch(dynamic d)
            {
                // The id is compared with d.Id turned into a string, so an id of "15" matches an
                // Id of 15.
                return id.Equals(d.Id + "");
            }
        }
    }
}
