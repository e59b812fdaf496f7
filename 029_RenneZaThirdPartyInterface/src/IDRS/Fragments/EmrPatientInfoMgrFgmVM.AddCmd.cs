/*
 * Handles adding and deleting records in a paged patient-info list. Adding needs a selected
 * Patient, gathers fields in a modal edit dialog, stamps hospital, operator and time, then inserts
 * or updates through the auto API and reloads the current page. Deleting removes an upload when
 * given "uploadfile", otherwise deletes the selected Patient and reloads.
 */
using System;
using System.Text;
using System.Windows;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Interface.IDRS.Fragments;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.Common.Util;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public partial class EmrPatientInfoMgrFgmVM : ListViewModel<dynamic>
    {
        #region Commands

        /// <summary>
        /// 新增
        /// </summary>
        public async void AddCmd()
        {
            if (Patient == null)
            {
                ShowErrorMsg("请先选择患者", IconType.Error);
                return;
            }

            try
            {
                EditEmrPatientInfoFgm fgm = new EditEmrPatientInfoFgm();
                fgm.Model.SetPatient(Patient);
                // Both false and null (the dialog closed without confirming) end here without
                // saving.
                if (new FragmentDialogWindow(fgm).ShowDialog() != true)
                {
                    return;
                }

                ThirdIdrsEmrPatientInfo item = DbDataConvert.ParseCamelCase<ThirdIdrsEmrPatientInfo>(fgm.Model.GetData());
                // The key comes from the selected Patient: no Id means an insert with a new
                // snowflake id, otherwise the same record is updated.
                item.Id = Patient.Id;
                item.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                item.OperatorId = RenneZa.His.Common.His.his.DoctorId.ToString();
                item.OperationTime = DateTime.Now;
                if (item.Id == null)
                {
                    item.Id = SnowflakeTool.NextId().ToString();
                    await ThirdIdrsEmrPatientInfoAutoApi.Insert(item);
                }
                else
                {
                    await ThirdIdrsEmrPatientInfoAutoApi.Update(item);
                }

                ShowSuccessMsg("成功！");
                await LoadData(PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("保存失败:" + ex.Message, IconType.Error);
            }
            finally
            {
                // Runs on success, failure and cancel alike; the null check covers an unset
                // Loading.
                Loading?.Hide();
            }
        }

        public async void DeleteCmd(object obj)
        {
            // This check comes before the Patient check, so an upload can be deleted with no
            // Patient selected.
            if ("uploadfile".Equals(obj))
            {
                DeleteUpload();
                return;
            }

            if (Patient == null)
            {
                ShowErrorMsg("请选择一个患者", IconType.Error);
                return;
            }

            await Delete(Patient);
            await LoadData(PageIndex);
            
        }
        #endregion
    }
}
