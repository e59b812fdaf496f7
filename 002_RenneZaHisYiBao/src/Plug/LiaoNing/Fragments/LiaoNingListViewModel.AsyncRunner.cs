/*
 * Saves a tracing code as a transaction record. The code is matched against the runner's list
 * through a RowFilter, and the matched row's fields are copied into a dictionary along with fixed
 * status values, a new Snowflake id and the visit id. The dictionary is sent through
 * HuaXinYbApi.SaveTracingCode. Afterwards the owner view model shows success and clears the
 * selected record's tracing code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class LiaoNingListViewModel : ListViewModel<object>
    {
        private sealed partial class AsyncRunner
        {
            internal async Task SaveTracingCodeAsync(string tcode)
            {
                #region 此处实现交易事务

                #region 保存交易码到云ZC表
                // A null or empty code returns without saving or showing any message.
                if (string.IsNullOrEmpty(tcode))
                {
                    return;
                }
                var filter = new RowFilter();
                // StateHolder is set before Matches is used, so the filter can read this runner's
                // state while comparing rows.
                filter.StateHolder = this;
                filter.tcode = tcode;
                dynamic center = list.Find(filter.Matches);
                if (center == null)
                {
                    // When no row matches, nothing is saved and the caller gets this exception.
                    throw new Exception("交易失败!");
                }
                //数据转成保存格式
                Dictionary<string, object> tracing = new Dictionary<string, object>();
                tracing.Add("status", 0);
                tracing.Add("patid", SnowflakeTool.NextId());
                tracing.Add("hospitalcode", RenneZa.His.Common.His.his.HospitalCode);
                tracing.Add("username", center.username);
                tracing.Add("hospitalname", center.hospitalname);
                tracing.Add("stype", center.stype);
                tracing.Add("classno", center.classno);
                tracing.Add("btn2", -1);
                tracing.Add("iuser", center.iuser);
                tracing.Add("bxnyxdbh", tcode);
                tracing.Add("hossql", center.hossql);
                tracing.Add("execsql", center.execsql);
                //interfacecode 交易类型 数据库保存的是短码
                tracing.Add("interfacecode", "3505");
                // Code "mz" fills mzh and "zy" fills zyh with the visit's mdtrt_id. Any other Code
                // leaves both null.
                tracing.Add("mzh", "mz".Equals(Code) ? ((dynamic)rec).mdtrt_id : null);
                tracing.Add("zyh", "zy".Equals(Code) ? ((dynamic)rec).mdtrt_id : null);
                await HuaXinYbApi.SaveTracingCode(tracing, Code);

                #endregion

                // Reached only if the save did not throw. On failure the exception propagates and
                // TracingCode is left unchanged.
                Owner.ShowSuccessMsg("交易成功");
                Owner.SelectedRec.TracingCode = null;
                Owner.SelectedRec = Owner.SelectedRec;

                #endregion
            }
        }
    }
}
