using System;
using System.Collections.Generic;
using System.Dynamic;
using BribeFen.TDataDriver;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.BribeFen;
using RenneZa.Common.Constant;
using System.Linq;

namespace RenneZa.Emr.Main.Fragments.DIP
{
    public partial class PatientDIPMgrFgmVM : ListViewModel<Object>
    {
#if false // another version's import and editor: the bodies of lambdas lifted out of their methods (captured fgm, dialog, isImporting), written against a list of another shape and a WinForms message card (WdMessageCard, RenneZaLanguage, PatientDipInfoVM) the program lacks; nothing calls them, the program's import and edit are ImportHisPatient (.2) and DivergeManulImport (.5)
        private async void ImportPatient(dynamic obj)
        {
            // ImportPatient is async void and can be invoked again while it awaits, so this flag
            // rejects a second batch until the finally block clears it.
            if (this.isImporting)
            {
                this.fgm.Model.ShowErrorMsg("病历正在导入中......", IconType.Warning);
                return;
            }
            try
            {
                this.isImporting = true;
                // Only records whose isChecked is exactly true are imported.
                var patientList = this.fgm.Model.PatientList?.FindAll((item) => ((dynamic)item).isChecked == true);
                if (patientList == null || patientList.Count == 0)
                {
                    this.fgm.Model.ShowErrorMsg("请选择病历再进行导入", IconType.Warning);
                    return;
                }
                List<IDictionary<string, object>> rows = new List<IDictionary<string, object>>();
                foreach (dynamic patient in patientList)
                {
                    IDictionary<string, object> row = await this.fgm.Model.GetPatientInfo(patient.intPatNo);
                    // These assignments overwrite any same-named keys returned by GetPatientInfo.
                    row["PatNo"] = patient.intPatNo;
                    row["CaseHIID"] = patient.strCaseHIID;
                    row["CheckUpNo"] = patient.strCheckUpNo;
                    row["FrontPageFileName"] = patient.imgFile?.GetValue("strFileName");
                    row["PatName"] = patient.strPatItem;
                    row["CurrentFileName"] = patient.currentDrgFile?.GetValue("strFileName");
                    row["DeptName"] = patient.strDeptName;
                    row["Patient"] = patient.intPatient;

                    Dictionary<string, object> rowSimple = new Dictionary<string, object>();
                    foreach (var item in row)
                    {
                        // Each value whose text followed by "|" occurs in this list is stored as
                        // ""; a null value formats as "|" and so also becomes "", while every
                        // other value is copied as is.
                        if ("hscp|fmd|fz|".Contains($"{row[item.Key]}|") )
                        {
                            rowSimple[item.Key] = "";
                        }
                        else
                        {
                            rowSimple[item.Key] = item.Value;
                        }

                    }
                    rows.Add(rowSimple);
                }



                // The count is shown, the dialog closed and the current page reloaded only after
                // the whole batch imports.
                await this.ImportPatient(rows);
                WdWinUtils.Alert($"共导入{rows.Count}个病历!", "提示");
                dialog.ResultOk();
                this.LoadData(this.PageIndex);

            }
            catch (Exception ex)
            {
                WdWinUtils.Alert("DIP病历导出失败：" + ex.Message, "提示");
            }
            finally
            {
                this.isImporting = false;
            }


        }
        private void updateEditInfo(dynamic obj)
        {
            // A null obj or intPatient opens no dialog.
            var intPatient = obj?.intPatient;
            if(intPatient != null)
            {
                long patientId = Convert.ToInt64(intPatient);

                EditPatientDipFgm fgm = new EditPatientDipFgm();
                // Subscribed before ActiveViewModel so that errors raised during activation are
                // shown as warnings.
                fgm.OnFgmActiveViewModelChanged += (err) => {
                    if (err is Exception ex)
                    {
                        fgm.Model.ShowErrorMsg(ex.Message, IconType.Warning);
                    }
                };
                fgm.ActiveViewModel(new PatientDipInfoVM()
                {
                    PatientId = patientId
                });
                var dlgEdit = new WdMessageCard(fgm, RenneZaLanguage.W("编辑DIP病历信息"), DateTime.Now, RenneZaLanguage.W("人员确认"),null, "/His.Entity.Extend;;component/Images/gtk-edit.png", Crownwood.DotNetMagic.Common.SizeMode.Normal);
                fgm.dialog = dlgEdit;
                dlgEdit.ShowDialogInCenterScreen();
            }
        }
#endif
    }
}
