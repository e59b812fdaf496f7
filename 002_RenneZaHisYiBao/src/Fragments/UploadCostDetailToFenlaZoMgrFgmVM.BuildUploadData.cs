/*
 * Picks which loader builds the cost-detail upload dictionary by comparing the current upload
 * record's ServiceId against a fixed set of ServiceIds constants. Each match awaits one loader,
 * passing the instance fields patient and up, so both must be set before BuildUploadData runs. An
 * unrecognised ServiceId produces null instead of an exception.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using System.Windows;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : RenneZa.Common.Fragments.ListViewModel<object>, IYbProcessMessage
    {
        /// <summary>
        /// 按上传记录的业务类型生成费用明细上传数据。
        /// </summary>
        private async Task<Dictionary<string, object>> BuildUploadData()
        {
            // Every branch below assigns data, including the final else, so the variable is
            // definitely assigned at the return.
            Dictionary<string, object> data;

            // The checks run in order and the first match wins, so each ServiceId should appear
            // once in this chain.
            if (ServiceIds.MzSfjs.Equals(up.ServiceId))
            {
                // The ServiceIds values checked in this chain come in pairs, and each pair maps to
                // a loader with First in its name and one without, such as LoadDataFirstImpl and
                // LoadDataImpl here.
                data = await LoadDataFirstImpl(this.patient, up);
            }
            else if (ServiceIds.MzJs.Equals(up.ServiceId))
            {
                data = await LoadDataImpl(this.patient, up);
            }
            else if (ServiceIds.MzSfjsTs.Equals(up.ServiceId))
            {
                data = await LoadDataFirstTsImpl(this.patient, up);
            }
            else if (ServiceIds.MzJsTs.Equals(up.ServiceId))
            {
                data = await LoadDataTsImpl(this.patient, up);
            }
            else if (ServiceIds.MzSfjsJz.Equals(up.ServiceId))
            {
                data = await LoadDataFirstJzImpl(this.patient, up);
            }
            else if (ServiceIds.MzJsJz.Equals(up.ServiceId))
            {
                data = await LoadDataJzImpl(this.patient, up);
            }
            else if (ServiceIds.ZySjjs.Equals(up.ServiceId))
            {
                // The Zy-prefixed ids follow the same pairing, where each Sjjs id maps to a loader
                // with First in its name and each Js id to one without.
                data = await LoadDataZyFirstImpl(this.patient, up);
            }
            else if (ServiceIds.ZyJs.Equals(up.ServiceId))
            {
                data = await LoadDataZyImpl(this.patient, up);
            }
            else if (ServiceIds.ZySjjsJz.Equals(up.ServiceId))
            {
                data = await LoadDataZyJzFirstImpl(this.patient, up);
            }
            else if (ServiceIds.ZyJsJz.Equals(up.ServiceId))
            {
                data = await LoadDataZyJzImpl(this.patient, up);
            }
            else if (ServiceIds.ZySjjsWc.Equals(up.ServiceId))
            {
                data = await LoadDataZyWcFirstImpl(this.patient, up);
            }
            else if (ServiceIds.ZyJsWc.Equals(up.ServiceId))
            {
                data = await LoadDataZyWcImpl(this.patient, up);
            }
            else if (ServiceIds.ZySjjsTs.Equals(up.ServiceId))
            {
                data = await LoadDataZyTsFirstImpl(this.patient, up);
            }
            else if (ServiceIds.ZyJsTs.Equals(up.ServiceId))
            {
                data = await LoadDataZyTsImpl(this.patient, up);
            }
            else if (ServiceIds.ZySjjsTscy.Equals(up.ServiceId))
            {
                data = await LoadDataZyTscyFirstImpl(this.patient, up);
            }
            else if (ServiceIds.ZyJsTscy.Equals(up.ServiceId))
            {
                data = await LoadDataZyTscyImpl(this.patient, up);
            }
            else
            {
                // Callers must check for null, which means no loader matched.
                data = null;
            }

            // The dictionary is returned exactly as the chosen loader built it, with no further
            // processing here.
            return data;
        }

    }
}
