using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>The doctor's prescription calls (drug records of a registration, its insurance visit, the prescription to submit).</summary>
    public interface IDoctorService
    {
        /// <summary>Saves the drugs as the registration's prescription; onSaved runs when the server took them.</summary>
        Task AddDrugRecordByRegister(List<PwDrugDetail> drugs, object register, Action onSaved);

        /// <summary>The registration's insurance visit (null when the patient has none).</summary>
        Task<MedInsuranceInfo> GetMedInsuranceInfoByRegisterID(string registerId);

        /// <summary>The prescription of the number as the source system submits it (with the insurance visit's id).</summary>
        Task<List<dynamic>> GetRxSubmitInfoByRxNo(string sourceSystem, string rxNo, string transactionId);
    }

    /// <summary>The insurance visit of a registration.</summary>
    public class MedInsuranceInfo
    {
        /// <summary>The insurance visit's id (医保就诊编号).</summary>
        public string TransactionId { get; set; }
    }

    /// <summary>A step of a patient's prescription process, as the process log records it.</summary>
    public class InsertProcess
    {
        public string itemCode { get; set; }
        public string itemName { get; set; }
        public string memo { get; set; }
        public string operType { get; set; }
        public string registerId { get; set; }
        public string operOperNo { get; set; }
        public string operOperName { get; set; }
    }

    /// <summary>
    /// The doctor's prescription calls on the API server (routes under the prescription platform's "/pw/" routes, named
    /// after the calls).
    /// </summary>
    public class DoctorApiService : IDoctorService
    {
        public const string ADD_DRUG_RECORD = "/pw/addDrugRecordByRegister";
        public const string GET_MED_INSURANCE_INFO = "/pw/getMedInsuranceInfoByRegisterId";
        public const string GET_RX_SUBMIT_INFO = "/pw/getRxSubmitInfoByRxNo";

        public async Task AddDrugRecordByRegister(List<PwDrugDetail> drugs, object register, Action onSaved)
        {
            string registerId = ((dynamic)register)?.registerId?.ToString();
            var res = await ServiceRequestV2.Post(ADD_DRUG_RECORD).Json()
                .Add("registerId", registerId)
                .Add("drugDetails", drugs)
                .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync();
            if (!res.Status)
            {
                throw new Exception(res.Message);
            }
            onSaved?.Invoke();
        }

        public async Task<MedInsuranceInfo> GetMedInsuranceInfoByRegisterID(string registerId)
        {
            var res = await ServiceRequestV2.Get(GET_MED_INSURANCE_INFO)
                .Arg("registerId", registerId)
                .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync();
            return res.One<MedInsuranceInfo>();
        }

        public async Task<List<dynamic>> GetRxSubmitInfoByRxNo(string sourceSystem, string rxNo, string transactionId)
        {
            var res = await ServiceRequestV2.Get(GET_RX_SUBMIT_INFO)
                .Arg("sourceSystem", sourceSystem)
                .Arg("rxNo", rxNo)
                .Arg("transactionId", transactionId)
                .Arg("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync();
            return res.Dynamics();
        }
    }

    public partial class DoctorWorkstationViewModel
    {
        private IDoctorService _doctorService;

        /// <summary>The prescription calls (the API server's unless another service was set).</summary>
        private IDoctorService DoctorService
        {
            get => _doctorService ??= GetService<IDoctorService>();
            set => _doctorService = value;
        }

        /// <summary>The program's implementation of a service of the workstation (the prescription calls: the API server's).</summary>
        private T GetService<T>() where T : class
        {
            if (typeof(T) == typeof(IDoctorService))
            {
                return (T)(IDoctorService)new DoctorApiService();
            }
            throw new NotSupportedException(typeof(T).FullName);
        }

        /// <summary>The registration the prescription is written for: the current patient's visit.</summary>
        private dynamic Register => Pateint;

        /// <summary>The signed-in doctor's employee id and name.</summary>
        private string EmployeeID => RenneZa.His.Common.His.his.UserId.ToString();

        private string EmployeeName => RenneZa.His.Common.His.his.UserName;
    }
}
