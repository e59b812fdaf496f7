using System.Collections.Generic;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// The surgery callbacks of the settlement-list builder (HuaXinYbCostUpload.GetUploadData), written from their callers; the
    /// mappings are those of the builder's other version (HuaXinYbCostUpload.GetUploadCostDetailWithDepts).
    /// </summary>
    public partial class HuaXinYbCostUpload
    {
        /// <summary>The HIS surgery records (YbPatientSurgery) of the settlement list, with the doctors' codes.</summary>
        private sealed class HisSurgeryContext
        {
            public CostPropertyContext HospitalDoctors;
            public List<YBSurgery> surgeries;

            internal void AddHisSurgery(YbPatientSurgery s)
            {
                List<CachedDoctor> doctors = HospitalDoctors?.hospDoctorList;
                var ybSurge = new YBSurgery();
                ybSurge.Id = s.Id.ToString();
                ybSurge.Code = s.OprnOprtCode;
                ybSurge.Name = s.OprnOprtName;
                ybSurge.Date = s.OprnOprtBegntime.Value;
                ybSurge.Type = s.OprnOprtType;
                ybSurge.DoctorName = s.OperDrName;
                var doctor = doctors?.Find(d => d.Id.Equals(s.OperDrCode));
                if (doctor != null)
                {
                    ybSurge.DoctorId = doctor.JobCode;
                }
                ybSurge.AnesthesiaType = s.AnstWay;
                ybSurge.AnesthesiaDoctorName = s.AnstDrName;
                doctor = doctors?.Find(d => d.Id.Equals(s.AnstDrCode));
                if (doctor != null)
                {
                    ybSurge.AnesthesiaDoctorId = doctor.JobCode;
                }
                ybSurge.Begin = s.OprnOprtBegntime;
                ybSurge.End = s.OprnOprtEndtime;
                ybSurge.AnesthesiaBegin = s.AnstBegntime;
                ybSurge.AnesthesiaEnd = s.AnstEndtime;
                surgeries.Add(ybSurge);
            }
        }

        /// <summary>The record's surgeries (PatientSurgeryRecModel) when the HIS has none: the first is the main one.</summary>
        private sealed class EmrSurgeryContext
        {
            public CostPropertyContext HospitalDoctors;
            public List<YBSurgery> surgeries;
            public bool isMainSurgery;

            internal void AddEmrSurgery(PatientSurgeryRecModel s)
            {
                surgeries.Add(MapEmrSurgery(s, isMainSurgery, HospitalDoctors?.hospDoctorList));
                isMainSurgery = false;
            }
        }

        /// <summary>
        /// A record surgery as the insurer's: its insurance code and name where set, type "41" for the main
        /// surgery and "42" for the others, the doctors' codes found by name.
        /// </summary>
        private static YBSurgery MapEmrSurgery(PatientSurgeryRecModel s, bool isMainSurgery, List<CachedDoctor> doctors)
        {
            var ybSurge = new YBSurgery();
            ybSurge.Id = s.Id.ToString();
            ybSurge.Code = string.IsNullOrEmpty(s.YbCode) ? s.Code : s.YbCode;
            ybSurge.Name = string.IsNullOrEmpty(s.YbName) ? s.Name : s.YbName;
            ybSurge.Date = s.SurgeryDate;
            ybSurge.Type = isMainSurgery ? "41" : "42";
            ybSurge.DoctorName = s.Doctor;
            var doctor = doctors?.Find(d => d.Name.Equals(s.Doctor));
            if (doctor != null)
            {
                ybSurge.DoctorId = doctor.JobCode;
            }
            ybSurge.AnesthesiaType = s.AnesthesiaType;
            ybSurge.AnesthesiaDoctorName = s.AnesthesiaDoctor;
            doctor = doctors?.Find(d => d.Name.Equals(s.AnesthesiaDoctor));
            if (doctor != null)
            {
                ybSurge.AnesthesiaDoctorId = doctor.JobCode;
            }
            ybSurge.Begin = s.SgrBegin;
            ybSurge.End = s.SgrEnd;
            ybSurge.AnesthesiaBegin = s.AnesthesiaBegin;
            ybSurge.AnesthesiaEnd = s.AnesthesiaEnd;
            return ybSurge;
        }

    }
}
