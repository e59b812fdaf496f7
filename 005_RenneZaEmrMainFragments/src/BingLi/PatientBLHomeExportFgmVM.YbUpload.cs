using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Insurance upload: each checked row's front page goes to its insurer (UploadN041), one after
        /// the other; the failures are collected and shown, then the list is reloaded. The row carries the
        /// patient's code, its upload status record's id (empty before the first upload) and its insurer's
        /// id under the keys below.
        /// </summary>
        private async void OnYbUploadCommand(object obj)
        {
            var rows = GetSelectItems<object>();
            if (rows.Count == 0)
            {
                ShowErrorMsg("请选择需要上传的病人", IconType.Warning);
                return;
            }
            string errMsg = "";
            int count = 0;
            for (int i = 0; i < rows.Count; i++)
            {
                var row = (IDictionary<string, object>)rows[i];
                string patientCode = DicKit.GetString(row, YbUploadPatientCodeField);
                Loading?.Show($"正在上传第{i + 1}/{rows.Count}个病人...");
                try
                {
                    await UploadN041(patientCode, DicKit.GetString(row, YbUploadIdField), DicKit.GetString(row, YbUploadYbIdField));
                    count++;
                }
                catch (Exception ex)
                {
                    errMsg += $"{patientCode}：{ex.Message}\r\n";
                }
            }
            Loading?.Hide();
            if (count == rows.Count)
            {
                ShowSuccessMsg($"上传成功{count}个病人");
            }
            else
            {
                WdWinUtils.Alert($"{rows.Count}个病人中有{rows.Count - count}个上传失败。\r\n" + errMsg, "提示");
            }
            LoadData(PageIndex);
        }

        /// <summary>Row keys of the insurance upload: the patient's code, the upload status id, the insurer's id.</summary>
        private const string YbUploadPatientCodeField = "patient_code", YbUploadIdField = "upload_id", YbUploadYbIdField = "yb_id";

        /// <summary>
        /// The settle-list record of a listed patient for the DIP upload: the insurance settlement's
        /// whole information of the patient's stay.
        /// </summary>
        private async Task<dynamic> GetDipUploadData(object registerId)
        {
            return await ZyRegisterInfoApi.GetYBSettleAllInfo(RenneZa.His.Common.His.his.HospitalCode, registerId?.ToString());
        }

        /// <summary>
        /// Copies the patient's N41 cost record (every field the server sends) into the record being built.
        /// </summary>
        private static async Task BuildN041CostV2(string patientCode, IDictionary<string, object> detail)
        {
            var costMap = await ZyPrescriptionDetailApi.FindPatientN41CostMap(RenneZa.His.Common.His.his.HospitalCode, patientCode);
            if (costMap is IDictionary<string, object> values)
            {
                foreach (var pair in values)
                {
                    detail[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>
        /// Writes the name of a code into the record's name field: the entry of the base dictionary whose
        /// group is the code field (the name field without its "mc" ending). A code with no entry is
        /// written as it is.
        /// </summary>
        private static void SetDictName(object code, string nameField, dynamic record)
        {
            string group = nameField.EndsWith("mc") ? nameField.Substring(0, nameField.Length - 2) : nameField;
            string id = code?.ToString();
            var entry = HisLocalCacheUtil.LoadBaseDict(group)?.FirstOrDefault(d => d.Id == id || d.Code == id);
            ((IDictionary<string, object>)record)[nameField] = entry != null ? entry.Name : id;
        }
    }
}
