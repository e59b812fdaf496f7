/*
 * Builds a dictionary from the first selected list item and a tracing code, saves it through
 * GzOrgYbApi.SaveTracingCode, then reports success and clears the selected record's upload state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        private async Task Upload(List<object> list, string Caption, dynamic rec, string tcode)
        {
            // A null or empty tcode makes the whole method a silent no-op.
            if (!string.IsNullOrEmpty(tcode))
            {
                // Only the first item whose SELECTED is true is uploaded; others are ignored.
                dynamic item = list.Find(m => ((dynamic)m).SELECTED);
                if (item == null)
                {
                    throw new Exception("调用他们的方法向医保上传 3505失败，请联系维护人员。");
                }
                var data = new Dictionary<string, object>();
                data.Add("WZHY", 0);
                // A fresh Snowflake id is generated on every call.
                data.Add("DCH", SnowflakeTool.NextId());
                data.Add("DCOMPANY", RenneZa.His.Common.His.his.HospitalCode);
                data.Add("DWAIT_FENCE", item.WAIT_FENCE);
                data.Add("MID", item.ID);
                data.Add("DWEATHER", item.WEATHER);
                data.Add("TIME_FENCE", item.TIME_FENCE);
                data.Add("MBACK_MONEY", -1);
                data.Add("WAIT_TIME", item.WAIT_TIME);
                data.Add("TRCODE", tcode);
                data.Add("SOURCE", item.SOURCE);
                data.Add("DTYPE", item.DTYPE);
                data.Add(StringTable.StringLookup.Lookup(379206), StringTable.StringLookup.Lookup(452960));
                // FLAG carries rec.ID only when Caption matches the looked-up string; otherwise it
                // is null.
                data.Add("FLAG", StringTable.StringLookup.Lookup(804).Equals(Caption) ? rec.ID : null);

                // If the save throws, the success message and state reset below are skipped.
                await GzOrgYbApi.SaveTracingCode(data, Caption);
                ShowSuccessMsg("上传数据成功。");
                ((dynamic)this.SelectedRec).UPLOAD_STATE = null;
                // Reassigns the same record so it passes through the SelectedRec setter again
                // after UPLOAD_STATE changes.
                this.SelectedRec = this.SelectedRec;
            }
        }
    }
}
