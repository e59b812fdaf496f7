/*
 * Saves a patient's inpatient orders in four steps: an optional smart audit, a whole-unit quantity
 * check on each prescription line, stamping each line with the prescribing time, doctor and
 * current department, and a JSON post to the service. It returns true only when the post succeeds;
 * a service failure becomes a warning, while a validation failure is thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Prism.Commands;
using System.Dynamic;
using System.Drawing.Printing;
using RenneZa.His.ZhuYuan.Common.Utils;
using Renneza.Service.Client;
using Newtonsoft.Json;


namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        private async Task<bool> SaveYiZhuAsync(List<PatientYiZhuRec> yiZhuDatas, string zyNo, int patientYbCode, string patientName, List<ZyPrescriptionDetailExt> zyPrescriptionDetails, List<object> yaoPinDatas, DateTime createDate, string openDoctorID, string autoSendMed, IMessager messager)
        {
            var result = false;
            // The audit runs only when there are orders; a failed audit returns false before any
            // line is touched.
            if (yiZhuDatas.Count > 0 && await StationMenuDoctorUtil.ZySmartAudit(zyNo, patientYbCode, patientName, yiZhuDatas) == false)
                return result;
            foreach (var item in zyPrescriptionDetails)
            {
                // Each line is matched to its drug data through CommonYaoPin; lines with no match
                // or with Zhi 56 skip the quantity check.
                dynamic yaoPin = yaoPinDatas.FirstOrDefault(n => ((dynamic)n).CommonYaoPin == item);
                if (yaoPin != null && yaoPin.Zhi != 56)
                {
                    int zhi0 = (int)yaoPin.Zhi0;
                    int sumQty = (int)yaoPin.ZyYaoPinSumQty;
                    if (zhi0 == 0 || sumQty == 0)
                    {
                        int quantity0 = (int)yaoPin.Quantity0;
                        // For example, Quantity 10 with Quantity0 4 leaves 2, so the line is
                        // rejected.
                        if ((int)item.Quantity % quantity0 != 0)
                        {
                            // These exceptions are raised outside the try block, so they reach the
                            // caller instead of becoming a warning.
                            if (zhi0 == 0) throw new Exception(item.ItemName + "药品用法：按药量开，以整瓶为单位开药");
                            throw new Exception(item.ItemName + "，以整瓶为单位开药");
                        }
                    }
                }
                // Every line is stamped, including lines that skipped the quantity check.
                item.PrescriptTime = createDate;
                item.PrescribeDoctor = openDoctorID;
                item.PrescriptDept = RenneZa.His.Common.His.his.DepartmentIdInt;
            }
            try
            {
                await Renneza.Service.Client.ServiceRequestV2
               .Post("/his-zhuyuan/Doctor/SaveYiZhu2")
               .Json()
               .Add("list", zyPrescriptionDetails, true)
               .Add("zyNo", zyNo)
               .Add("autoSendMed", autoSendMed)
               .RequestAsync()
               ;
                result = true;
            }
            catch (Exception ex)
            {
                // The warning names the patient and carries the service error text; the method
                // then returns false.
                messager?.Warning("病人" + patientName + "的医嘱" + ex.Message);
            }
            return result;
        }
    }
}
