/*
 * Handles the export commands and the export-settings dialog of a patient record home-page list
 * view model. DoAction uses the command name or the current CsvStyle to pick a path. It either
 * hands off to the PDF builders or the HQMS and TCM builders, or runs a CSV export: ask for a
 * path, build the lines, write them in GB2312, then store the hospital name and default address.
 * EditSettingsDialog edits the hospital name and two institution codes, saves them as one JSON
 * system parameter, and mirrors that value in the in-memory parameter table. Both methods share
 * HospName, which also forms part of the suggested CSV file name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {

        /// <summary>
        /// obj is compared as a string with the two PDF button names. Any other value, including
        /// null, falls through to the CsvStyle checks, so every other command is routed by the
        /// currently selected style.
        /// </summary>
        private async void DoAction(object obj)
        {
            if ("btnExportPDF".Equals(obj))
            {
                this.ExportPdf();
            }
            else if ("btnExportHZPDF".Equals(obj))
            {
                await this.ExportCasePdf();
            }
            // 如果是有患者结构化数据格式，就连带导出住院首页信息
            else if ("relation".Equals(this.CsvStyle) || "one_hot".Equals(this.CsvStyle))
            {
                await this.BuildHQMSCh();
            }
            else if ("tcm_msyzfyxx".Equals(this.CsvStyle))
            {
                await this.BuildTCMMSYiZhuCh();
            }
            else
            {
                // Only the CSV path is wrapped. The finally hides Loading on each way out of it: a
                // cancelled dialog, an empty result, or an exception. The branches above run
                // without this finally and without the catch below.
                try
                {
                    try
                    {
                        //保存文件
                        string initialFileName = this.GetCsvTableName(this.CsvStyle) + "_" + this.HospName + "_";
                        // For month-range exports, the table name and hospital prefix are replaced
                        // entirely by a date-range name.
                        if ("relationByMonth".Equals(this.CsvStyle))
                        {
                            // Begin and End are nullable, so a missing date leaves its slot empty.
                            // Only Begin's year is used. For example, Begin in month 3 and End in
                            // month 5 give Begin's year followed by "年3月到5月".
                            initialFileName = string.Format("{0}年{1}月到{2}月", this.Begin?.Year, this.Begin?.Month
                                , this.End?.Month);
                        }
                        System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog
                        {
                            FileName = initialFileName,
                            FilterIndex = 1,
                            DefaultExt = ".csv",
                            AddExtension = true,
                            RestoreDirectory = true,
                            Filter = "CSV文件(*.csv)|*.csv"
                        };
                        // Closing or cancelling the dialog builds nothing. The finally still hides
                        // Loading.
                        if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            string csvFilePath = saveFileDialog.FileName;

                            // The list starts empty, so a style that matches no builder below
                            // reaches the Count check and nothing is written.
                            var lines = new List<string>();
                            if ("obstetrics".Equals(this.CsvStyle))
                            {
                                if (this.BatchDays > 0)
                                { 
                                    // The async lambda assigns the captured lines variable. If
                                    // ExportByPage invokes it more than once, each call replaces
                                    // the list rather than appending to it, so lines holds the
                                    // result of the last invocation.
                                    await this.ExportByPage(async () =>
                                    {
                                        lines = await this.BuildN041Data(false);
                                    });
                                }
                                else
                                { 
                                    lines = await this.BuildN041Data(false);
                                }
                            }
                            else if ("neonate".Equals(this.CsvStyle))
                            {
                                if (this.BatchDays > 0)
                                {
                                    await this.ExportByPage(async () =>
                                    {
                                        lines = await this.BuildN042Data();
                                    });
                                }
                                else
                                { 
                                    lines = await this.BuildN042Data();
                                }
                            }
                            else if ("case_home".Equals(this.CsvStyle))
                            {
                                if (this.BatchDays > 0)
                                {
                                    await this.ExportByPage(async () =>
                                    {
                                        lines = await this.BuildN043Data();
                                    });
                                }
                                else
                                { 
                                    lines = await this.BuildN043Data();
                                }
                            }
                            else if ("relationByMonth".Equals(this.CsvStyle))
                            {
                                if (this.BatchDays > 0)
                                {
                                    await this.ExportByPage(async () =>
                                    {
                                        lines = await this.BuildHQMS();
                                    });
                                }
                                else
                                { 
                                    lines = await this.BuildHQMS();
                                }
                            }

                            // This second chain maps the "child" and "inpatient" styles onto the
                            // same builders used for "neonate" and "case_home" above.
                            if ("obstetrics".Equals(this.CsvStyle))
                            {
                                if (this.BatchDays > 0)
                                {
                                    await this.ExportByPage(async () =>
                                    {
                                        lines = await this.BuildN041Data(false);
                                    });
                                }
                                else
                                {
                                    lines = await this.BuildN041Data(false);
                                }
                            }
                            else if ("child".Equals(this.CsvStyle))
                            {
                                if (this.BatchDays > 0)
                                {
                                    await this.ExportByPage(async () =>
                                    {
                                        lines = await this.BuildN042Data();
                                    });
                                }
                                else
                                {
                                    lines = await this.BuildN042Data();
                                }
                            }
                            else if ("inpatient".Equals(this.CsvStyle))
                            {
                                if (this.BatchDays > 0)
                                {
                                    await this.ExportByPage(async () =>
                                    {
                                        lines = await this.BuildN043Data();
                                    });
                                }
                                else
                                {
                                    lines = await this.BuildN043Data();
                                }
                            }

                            // An empty result ends the export silently: no file, no alert, and the
                            // hospital name and address are not stored.
                            if (lines.Count == 0)
                            {
                                return;
                            }
                            // WriteAllLines creates or overwrites the chosen file. Lines are
                            // encoded as GB2312, so the Chinese headers and values are written in
                            // that code page rather than UTF-8.
                            System.IO.File.WriteAllLines(csvFilePath, lines, Encoding.GetEncoding("GB2312"));

                            WdWinUtils.Alert("导出成功，请查看：" + csvFilePath, "提示");

                            // 保存关联医院默认地址信息
                            HisConfiguration.SetConfig(_HospitalName, this.HospName);
                            // These values are stored only after a file was actually written. A
                            // failed or empty export keeps the previously saved hospital name and
                            // address.
                            HisConfiguration.SetConfig(_DefaultAddress, this.DefaultAddress);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The patient name, when set, is put in brackets between the fixed prefix
                        // and the exception message, so the alert shows which record the export
                        // failed on.
                        string intro = "";
                        if (!string.IsNullOrEmpty(this.ExportPatientName))
                        {
                            intro = "【" + this.ExportPatientName + "】";
                        }
                        WdWinUtils.Alert("导出发生异常！" + intro + "：" + ex.Message, "提示");
                        // The name is cleared after reporting so it cannot prefix a later,
                        // unrelated error.
                        this.ExportPatientName = "";
                    }
                }
                finally
                {
                    this.Loading?.Hide();
                }
            }

        }

        /// <summary>
        /// Being async void, this method reports every failure through its own catch. An exception
        /// from the dialog or from the save shows an error message instead of escaping.
        /// </summary>
        private async void EditSettingsDialog(object obj)
        {
            try
            {
                // The dialog's model is prefilled from the current properties, so the user edits
                // the values now in use.
                EditHomeSettingsFgm fgm = new EditHomeSettingsFgm();
                fgm.Model.username = this.HospName;
                fgm.Model.WJWID = this.WJWID;
                fgm.Model.YLJGID = this.YLJGID;

                FragmentDialogWindow dialog = new FragmentDialogWindow(fgm, null);
                var res = dialog.ShowDialog();
                // ShowDialog returns a nullable bool. Only true applies the edits; false or null
                // leaves HospName, WJWID and YLJGID unchanged.
                if (res == true)
                {
                    this.HospName = fgm.Model.username;
                    this.WJWID = fgm.Model.WJWID;
                    this.YLJGID = fgm.Model.YLJGID;

                    // 保存动态参数
                    Dictionary<string, object> paraValue = new Dictionary<string, object>();
                    // 医疗机构名称
                    paraValue.Add("HospName", this.HospName);
                    // 医疗机构内部卫生机构代码
                    paraValue.Add("wjwId", this.WJWID);
                    // 医疗机构机构行政代码
                    paraValue.Add("YLJGID", this.YLJGID);

                    // Produces one JSON object with the keys "HospName", "wjwId" and "YLJGID".
                    // Code that reads this parameter must use these exact key spellings.
                    string paraValueString = JsonConvert.SerializeObject(paraValue);

                    // The parameter is saved under the fixed id and the current hospital code. It
                    // is awaited before the cache update, so a failed save jumps to the catch and
                    // leaves the in-memory value untouched.
                    await RenneZa.Api.V2.His.Api.GyParameterApi.Save(new RenneZa.His.Models.Db.GyParameter()
                    {
                        Id = HisSysParam.SYS_PA_100353,
                        HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                        SysName = "首页数据导出",
                        SysValue = paraValueString,
                        SysExplain = "首页导出DLL，json格式首页参数"
                    });

                    // The in-memory table is keyed by the id's string form. Updating it lets later
                    // readers of SysParam see the new JSON without reloading parameters.
                    RenneZa.His.Common.His.his.SysParam[HisSysParam.SYS_PA_100353.ToString()] = paraValueString;
                }

                // This call sits after the if block, so it runs whether or not the dialog was
                // confirmed.
                this.ShowSuccessMsg("保存成功");
            }
            catch (Exception ex)
            {
                ShowErrorMsg($"发生异常！{ex.Message}", IconType.Error);
            }
        }
    }
}
