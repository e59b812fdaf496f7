/*
 * Creates a lab order for the selected check item and prints its label report. The selected row's
 * apply number is posted to the CreateOrder service, and the returned order code and print type
 * are each resolved through HisUtils.GetPrint. These become report parameters, together with any
 * lab images built from the returned apply projects, and the report named in the response is then
 * printed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Utils;

namespace RenneZa.His.YiJi.Fragments.LIS
{
    public partial class LisViewModel : ListViewModel<object>
    {
        public async Task CreateOrder()
        {
            Loading?.Show();
            try
            {
                //获取选中项
                dynamic selected = this.SelectedCheck;
                // Only a row with Status 7 or 8 goes on; a null selection or any other status
                // returns silently.
                if (selected == null || selected.Status != 7 && selected.Status != 8)
                    return;
                dynamic applyNo = selected.ApplyNo;
                if (string.IsNullOrEmpty(applyNo))
                {
                    WdWinUtils.Alert("未找到对应检验项目", "提示");
                    return;
                }
                ResponseEntityV2 result = await ServiceRequestV2.Post("CreateOrder").Add("nodeorder", (object)applyNo).RequestAsync();
                dynamic sampleTubeCode = await HisUtils.GetPrint(result.One<string>("OrderCode"));
                dynamic printTypeName = await HisUtils.GetPrint(result.One<string>("PrintType"));
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("applyCode", applyNo);
                param.Add("sampleTubeCode", sampleTubeCode);
                param.Add("printTypeName", printTypeName);
                dynamic applyProject = result.List<ApplyProject>("ApplyProject");
                dynamic images = LisImageUtils.GetImages(applyProject);
                Dictionary<string, object> param2 = new Dictionary<string, object>();
                // labPrint is added only when images were found, so otherwise param2 reaches the
                // print call empty.
                if (images.Items.Count > 0)
                {
                    param2.Add("labPrint", images);
                }
                dynamic reportName = result.One<string>("ReportName");
                await ReportHelper.PrintAsync(reportName, param, true, null, null, param2);
            }
            catch (Exception ex)
            {
                // Any failure in the request or printing is shown as a warning rather than
                // rethrown.
                Messager?.Warning(ex.Message);
            }
            finally
            {
                // Runs on every exit path, including the early returns, so the indicator shown
                // above is always hidden.
                Loading?.Hide();
            }
        }
    }
}
