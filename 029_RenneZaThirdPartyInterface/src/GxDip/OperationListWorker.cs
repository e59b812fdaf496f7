/*
 * Reshapes each record in the context's "Param_List" in place: nine patient fields are copied into
 * a new object, deleted from the record, and that object is then attached to the record as a
 * one-element MedicalTest list.
 */
using System.Collections.Generic;
using BribeFen.TDataWork;

namespace RenneZa.ThirdParty.Interface.GxDip
{
    public class OperationListWorker : ITDataWorker
    {
        public override void Run(TDataWorkContext context)
        {
            // A missing or null entry casts to null and exits below, but an entry that is not a
            // List<object> throws here.
            List<object> list = (List<object>)context["Param_List"];
            if (list == null || list.Count == 0)
            {
                return;
            }
            foreach (dynamic item in list)
            {
                // The fields are copied before the removals below, so their values survive.
                dynamic deslReturn = new System.Dynamic.ExpandoObject();
                deslReturn.sfzbh = item.sfzbh;
                deslReturn.patientno = item.patientno;
                deslReturn.his_patient_id = item.his_patient_id;
                deslReturn.cardno = item.cardno;
                deslReturn.cardtype = item.cardtype;
                deslReturn.patientname = item.patientname;
                deslReturn.sex = item.sex;
                deslReturn.sfzh = item.sfzh;
                deslReturn.birthdate = item.birthdate;
                // This conversion requires each item to implement IDictionary<string, object>, or
                // it fails at run time.
                IDictionary<string, object> deslReturnDetail = item;
                deslReturnDetail.Remove("sfzbh");
                deslReturnDetail.Remove("patientno");
                deslReturnDetail.Remove("his_patient_id");
                deslReturnDetail.Remove("cardno");
                deslReturnDetail.Remove("cardtype");
                deslReturnDetail.Remove("patientname");
                deslReturnDetail.Remove("sex");
                deslReturnDetail.Remove("sfzh");
                deslReturnDetail.Remove("birthdate");
                item.MedicalTest = new List<object> { deslReturn };
            }
        }
    }
}
