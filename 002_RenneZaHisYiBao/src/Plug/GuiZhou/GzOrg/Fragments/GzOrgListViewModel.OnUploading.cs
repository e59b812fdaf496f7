/*
 * Runs the upload command for the selected record: shows a loading indicator, builds parameters,
 * reloads the current page, and reports any failure as an error message.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using RenneZa.Emr.Models;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : RenneZa.Common.Fragments.ListViewModel<object>
    {
        public async void OnUploading()
        {
            try
            {
                // Throwing here sends the no-selection case through the same error message and
                // Hide path.
                if (SelectedRec == null)
                {
                    throw new Exception("请先选中一条处方");
                }
                Loading?.Show("正在上传");
                await System.Threading.Tasks.Task.Delay(500);
                // Rec is read through dynamic, so a selected item without that member throws at
                // runtime and is reported below.
                var param = new Dictionary<string, object>
                {
                    ["Rec"] = ((dynamic)SelectedRec).Rec,
                    ["模拟"] = "模拟",
                };
                await ListPatient(PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("异常：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
