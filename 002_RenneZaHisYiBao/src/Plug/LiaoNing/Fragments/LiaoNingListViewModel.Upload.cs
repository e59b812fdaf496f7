/*
 * Uploads drug-circulation reports for one patient or for every patient in the list, using the
 * shared DoDrugCirculateReportAsync helper. Patient, record and selection state comes from the
 * view model (PatientList, Patient, RecList, SelectedRec). Each result code is written back to the
 * patient's INFO. Errors, including the validation ones thrown here, are turned into an error
 * message, and the loading panel is hidden whatever the outcome.
 */
namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using RenneZa.Common;
    using RenneZa.Common.Constant;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Model;
    using RenneZa.Emr.Models;
    using RenneZa.His.Common;
    using RenneZa.His.Models;
    using RenneZa.His.YiBao.Fragments;

    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public async Task Upload(object param)
        {
            try
            {
                // With "All", every non-null entry of PatientList is processed in turn. Any other
                // value works only on the currently selected Patient.
                if ("All".Equals(param))
                {

                    var patientlist = this.PatientList?.FindAll(o => o != null);
                    if (patientlist == null || !patientlist.Any())
                    {
                        throw new Exception("暂无患者");
                    }

                    foreach (dynamic p in patientlist)
                    {
                        // Each patient is selected and its records are awaited from
                        // LoadRecListAsync before RecList is read, so the list is read only after
                        // that patient's load has completed.
                        this.SelectPatient(p, StringTable.StringLookup.Lookup(219390));
                        await this.LoadRecListAsync(p);

                        List<object> recList = this.RecList;
                        if (recList == null || !recList.Any())
                        {
                            // A patient with no records is skipped silently and its INFO is left
                            // unchanged.
                            continue;
                        }

                        this.MgrPanelVm.Loading?.Show("正在上传");
                        // 不登记住院进行上传
                        int rs = await this.DoDrugCirculateReportAsync(p.Patient, recList, this.OnlyUploadBindingTRC, new Action<int, object>((i, o) =>
                        {
                            // A negative code writes the callback's message to INFO, but once the
                            // call returns INFO is set to rs.
                            if (i < 0)
                            {
                                p.INFO = o.ToString();
                            }
                        }));

                        p.INFO = rs.ToString();
                    }

                }
                else
                {

                    if (this.Patient == null) throw new Exception("您未选择患者");

                    List<object> recList = this.RecList;

                    // 按照时间节点上传报表
                    if ("time".Equals(param) || "upload".Equals(param))
                    {
                        if (this.SelectedRec != null)
                        {
                            // 按时间节点从第一张开始上传
                            if ("time".Equals(param))
                            {
                                // "time" resets AUDITCODE to 0 before the upload.
                                this.SelectedRec.AUDITCODE = 0;
                            }
                            recList = new List<object>();
                            recList.Add(this.SelectedRec);
                        }
                        else
                        {
                            // With no selected record the list becomes null, which leads to the
                            // "no report" exception below.
                            recList = null;
                        }
                    }

                    if (recList == null || !recList.Any())
                    {
                        throw new Exception("暂无报告需要上传");
                    }

                    this.MgrPanelVm.Loading?.Show("正在上传");
                    await Task.Delay(500);
                    // 不登记住院进行上传
                    int rs = await this.DoDrugCirculateReportAsync(this.Patient.Patient, recList, this.OnlyUploadBindingTRC, new Action<int, object>((i, o) =>
                    {
                        if (i < 0)
                        {
                            this.Patient.INFO = o.ToString();
                        }
                    }));

                    this.Patient.INFO = rs.ToString();
                }

                this.ShowInfoMsg("操作完成");
            }
            catch (Exception e)
            {
                // Every failure, including no patient or no records, ends here and shows the
                // message with its stack trace.
                this.ShowErrorMsg("上传药品流通出错！" + e.Message + "\r\n" + e.StackTrace);
            }
            finally
            {
                // Hidden in finally, so the loading panel also closes after an early throw.
                this.MgrPanelVm.Loading?.Hide();
            }
        }




    }
}
