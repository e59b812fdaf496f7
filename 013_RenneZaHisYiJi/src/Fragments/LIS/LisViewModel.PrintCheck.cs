/*
 * Prints a lab check-item report for the selected check. It shows the loading indicator and builds
 * name, sex and age text from the patient record, whose fields depend on MzZyFlag. It then joins
 * the result ids of every check that shares the selected CheckType into a comma list and passes
 * these as parameters to ReportHelper.PrintAsync. Any exception is swallowed, and the indicator is
 * hidden in finally, even on an early return.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;

namespace RenneZa.His.YiJi.Fragments.LIS
{
    public partial class LisViewModel : ListViewModel<Object>
    {


        public async void PrintCheck()
        {
            try
            {
                if (Loading != null)
                {
                    Loading.Show();
                }
                string reportName = ReportHelper.LAB_CHECK_ITEM_REPORT;
                dynamic item = SelectedCheck;
                if ((PatientInfo == null) || (item == null))
                {
                    // Returning here still runs the finally block, so the loading indicator is
                    // hidden.
                    return;
                }
                string xm = "";
                string xb = "";
                int nl = 0;
                string nldw = "";
                if (MzZyFlag)
                {
                    xm = PatientInfo.brxm;
                    xb = PatientInfo.brxb;
                    // Age takes the first positive value of csrq, then yl, falling back to nl,
                    // with units 岁, 月 and 天; for example, csrq 0 and yl 5 gives "5月".
                    if (PatientInfo.csrq > 0)
                    {
                        nl = PatientInfo.csrq;
                        nldw = "岁";
                    }
                    else
                    {
                        if (PatientInfo.yl > 0)
                        {
                            nl = PatientInfo.yl;
                            nldw = "月";
                        }
                        else
                        {
                            nl = PatientInfo.nl;
                            nldw = "天";
                        }
                    }
                }
                else
                {
                    xm = PatientInfo.name;
                    xb = PatientInfo.sex;
                    nl = PatientInfo.age;
                    nldw = PatientInfo.dlzt;
                    // A dlzt of "1" maps to 岁 and "2" maps to 月; any other value, including null,
                    // maps to 天.
                    nldw = nldw == "1" ? "岁" : nldw == "2" ? "月" : "天";
                }
                StringBuilder rfids = new StringBuilder();
                // Every check with the same CheckType adds its IdCheckResult, so ids "a" and "b"
                // become "a,b," before trimming.
                CheckList.FindAll(x => x.CheckType == item.CheckType).ForEach(it =>
                {
                    rfids.Append((string)it.IdCheckResult).Append(',');
                });
                // Drops the trailing comma; if nothing matched, Length would go to -1 and throw,
                // which the empty catch absorbs without printing.
                rfids.Length--;
                Dictionary<string, object> param = new Dictionary<string, object>{
                    {"brxm", xm},
                    {"xb", xb },
                    { "txm", SelectedCheck.CheckType},
                    { "nl", nl + nldw},
                    {"sm", rfids.ToString() },
                    {"fzzb" , HisUtils.GetFzzb(PatientInfo.fzzb?.ToString()) }
                };
                // The patient key depends on the mode: brid from the selected check when MzZyFlag
                // is set, otherwise yzbm sent as brch.
                if (MzZyFlag)
                {
                    param.Add("brid", item?.brid);
                }
                else
                {
                    param.Add("brch", PatientInfo.yzbm);
                }
                await ReportHelper.PrintAsync(reportName, param);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (Loading != null)
                {
                    Loading.Hide();
                }
            }
        }

    }


}
