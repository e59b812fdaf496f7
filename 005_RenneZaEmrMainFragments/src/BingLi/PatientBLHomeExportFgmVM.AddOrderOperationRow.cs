/*
 * Turns one imported operation record into a dictionary row and appends it to the
 * dat_order_operation_drgs list, looking up the operator's key in userMap by name and numbering
 * rows with the orderId field.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        private void AddOrderOperationRow(dynamic s)
        {
            // The operator key stays empty when no userMap value equals the operator name; the
            // first matching entry wins.
            string zjhm = "";
            foreach (var pair in userMap)
            {
                if (string.Equals(pair.Value, s.operator_name))
                {
                    zjhm = pair.Key.ToString();
                    break;
                }
            }
            // A null or empty operation name or code falls back to the matching his_ value.
            var operationName = string.IsNullOrEmpty(s.operation_name) ? s.his_operation_name : s.operation_name;
            var operationCode = string.IsNullOrEmpty(s.operation_code) ? s.his_operation_code : s.operation_code;
            var row = new Dictionary<string, object>();
            row.Add("id", id);
            row.Add("operation_code", operationCode);
            row.Add("operation_name", operationName);
            row.Add("data_source", "import");
            row.Add("operation_level", "");
            row.Add("operation_date", s.operation_date);
            // Post-increment, so this row takes the current orderId and the next call gets one
            // more, e.g. 3 then 4.
            row.Add("order_id", orderId++);
            row.Add("incision_level", s.incision_level);
            row.Add("anesthesia_type", s.anesthesia_type);
            row.Add("anesthesia_doctor", "");
            // All four time fields reuse dat_time.
            row.Add("start_time", s.dat_time);
            row.Add("end_time", s.dat_time);
            row.Add("dat_time", s.dat_time);
            row.Add("operator", zjhm);
            row.Add("operator_name", s.operator_name);
            row.Add("hospitalized_id", s.hospitalized_id);
            row.Add("first_assistant", "");
            row.Add("second_assistant", "");
            row.Add("first_assistant_name", "");
            row.Add("second_assistant_name", "");
            row.Add("patient_id", s.patient_id);
            row.Add("his_operation_code", s.his_operation_code);
            row.Add("create_time", s.dat_time);
            row.Add("update_time", s.dat_time);
            dat_order_operation_drgs.Add(row);
        }
    }
}
