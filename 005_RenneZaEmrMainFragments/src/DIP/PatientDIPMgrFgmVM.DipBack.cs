/*
 * Adds the insurance rollback action to the record-management view model. It checks that a patient
 * with an upload id is selected and asks the user to confirm. It then loads hospital DIP
 * information, rolls back the upload by that id, marks the patient record as rolled back and
 * reloads the current list page. Errors before the record update and errors during it get
 * different messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Windows;
using BribeFen.TDataDriver;
using RenneZa.Api.V2;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Dip;
using RenneZa.His.Models.Model;
using System.Windows.Controls;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    /// <summary>
    /// 病案管理 查询
    /// </summary>
    public partial class PatientDIPMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// 医保回退
        /// </summary>
        public async void DipBack()
        {
            // Each guard shows an error and returns before any remote call, so nothing changes
            // without a valid selection.
            if (Patient == null)
            {
                ShowErrorMsg("请先选择病人", Common.Constant.IconType.Error);
                return;
            }

            // An empty UpdateId means the patient was never uploaded or was already cancelled, and
            // the rollback needs this id.
            if (string.IsNullOrEmpty(Patient.UpdateId))
            {
                ShowErrorMsg("该病人未医保上传或已经注销", Common.Constant.IconType.Error);
                return;
            }

            if (WdWinUtils.AskYesNo("确定要医保回退吗？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                // The DIP info is awaited first, and an exception here or in the rollback call
                // falls to the outer catch.
                await GetHospitalDipInfo();

                DipBack(Patient.UpdateId);

                try
                {
                    var dictionary = new Dictionary<string, object>
                    {
                        {"P_ID", Patient.Id},
                        {"EVENT_PT", "病案审核回退"},
                        {"EVENT_HAPPEN_TIME", DateTime.Now},
                        {"OPPERATE_RESULT", 0},
                        {"UP_TIME", DateTime.Now},
                        {"OP_USER", His.Common.His.his.UserId},
                    };
                    // The record is updated only after the rollback call returns, with
                    // UpdateStatus "2" and the rollback status text.
                    await DipPatientAutoApi.Update(
                        new DipPatient
                        {
                            Id = Patient.Id,
                            Status = "病案审核回退",
                            UpdateDate = DateTime.Now,
                            UpdateStatus = "2",
                            OpDate = DateTime.Now,
                            OpUserId = His.Common.His.his.UserId.ToString()
                        });
                    // This reloads the same page index so the list shows the new status.
                    LoadData(PageIndex);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    WdWinUtils.Alert($"您选择的病人DRG医保号：{Patient.UpdateId},该知识库已被DIP系统使用，医保回退失败！", "错误");
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("病广知识库获取失败。" + ex.Message, Common.Constant.IconType.Error);
            }
        }
    }
}
