/*
 * Fetches the AI audit log entries for the current patient's hospital number and hospital code,
 * selects the first entry, copies its diagnosis into ZDXX, and builds a multiline prescription
 * text on every entry. Properties are stored through the base class's GetValue and SetValue, keyed
 * by property name. PatientInfo must be set before InitData runs, because its HospitalNo is sent
 * as a request argument.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Fragments
{
    public class AIAuditLogFgmVM : ModalViewModel
    {
        internal AIAuditLogFgm Window;
        public dynamic PatientInfo
        {
            get { return GetValue(nameof(PatientInfo)); }
            set { SetValue(value, nameof(PatientInfo)); }
        }
        public List<dynamic> AuditList
        {
            get { return (List<dynamic>)GetValue(nameof(AuditList)); }
            set { SetValue(value, nameof(AuditList)); }
        }
        public dynamic SelAudit
        {
            get { return GetValue(nameof(SelAudit)); }
            set { SetValue(value, nameof(SelAudit)); }
        }
        public List<dynamic> PrescriptionList
        {
            get { return (List<dynamic>)GetValue(nameof(PrescriptionList)); }
            set { SetValue(value, nameof(PrescriptionList)); }
        }
        public string ZDXX
        {
            get { return GetString(nameof(ZDXX)); }
            set { SetValue(value, nameof(ZDXX)); }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or catch its errors; any exception
        /// inside the try is shown in a confirm dialog instead.
        /// </summary>
        public async void InitData()
        {
            try
            {
                dynamic result = await ServiceRequestV2.Get("ThirdParty/GetAIAuditLog")
                    .Arg("HospitalNo", PatientInfo?.HospitalNo?.ToString())
                    .Arg("HospitalCode", His.Common.His.his.HospitalCode)
                    .RequestAsync();
                AuditList = result.List<dynamic>();
                // On a null or empty list, SelAudit and ZDXX keep their previous values.
                if (AuditList != null && AuditList.Count > 0)
                {
                    {
                        SelAudit = AuditList[0];
                        ZDXX = SelAudit.Diagnosis;
                    }
                    foreach (var audit in AuditList)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (var item in audit.AuditLogPrescription)
                        {
                            // Each drug adds one line; for example, GoodsName "A", Specifications
                            // "0.5g", Dosage 2 and Unit "g" give "A：0.5g 2g" followed by a
                            // newline.
                            sb.Append(string.Format("{0}：{1} {2}{3}\n", item.GoodsName, item.Specifications, item.Dosage, item.Unit, item.Frequency, item.Usage));
                        }
                        // The joined text is stored on the entry itself as Prescription.
                        audit.Prescription = sb.ToString();
                    }
                }
            }
            catch (System.Exception ex)
            {
                WdWinUtils.WinConfirm(ex.Message, "药智AI");
            }
        }
    }
}
