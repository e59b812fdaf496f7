/*
 * Builds the insurance cost-upload detail for one patient by gathering diagnoses and surgeries and
 * packing them with two admission flags. Diagnoses come from QueryDiagsList, and their types may
 * be overridden from the "Ctdm_Zdzdlb" cascade value. Surgeries come from QuerySurgeryList, or
 * from the surgery-record service when that list is empty. Doctor identifiers are resolved through
 * the shared hospDoctorList field. Any exception inside the method makes it return null instead of
 * a partial result.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Common;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using System.Windows.Controls;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Newtonsoft.Json;
namespace RenneZa.His.YiBao.Fragments
{
    public partial class GzOrgYbCostUpload : IUploadYbCostDetailInterface
    {
        async Task<YBUploadCostDetail> IUploadYbCostDetailInterface.BuildUploadCostDetailData(ComplexQueryParams complexQueryParams, dynamic patient)
        {
            try
            {
                // The casts assume CascadeValue and CascadeIndex hold dictionaries of exactly
                // these types; any other runtime type throws and the method returns null.
                Dictionary<string, string> cascadeValue = (Dictionary<string, string>)complexQueryParams.CascadeValue;
                Dictionary<string, int> cascadeIndex = (Dictionary<string, int>)complexQueryParams.CascadeIndex;
                //诊断信息列表
                var diags = await QueryDiagsList(complexQueryParams, patient.Id, "3");
                for (int index = 0; index < diags.Count; index++)
                {
                    var diag = diags[index];
                    // The cascade entry is a JSON array lined up by position with the diagnoses.
                    // With ["1","2"] and three diagnoses, the first two get types "1" and "2", and
                    // the third keeps its queried type.
                    List<object> diagPos = cascadeValue.TryGetValue("Ctdm_Zdzdlb", out string diagPosText) ? JsonConvert.DeserializeObject<List<object>>(diagPosText) : null;
                    // The type is overridden only when the array reaches this index and the entry
                    // is non-empty; null or blank entries leave the existing DgnsType untouched.
                    if (diagPos != null && diagPos.Count > index && !string.IsNullOrEmpty(diagPos[index]?.ToString()))
                    {
                        diag.DgnsType = diagPos[index].ToString();
                    }
                }
                //手术信息列表
                List<YbPatientSurgery> sugs = await QuerySurgeryList(complexQueryParams, patient.Id, "3");
                List<YBSurgery> surgeries = new List<YBSurgery>();
                sugs.ForEach(s =>
                {
                    var surgery = new YBSurgery();
                    surgery.Id = s.Id.ToString();
                    surgery.Code = s.OprnOprtCode;
                    surgery.Name = s.OprnOprtName;
                    surgery.Type = s.OprnOprtType;
                    surgery.Date = s.OprnOprtBegntime.Value;
                    surgery.DoctorName = s.OperDrName;   //主刀医生姓名
                    // The surgeon is matched by doctor Id against OperDrCode, and DoctorId is set
                    // to that doctor's JobCode. If hospDoctorList is null or no doctor matches,
                    // DoctorId stays unset while DoctorName is still copied.
                    var doctor = hospDoctorList?.Find(d => d.Id.Equals(s.OperDrCode));   //主刀医生数据
                    if (doctor != null)
                    {
                        surgery.DoctorId = doctor.JobCode;
                    }
                    surgery.AnesthesiaType = s.AnstWay;  //麻醉方式
                    surgery.AnesthesiaDoctorName = s.AnstDrName;   //麻醉医生姓名
                    doctor = hospDoctorList?.Find(d => d.Id.Equals(s.AnstDrCode)); //麻醉医生数据
                    if (doctor != null)
                    {
                        surgery.AnesthesiaDoctorId = doctor.JobCode;
                    }
                    surgery.Begin = s.OprnOprtBegntime;
                    surgery.End = s.OprnOprtEndtime;
                    surgery.AnesthesiaBegin = s.AnstBegntime;
                    surgery.AnesthesiaEnd = s.AnstEndtime;
                    surgeries.Add(surgery);
                });
                // The surgery-record service is used only when the query returned no surgeries.
                // The admission's Registration is the only parameter sent.
                if (surgeries.Count == 0)
                {
                    var recServices = IYBCostUploadServices.GetCostUploadServices(UploadType.SurgeryRecord);
                    var recParams = new
                    {
                        Registration = ((PatientAdmission)patient.Patient_Admission).Registration
                    };
                    // The service call is awaited through dynamic, and its result is read only via
                    // Status.Success and Data.
                    var resModel = await ((dynamic)IServicesURL.GetServicesURL(recServices, recParams)).ConfigureAwait(false);
                    // An unsuccessful status yields an empty list, so the upload then carries no
                    // surgeries at all.
                    var recs = resModel.Status.Success ? (List<PatientSurgeryRecModel>)resModel.Data : new List<PatientSurgeryRecModel>();
                    // This flag marks only the first record as the main operation. With three
                    // records, the types become main, assistant, assistant.
                    var isMainSurgery = true;
                    recs.ForEach(s =>
                    {
                        var surgery = new YBSurgery();
                        surgery.Id = ((PatientSurgeryRec)s).Id.ToString();
                        // The insurance code and name are preferred, and the record's own Code or
                        // Name is used when they are null or empty.
                        surgery.Code = !string.IsNullOrEmpty(s.YbCode) ? s.YbCode : ((PatientSurgeryRec)s).Code;
                        surgery.Name = !string.IsNullOrEmpty(s.YbName) ? s.YbName : ((PatientSurgeryRec)s).Name;
                        surgery.Date = ((PatientSurgeryRec)s).SurgeryDate;
                        surgery.Type = isMainSurgery ? YBSurgeryTypes.MAIN_OPERATION : YBSurgeryTypes.ASSISTANT_OPERATION; //主刀
                        surgery.DoctorName = ((PatientSurgeryRec)s).Doctor;   //主刀医生姓名                 
                        // Unlike the query path, doctors here are matched by Name, so two doctors
                        // sharing a name resolve to whichever Find meets first.
                        var doctor = hospDoctorList?.Find(d => d.Name.Equals(((PatientSurgeryRec)s).Doctor));   //主刀医生数据
                        if (doctor != null)
                        {
                            surgery.DoctorId = doctor.JobCode;
                        }
                        surgery.AnesthesiaType = ((PatientSurgeryRec)s).AnesthesiaType;  //麻醉方式
                        surgery.AnesthesiaDoctorName = ((PatientSurgeryRec)s).AnesthesiaDoctor;   //麻醉医生姓名
                        doctor = hospDoctorList?.Find(d => d.Name.Equals(((PatientSurgeryRec)s).AnesthesiaDoctor)); //麻醉医生数据
                        if (doctor != null)
                        {
                            surgery.AnesthesiaDoctorId = doctor.JobCode;
                        }
                        surgery.Begin = ((PatientSurgeryRec)s).SgrBegin;
                        surgery.End = ((PatientSurgeryRec)s).SgrEnd;
                        surgery.AnesthesiaBegin = ((PatientSurgeryRec)s).AnesthesiaBegin;
                        surgery.AnesthesiaEnd = ((PatientSurgeryRec)s).AnesthesiaEnd;
                        surgeries.Add(surgery);
                        isMainSurgery = false;
                    });
                }
                YBUploadCostDetail costD = new YBUploadCostDetail();
                // The special-equipment and breastfeeding flags are copied straight from the
                // patient's admission record.
                costD.Is_Special_Equip = ((PatientAdmission)patient.Patient_Admission).DeviceOrgan;     //器官组织标记
                costD.Is_Breastfeed = ((PatientAdmission)patient.Patient_Admission).BreastfeedingFlag;  //哺乳标记
                costD.Diagnoses.AddRange(diags);    //诊断信息
                costD.Surgeries.AddRange(surgeries);    //手术信息
                return costD;
            }
            catch (Exception e)
            {
            }
            // This line is reached only after an exception has been caught, so callers must treat
            // null as failure.
            return null;
        }
    }
}
