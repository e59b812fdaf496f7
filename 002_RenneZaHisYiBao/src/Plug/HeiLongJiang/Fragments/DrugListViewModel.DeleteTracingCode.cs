/*
 * Removes uploaded tracing codes from the selected record's detail rows. It checks the selection,
 * keeps only the rows that have a tracing code in tbszm, and asks the user to confirm. It then
 * sends one DeleteTracingCode request per row through GzOrgYbApi while updating a progress
 * message. A failed row is counted and the loop moves on, and at the end the record's mxList is
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        public async Task DeleteTracingCode()
        {
            var jzJbxx = Patient;
            var sr = SelectedRec;
            if (sr == null || sr.jzh == 1 || sr.jzh == 1)
            { throw new Exception("所选记录无效"); }
            // A null mxList becomes an empty list.
            var r = (List<object>)sr.mxList ?? new List<object>();
            // Returns early when the row count does not exceed delCount, for example 3 rows with
            // delCount 3.
            if (r.Count <= sr.delCount)
            {
                this.ShowSuccessMsg("无可删除项");
                return;
            }

            // Rows are dynamic, so tbszm is looked up at run time, and rows where it is null,
            // empty or whitespace are left out.
            var szlist = r.FindAll(f => !string.IsNullOrWhiteSpace(((dynamic)f).tbszm));
            int cc = szlist.Count();
            if (cc == 0)
            {
                this.ShowSuccessMsg("所选记录中，没有追溯码！");
                return;
            }

            if (!WdWinUtils.WinConfirm($"共有 {cc} 条记录，有追溯码，是否要删除上传的追溯码！", "提示") )
            {
                return;
            }

            var k = 0;
            var nn = 1;
            // An exception from one row adds 1 to k, so with cc 5 and two failures the final
            // message reports 3.
            foreach(dynamic nm in szlist)
            {
                MgrPanelVm.Loading?.Show($"正在处理 {nn++}/{cc}");
            
                try
                {
                    var jd = new Dictionary<string, object>();
                    jd.Add("akc225", jzJbxx.akc225);
                    jd.Add("yhbh", nm.fybh);
                    jd.Add("kcjszt", nm.kcjszt + "");
                    jd.Add("yfcfsbh", nm.yfcfsbh);
                    jd.Add("kcjsqqd", nm.tbszm);
                    await RenneZa.Api.V2.His.Api.GzOrgYbApi.DeleteTracingCode(jd);
                } catch(Exception ) { k += 1; }
            }
            
            MgrPanelVm.Loading?.Hide();
            this.ShowSuccessMsg($"完成, 共有 {cc} 条记录，有追溯码，成功处理 { cc - k } 个！");
            // Clears mxList, then assigns SelectedRec to itself so its setter runs again.
            SelectedRec.mxList = null;
            SelectedRec = SelectedRec;
        }
    }
}
