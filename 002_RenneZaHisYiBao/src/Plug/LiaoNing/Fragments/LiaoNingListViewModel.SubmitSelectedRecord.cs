/*
 * Handlers for a Liaoning list view: setting selection flags on each patient row, sending a query
 * for the selected record and an upload for the selected patient through the HuaXinYbPlug
 * interface, and showing upload progress. Both submit handlers need SelectedRec to be set and read
 * Patient for the input. They differ on failure: the query lets exceptions propagate, while the
 * upload shows them as an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.His.YiBao.Service;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 设置选择状态
        /// </summary>
        /// <param name="obj"></param>
        private void ApplyPatientFlags(object obj)
        {
            // A null or empty PatientList returns at once, so no row's flag is touched.
            if (PatientList?.Any() != true)
            {
                return;
            }
            foreach (dynamic x in PatientList)
            {
                // obj is matched against string constants, so a null or any other value falls to
                // default and selects every row. "select" clears every row, and "selectAll"
                // inverts each row on its own, so a mixed list stays mixed.
                switch (obj)
                {
                    case "select":
                        x.选择 = false;
                        break;
                    case "selectAll":
                        x.选择 = !x.选择;
                        break;
                    default:
                        x.选择 = true;
                        break;
                }
            }
        }

        /// <summary>
        /// 查询选中记录
        /// </summary>
        /// <param name="obj"></param>
        private void SubmitSelectedRecord(object obj)
        {
            // Without a selected record there is no data date to send, so the user is told and
            // nothing is called.
            if (SelectedRec == null)
            {
                ShowErrorMsg("请先选择需要处理的数据！", IconType.Error);
                return;
            }
            try
            {
                var rec = SelectedRec;
                var patient = Patient;
                // Asks for the first page with up to 999 rows. The patient id comes from
                // Patient.zyh and data_date comes from the selected record's 日期.
                var input = new Dictionary<string, object>
                {
                    ["recode_no"] = "",
                    ["province_flag"] = null,
                    ["ptuser_id"] = patient.zyh,
                    ["page_num"] = 1,
                    ["row_num"] = 999,
                    ["start_date"] = null,
                    ["end_date"] = null,
                    ["max_doc_id"] = "",
                    ["med_flag"] = 1,
                    ["total_pay"] = null,
                    ["recode"] = "",
                    ["data_date"] = rec.日期,
                    ["item_id_list"] = null,
                    ["field_14"] = null,
                    ["field_15"] = null
                };
                ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface).Query3513(input);
            }
            catch (Exception ex)
            {
                // Rethrown, so any failure, including a NullReferenceException from a null
                // Patient, reaches the caller rather than a message box.
                throw;
            }
        }

        /// <summary>
        /// 定时上传
        /// </summary>
        /// <param name="obj"></param>
        private void SubmitSelectedPatient(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("请先选择需要处理的数据！", IconType.Error);
                return;
            }
            try
            {
                var rec = SelectedRec;
                var patient = Patient;
                var input = BuildUploadInput(patient, rec);
                // A cast failure here is caught below and shown like any query error.
                var plug = (HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface;
                plug.Query3603(input);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("定时上传" + ex.Message, IconType.Error);
            }
        }

        private void ShowLoadingProgress(int index, object rec1)
        {
            // index is zero-based, so index 0 displays item 1. If Loading is null, nothing is
            // shown.
            MgrPanelVm.Loading?.Show($"正在上传第{index + 1}个项目");
        }
    }
}
