/*
 * Fetches the rows for a dynamic record once by sending its fields to
 * GzOrgYbApi.ListYbUploadXiaoShouTracingCode, then stores them on the record, each unselected,
 * with a short summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{


    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        #region 业务方法
        public async Task Query(dynamic rec, int visitType)
        {
            // Null records and records whose List is already set are skipped, so a loaded record
            // is not queried again.
            if (rec == null || rec.List != null)
            {
                return;
            }

            //参数组装
            var request = new Dictionary<string, object>();
            request.Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode);
            request.Add("yiBaoCodeBegin", rec.yibao_code_begin);
            request.Add("yiBaoCodeEnd", rec.yibao_code_end);
            request.Add("visitNo", rec.visit_no);
            request.Add("settleId", rec.settle_id);
            // Appending "" turns the id into a string for long.Parse, which throws on a missing or
            // non-numeric id.
            request.Add("patientId", long.Parse(rec.patient_id + ""));
            request.Add("visitType", visitType);
            // A negative total_amount sends status "1"; zero or positive sends "0".
            request.Add("status", rec.total_amount < 0 ? "1" : "0");
            request.Add("operatorCode", rec.operator_code);
            request.Add("deptCode", rec.dept_code);
            //查询
            var listTask = GzOrgYbApi.ListYbUploadXiaoShouTracingCode(request);
            var list = await listTask;

            if (list != null)
            {
                foreach (dynamic item in list)
                {
                    item.IsSelected = false;
                }
                rec.List = list;
                var names = list.Select(e => (string)e.patient_name).ToList();
                var more = "";
                // With 7 rows, the summary shows the first 5 names followed by "...".
                if (names.Count() > 5)
                {
                    names = names.GetRange(0, 5);
                    more = "...";
                }
                rec.Describe = $"共{list.Count}条" + string.Join(", ", names) + more;
            }
            else
            {
                // Clearing List lets a later call query this record again.
                rec.Describe = "";
                rec.List = null;
            }
        }
        #endregion

    }

 
}
