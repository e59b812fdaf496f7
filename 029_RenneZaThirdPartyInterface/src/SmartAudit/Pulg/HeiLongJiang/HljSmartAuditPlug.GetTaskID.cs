/*
 * Builds a task ID by appending the current local time, formatted with a string-table pattern, to
 * the organization code.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using BribeFen;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang
{
    public partial class HljSmartAuditPlug : RenneZa.ThirdParty.Interface.SmartAudit.Interface.SmartAuditBase
    {
        /// <summary>
        /// 生成接诊号
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetTaskID()
        {
            // Two calls that format to the same time text return identical IDs.
            return RenneZa.His.Common.His.his.PointOrgCode + System.DateTime.Now.ToString(RenneZa.StringTable.Get(13710));
        }
    }
}
